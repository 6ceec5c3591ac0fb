/*
 * Builds Stage_5 with two knives, two big-cake creams, two small-cake creams, the two cakes and
 * the later stages' cake copies, then spreads cream by moving a held cursor. Creams makes a
 * transparent pair of cream images at x 0 and 2. Spread holds the cursor over one cream for a
 * number of frames, moving it every other frame, then releases. The tests expect the big cake
 * first, then the small one, and no second knife taken while one is held.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class Stage5Tests {

	static GameObject[] Hidden (string name) {
		return new GameObject[] { TestScene.Hidden(name + " 0"), TestScene.Hidden(name + " 1") };
	}

	static Image[] Creams (string name, float y) {
		// Both creams start at alpha 0; spreading raises the alpha.
		Image[] creams = { Make<Image>(name + " 0", null, 0, y), Make<Image>(name + " 1", null, 2, y) };
		foreach (Image cream in creams) {
			cream.color = new Color(1, 1, 1, 0);
		}
		return creams;
	}

	static Stage_5 Build () {
		TestScene.New();
		Stage_5 stage = Make<Stage_5>("Stage 5");
		// The star manager isn't kept; its stars raise this stage's score.
		TestScene.Stars(stage.gameObject, 5);
		stage.Knifes = new GameObject[] { Make("Knife 0", null, -4, -3), Make("Knife 1", null, -3, -3) };
		stage.Creams = Creams("Cream", 1);
		stage.CreamsMini = Creams("Mini Cream", -2);
		// The big cake is shown and the small one hidden; the first test expects them to swap once
		// the big cake is fully creamed.
		stage.Plates = new GameObject[] { Make<Animator>("Big Cake").gameObject, TestScene.Hidden("Small Cake") };
		stage.Plates[1].AddComponent<Animator>();
		stage.ShadowsKnife = new GameObject[] { Make("Shadow 0"), Make("Shadow 1") };
		stage.ProgressSlider = Make<Slider>("Slider");
		stage.progressLine = Make<Image>("Line", Make<Animator>("Progress").gameObject);
		stage.LevelCompliteObj = TestScene.Hidden("Complete");
		stage.BigCakeStage6 = Hidden("Big Cake 6");
		stage.BigCakeStage7 = Hidden("Big Cake 7");
		stage.SmallCakeStage6 = Hidden("Small Cake 6");
		stage.SmallCakeStage7 = Hidden("Small Cake 7");
		stage.Drug = Make<AudioSource>("Drag");
		stage.Pour = Make<AudioSource>("Pour");
		Engine.Frame();
		return stage;
	}

	static void Spread (Image cream, int frames) {
		for (int frame = 0; frame < frames; frame++) {
			// frame % 2 * 0.3 alternates the offset 0, 0.3, so the cursor moves every frame.
			Engine.Mouse(cream.transform.position + new Vector3(frame % 2 * 0.3f, 0, 0), true);
			Engine.Frame();
		}
		Engine.Mouse(Vector2.zero, false);
	}

	[Fact]
	public void KnivesCreamTheBigCakeThenTheSmallOne () {
		Stage_5 stage = Build();
		TutorialManager tutorial = TestScene.Find<TutorialManager>();
		Assert.Equal("Anim 19", tutorial.TutAnim.state);

		stage.SelectKnife(0);
		Assert.False(stage.Knifes[0].activeSelf);
		Assert.True(stage.BigCakeStage6[0].activeSelf && stage.BigCakeStage7[0].activeSelf);
		// 3 stars every 0.05 fixed seconds: 10 times in 40 frames of 0.02.
		Spread(stage.Creams[0], 40);
		Engine.Frames(60);
		// 30 × 0.00625 = 0.1875, and the progress line's fill must equal the score.
		Assert.Equal(30 * 0.00625f, stage._score, 4);
		Assert.Equal(stage._score, stage.progressLine.fillAmount, 4);

		// 140 more frames push the first cream's alpha past 0.95.
		Spread(stage.Creams[0], 140);
		Assert.True(stage.Creams[0].color.a > 0.95f);
		Assert.Equal("Anim 20", tutorial.TutAnim.state);
		Assert.True(stage.Plates[1].activeSelf);
		Assert.False(stage.Plates[0].activeSelf);

		stage.SelectKnife(1);
		Assert.True(stage.SmallCakeStage6[1].activeSelf && stage.SmallCakeStage7[1].activeSelf);
		string printed = TestScene.Printed(() => {
			// The small cake is creamed through CreamsMini index 1, matching knife 1.
			Spread(stage.CreamsMini[1], 160);
			Engine.Frames(20);
		});
		Assert.True(stage.LevelCompliteObj.activeSelf);
		Assert.Contains("Level complite", printed);
	}

	[Fact]
	public void ASecondKnifeCantBeTakenWhileOneIsHeld () {
		Stage_5 stage = Build();
		stage.SelectKnife(0);
		// The second call while knife 0 is held must leave knife 1 in place and its cake copies
		// hidden.
		stage.SelectKnife(1);
		Assert.True(stage.Knifes[1].activeSelf);
		Assert.False(stage.BigCakeStage6[1].activeSelf);
	}
}
