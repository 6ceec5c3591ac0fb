/*
 * Builds Stage_6 on a scaled canvas, with a crab carrying a small cake on a hook above a big cake
 * on a stand, then holds and releases the mouse at chosen moments. CrabX reads the crab's local x,
 * which the tests wait on to time a hold. The first test expects a hold to fill the circle, drop
 * the cake and complete the stage. The second expects an early release to reset the circle, and a
 * miss to put the cake back on the hook for another try.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class Stage6Tests {

	/// <summary>
	/// On a canvas of scale 0.005: the crab swings at local y 400, the big cake stands at -400, so
	/// the small cake lands 0.75 above it and hits while the crab is within 200 of the middle.
	/// </summary>
	static Stage_6 Build () {
		TestScene.New();
		GameObject canvas = Make("Canvas");
		// At scale 0.005, local units of 400 become world units of 2.
		canvas.transform.localScale = new Vector3(0.005f, 0.005f, 1);
		Stage_6 stage = Make<Stage_6>("Stage 6", canvas);
		stage.Crab = Make("Crab", canvas);
		stage.Crab.transform.localPosition = new Vector2(0, 400);
		GameObject hook = Make("Hook", stage.Crab, 0, 2);
		stage.SmallShortcake = Make<Animator>("Small Cake", hook).gameObject;
		// The second test checks that after a miss the cake returns to exactly this local
		// position.
		stage.SmallShortcake.transform.localPosition = new Vector2(0, -320);
		GameObject stand = Make<Animator>("Stand", canvas).gameObject;
		stage.BigShortcake = Make("Big Cake", stand, 0, -2).transform;
		stage.ClickCircle = Make<Image>("Circle");
		stage.ClickCircle.gameObject.AddComponent<Animator>();
		// The circle starts empty; a hold fills it to 1 in 24 to 26 frames.
		stage.ClickCircle.fillAmount = 0;
		stage.CompliteObj = TestScene.Hidden("Complete");
		stage.Drug = Make<AudioSource>("Drop");
		Engine.Frame();
		return stage;
	}

	static float CrabX (Stage_6 stage) {
		return stage.Crab.transform.localPosition.x;
	}

	[Fact]
	public void AHoldDropsTheSmallCakeOntoTheBigOne () {
		Stage_6 stage = Build();
		Assert.Equal("Anim 21", TestScene.Find<TutorialManager>().TutAnim.state);
		// The swing reaches 250 on one side and, 100 frames later, -250 on the other.
		TestScene.Run(() => CrabX(stage) == 250);
		Engine.Frames(100);
		Assert.Equal(-250, CrabX(stage));

		// Waits 40 frames past the far side before holding; the fill then takes 24 to 26 more
		// frames.
		Engine.Frames(40);
		Engine.Mouse(Vector2.zero, true);
		Assert.InRange(TestScene.Run(() => stage.ClickCircle.fillAmount == 1), 24, 26);
		Assert.Equal("Fall", stage.SmallShortcake.GetComponent<Animator>().state);
		// Completion is awaited for at most 100 frames.
		string printed = TestScene.Printed(() => TestScene.Run(() => stage.CompliteObj.activeSelf, 100));
		Assert.True(stage.CompliteObj.activeSelf);
		Assert.Contains("Level complite", printed);
	}

	[Fact]
	public void AnEarlyReleaseResetsAndAMissGoesBackToTheCrabForAnotherTry () {
		Stage_6 stage = Build();
		Transform hook = stage.Crab.transform.GetChild(0);
		Engine.Mouse(Vector2.zero, true);
		Engine.Frames(10);
		Engine.Mouse(Vector2.zero, false);
		// A 10-frame hold is too short to fill; 20 frames after release the circle is back at 0
		// and the cake still hangs.
		Engine.Frames(20);
		Assert.Equal(0, stage.ClickCircle.fillAmount);
		Assert.True(stage.SmallShortcake.transform.parent == hook);

		// A hold started at x 150 or more ends, per the asserts, in a miss that prints "Return".
		TestScene.Run(() => CrabX(stage) >= 150);
		Engine.Mouse(Vector2.zero, true);
		TestScene.Run(() => stage.SmallShortcake.transform.parent != hook);
		string printed = TestScene.Printed(() => TestScene.Run(() => stage.SmallShortcake.transform.parent == hook));
		Assert.Contains("Return", printed);
		Assert.DoesNotContain("Level complite", printed);
		Assert.True((Vector2)stage.SmallShortcake.transform.localPosition == new Vector2(0, -320));

		Engine.Mouse(Vector2.zero, false);
		Engine.Frames(20);
		// Holding from within 5 of the middle gives a hit.
		TestScene.Run(() => System.Math.Abs(CrabX(stage)) <= 5);
		Engine.Mouse(Vector2.zero, true);
		TestScene.Run(() => stage.CompliteObj.activeSelf, 100);
		Assert.True(stage.CompliteObj.activeSelf);
	}
}
