using System;

namespace ChartboostSDK
{
	#region Impression
	/// <summary>
	/// Values count up from Internal = 0 to NoAdFound = 6. Nothing takes 7, so
	/// ImpressionAlreadyVisible is set to 8 by hand.
	/// </summary>
	public enum CBImpressionError
	{
		Internal,					// Indicates an error occurred with the internet connection.
		InternetUnavailable,		// Indicates that there was no internet connection.
		TooManyConnections,			// Indicates that there were too many connections.
		WrongOrientation,			// Indicates a 2-part ad was shown while the phone was in portrait mode.
		FirstSessionInterstitialsDisabled, // Indicates that an impression that has not been shown yet exists. It will not go away until it has been shown.
		NetworkFailure,				// Indicates a network failure has occured.
		NoAdFound,					// Indicates no ad was found for the given location. Please, check the location settings.
		/// <summary>
		/// The explicit 8 fixes this member, and each member after it counts on from here:
		/// NoHostActivity is 9 and ErrorDisplayingView is 18. A member inserted below this line
		/// renumbers everything after it.
		/// </summary>
		ImpressionAlreadyVisible = 8,	// Indicates an impression is already visible. It will not go away until it has been shown.
		NoHostActivity,				// Indicates the host activity is null.
		UserCancellation,			// Indicates the user has cancelled the download (clicked "done" button).
		InvalidLocation,			// Indicates an invalid or nonexistent location was provided
		VideoUnAvailable,			// Indicates that the video requested to be shown was unavailable
		VideoIdMissing,				// Indicates that the video id provided was missing
		ErrorPlayingVideo,			// Indicates that the video could not be played for unknown reasons
		InvalidResponse,			// Indicates that the publisher is calling the method from other than the View Controller or App.Delegate
		AssetsDownloadFailure,		// Indicates a failure to download ad assets
		ErrorCreatingView,			// Indicates a failure to create an overlay view
		ErrorDisplayingView,		// Indicates a failure to add the overlay view to the view hierarchy
	}

	#endregion

	#region  StatusBarBehavior
	/// <summary>
	/// Status bar behaviors.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Ignore the status bar. The status bar will not be hidden and the view will not be resized.
		/// </summary>
		Ignore,
		/// <summary>
		/// Respect the window buttons. Ads will be displayed under the status bar and above the window buttons ("Close" and "Back").
		/// </summary>
		RespectButtons,
		/// <summary>
		/// Respect the status bar. This will hide the status bar while an ad is displayed and return it when the ad is dismissed.
		/// </summary>
		Respect

	}
	#endregion
}
