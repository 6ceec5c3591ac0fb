/*
 * Runs the game scene through its loading screen. With a network, the bar fills, the panel fades,
 * stage 1 opens, and a reload opens stage 1 at once. With no network, the bar stops at half and
 * the no-network window shows until a restart reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests {

	[Fact]
	public void FullBarWithNetworkOpensStage1AndAReloadOpensItAtOnce () {
		TestScene.Load(GameScene.Build);
		Engine.Frame();
		LoadingManager loading = TestScene.Find<LoadingManager>();

		// 0.125 a second fills the bar in 8 s, then the panel fades for 0.5 s.
		Assert.InRange(TestScene.Run(() => loading.BlackPanel.state == "Close"), 398, 401);
		Assert.True(loading.LoadingWindow.activeSelf);
		// The 0.5 s fade at 0.02 s a frame is 25 frames, give or take one.
		Assert.InRange(TestScene.Run(() => loading.Stage1.activeSelf), 24, 26);
		Assert.Equal("Open", loading.BlackPanel.state);
		Assert.False(loading.LoadingWindow.activeSelf);
		Assert.False(GlobalData.isFirstGame);

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		Engine.Frame();
		Assert.True(loading == null);
		Assert.NotNull(TestScene.Find<Stage_1>());
		Assert.Null(TestScene.Find<LoadingManager>());
	}

	[Fact]
	public void WithNoNetworkTheWindowShowsPastHalfAndRestartReloads () {
		TestScene.Load(GameScene.Build);
		// This is set before the first frame, which builds the scene and runs the scripts' Start.
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.Frame();
		LoadingManager loading = TestScene.Find<LoadingManager>();

		TestScene.Run(() => loading.NoNetwork.activeSelf);
		// One frame adds 0.125 × 0.02 = 0.0025, so the bar stops within one frame past half.
		Assert.InRange(loading.LoadBarImage.fillAmount, 0.5f, 0.503f);
		Assert.True(loading.LoadingWindow.activeSelf);

		loading.RestartButton();
		Assert.Equal("Close", loading.BlackPanel.state);
		Engine.Frames(25);
		Assert.True(loading == null);
		Assert.False(TestScene.Find<LoadingManager>().NoNetwork.activeSelf);
	}
}
