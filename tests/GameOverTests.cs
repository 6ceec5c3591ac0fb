/*
 * Builds a small scene with a game-over panel, its black panel and the ad runner. It then presses
 * the panel's buttons with and without a network, checking the fade, the reload flag and the
 * printed ad messages.
 */
using UnityEngine;
using Xunit;
using static GameScene;

public class GameOverTests {

	static GameOverManager Build (NetworkReachability network) {
		TestScene.Load(() => {
			GameOverManager panel = Make<GameOverManager>("Game Over");
			panel.BlackPanel = Make<Animator>("Black Panel");
			Make<Admob_Runner>("Ads").rewardedVideoId = "video";
		});
		// This is set before the first frame, which builds the scene and runs Admob_Runner.Start,
		// whose LoadAd reads it.
		Application.internetReachability = network;
		Engine.Frame();
		return TestScene.Find<GameOverManager>();
	}

	[Fact]
	public void ReloadAndARewardedVideoFadeAndReloadTheScene () {
		GameOverManager panel = Build(NetworkReachability.ReachableViaLocalAreaNetwork);
		string printed = TestScene.Printed(() => panel.Buttons("Reload"));
		Assert.Equal("Close", panel.BlackPanel.state);
		Assert.Contains("video ad", printed);
		Engine.Frames(27);
		Assert.True(panel == null);
		Assert.False(GlobalData.isReloadGame);

		panel = TestScene.Find<GameOverManager>();
		panel.Buttons("VideoADS");
		// With a network the video loaded in Start, so showing it gives its reward within the same
		// call.
		Assert.True(GlobalData.isReloadGame);
		Assert.Equal("Close", panel.BlackPanel.state);
		Engine.Frames(27);
		Assert.True(panel == null);
	}

	[Fact]
	public void WithNoNetworkTheVideoFailsAndAnyOtherTagDoesNothing () {
		GameOverManager panel = null;
		string printed = TestScene.Printed(() => {
			panel = Build(NetworkReachability.NotReachable);
			panel.Buttons("VideoADS");
			panel.Buttons("Other");
			Engine.Frames(30);
		});
		// Start's own failed load prints the first of the two.
		Assert.Equal(2, printed.Split("did not load").Length - 1);
		Assert.False(GlobalData.isReloadGame);
		Assert.Null(panel.BlackPanel.state);
		Assert.True(panel != null);
	}
}
