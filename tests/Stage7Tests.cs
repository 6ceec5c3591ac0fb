/*
 * Builds Stage_7 with sixteen jewels, seven jewel sprites, a treat to decorate, a bite mask, a
 * slider and sounds, then plays both halves of the stage. Tap releases at a point and waits two
 * frames. The first test places ten jewels until Continue shows, then bites the treat until the
 * stage completes once, and checks that the saved preference keeps hints off later. The second
 * checks that the sprite chooser wraps at both ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class Stage7Tests {

	static Stage_7 Build () {
		TestScene.New();
		Stage_7 stage = Make<Stage_7>("Stage 7");
		stage.gameObject.AddComponent<Animator>();
		TestScene.Stars(stage.gameObject, 7);
		// All sixteen jewels start at (-5, 0), away from the treat.
		stage.Jewell = new GameObject[16];
		for (int i = 0; i < 16; i++) {
			stage.Jewell[i] = Make<Image>("Jewel " + i, null, -5, 0).gameObject;
		}
		// Seven sprites; Arrow steps through them and wraps past either end.
		stage.SpriteJewel = new Sprite[7];
		for (int i = 0; i < 7; i++) {
			stage.SpriteJewel[i] = new Sprite();
		}
		stage.ImageJewell = Make<Image>("Jewel Choice");
		stage.ImageJewell.gameObject.AddComponent<Animator>();
		stage.ContinueButton = TestScene.Hidden("Continue");
		stage.particle = Make<ParticleSystem>("Particle");
		stage.CompliteObj = TestScene.Hidden("Complete");
		stage.MaskJewell = Make("Treat", null, 0, 1).transform;
		stage.MaskForABite = Make("Bite Mask", null, 0, -2).transform;
		stage.BiteObj = Make<Image>("Bite", null, -5, -5).gameObject;
		stage.slider = Make<Slider>("Slider");
		stage.fillAmountBar = Make<Image>("Bar");
		stage.progressAnim = Make<Animator>("Progress");
		stage.Drug = Make<AudioSource>("Drag");
		stage.Drop = Make<AudioSource>("Drop");
		stage.Star = Make<AudioSource>("Star");
		stage.BitSound = Make<AudioSource>("Bite Sound");
		Engine.Frame();
		return stage;
	}

	static void Tap (Vector2 at) {
		TestScene.Drag(at);
		Engine.Frames(2);
	}

	[Fact]
	public void JewelsThenBitesEndTheGameOnceAndTurnHintsOffForGood () {
		Stage_7 stage = Build();
		Assert.Equal("Anim 22", TestScene.Find<TutorialManager>().TutAnim.state);

		stage.Arrow(true);
		Assert.Equal(stage.SpriteJewel[1], stage.ImageJewell.sprite);
		stage.SelectedJewell();
		// The picked jewel is taken as the stage's last child; its name shows it is a clone of
		// jewel 1 or 2.
		Transform jewel = stage.transform.GetChild(stage.transform.childCount - 1);
		Assert.Contains(jewel.gameObject.name, new[] { "Jewel 1(Clone)", "Jewel 2(Clone)" });
		Engine.Mouse(new Vector2(0.5f, 1), true);
		Engine.Frame();
		Assert.True((Vector2)jewel.position == new Vector2(0.5f, 1));
		Engine.Mouse(new Vector2(0.5f, 1), false);
		Engine.Frames(60);
		Assert.True(jewel.parent == stage.MaskJewell);
		// One placed jewel gives a score of 0.1.
		Assert.Equal(0.1f, stage._score, 4);

		// Nine more placements make ten, which brings up Continue.
		for (int i = 1; i < 10; i++) {
			stage.SelectedJewell();
			Tap(new Vector2(0, 1));
		}
		TestScene.Run(() => stage.ContinueButton.activeSelf, 100);
		Assert.True(stage.ContinueButton.activeSelf);

		stage.ContinueButtonVoid();
		Assert.Equal("Anim 23", TestScene.Find<TutorialManager>().TutAnim.state);
		// Continue resets the score to 0 for the biting half.
		Assert.Equal(0, stage._score);
		Tap(new Vector2(1, -1));
		Assert.Equal(1, stage.MaskForABite.childCount);
		Tap(new Vector2(2, 0));
		// A tap at (2, 0), off the treat, adds no bite.
		Assert.Equal(1, stage.MaskForABite.childCount);
		string printed = TestScene.Printed(() => {
			for (int i = 0; i < 12; i++) {
				Tap(new Vector2(0, -2));
			}
			Engine.Frames(60);
		});
		Assert.True(stage.CompliteObj.activeSelf);
		// Exactly one "Complite" line is printed, so completion happens once.
		Assert.Equal(1, printed.Split("Complite").Length - 1);
		Assert.True(PlayerPrefs.HasKey("isTutorial"));

		// A later launch: the saved preference keeps hints off.
		GlobalData.isTutorial = 1;
		TutorialManager later = Make<TutorialManager>("Later Tutorial");
		later.TutAnim = later.gameObject.AddComponent<Animator>();
		Engine.Frame();
		later.PlayTutorial(1);
		Assert.Null(later.TutAnim.state);
	}

	[Fact]
	public void ArrowWrapsBothWays () {
		Stage_7 stage = Build();
		// Back from sprite 0 wraps to 6; forward from 6 wraps to 0.
		stage.Arrow(false);
		Assert.Equal(stage.SpriteJewel[6], stage.ImageJewell.sprite);
		stage.Arrow(true);
		Assert.Equal(stage.SpriteJewel[0], stage.ImageJewell.sprite);
		Assert.Equal("Spawn", stage.ImageJewell.GetComponent<Animator>().state);
	}
}
