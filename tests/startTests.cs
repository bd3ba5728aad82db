/*
 * Checks both ways into play: a fresh save shows the tutorial's swipe greeting, and a save past
 * the tutorial starts on tile zero with the start greeting.
 */
using UnityEngine;
using Xunit;

public class startTests{

	[Fact]
	public void firstStartReachesPlayWithTheTutorialGreeting(){
		game.start();
		Assert.Equal(gameState.play, _setup.state);
		Assert.Contains("swipe to start moving", commands.screen());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void laterStartGreetsOnTileZero(){
		game.startAfterTutorial();
		Assert.Equal(0, player.getMyTile());
		Assert.Equal(messageType.greeting_start, wizardMessages.currentMessage.currentType);
		Assert.Empty(Engine.errors);
	}
}
