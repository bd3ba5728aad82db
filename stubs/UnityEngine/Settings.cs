// Stand-in for the Unity 4 engine (UnityEngine): SystemInfo, QualitySettings, RenderSettings, SkinQuality.
// State only.
namespace UnityEngine
{
	public enum SkinQuality
	{
		Auto = 0,
		Bone1 = 1,
		Bone2 = 2,
		Bone4 = 4,
	}

	public static class SystemInfo
	{
		// A fixed id, settable by the host.
		public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
