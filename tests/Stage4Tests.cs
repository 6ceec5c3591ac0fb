/*
 * Sets up Stage_4 with two pour targets, two pans, their oven slots, two oven doors, a slider and
 * cake animators, then plays the baking stage through mouse input and the stage's public methods.
 * PourAndOpen holds the cursor over each pour target in turn, releases it and opens the oven.
 * DropPan selects a pan and releases it at an x offset from that pan's oven slot. The first test
 * follows a full, successful bake. The second covers a missed drop, a second oven press that comes
 * early, and a burned result that ends in game over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class Stage4Tests {

	static Stage_4 Build () {
		TestScene.New();
		Stage_4 stage = Make<Stage_4>("Stage 4");
		stage.particle = Make<ParticleSystem>("Particle");
		stage.PlateObj = Make<Animator>("Batter").gameObject;
		// Every per-pan array has length 2, and the loop fills the same index in each, so entry i
		// of each array belongs to pan i.
		stage.transPlate = new Transform[2];
		stage.Plate = new Transform[2];
		stage.PlateInOven = new Transform[2];
		stage.ConturPlateAnim = new Animator[2];
		stage.AnimCake = new Animator[2];
		for (int i = 0; i < 2; i++) {
			Image pour = Make<Image>("Pour " + i, null, i * 4 - 2, 0);
			// Pour targets start fully transparent; the first test expects the second one at alpha
			// 1 after pouring.
			pour.color = new Color(1, 1, 1, 0);
			stage.transPlate[i] = pour.transform;
			stage.Plate[i] = Make("Pan " + i, null, i * 4 - 2, -3).transform;
			// Child 0 of each pan is the batter and child 1 the hidden cake; the first test reads
			// GetChild(1) to see the cake shown.
			Make("Batter", stage.Plate[i].gameObject);
			TestScene.Hidden("Cake", stage.Plate[i].gameObject);
			stage.PlateInOven[i] = TestScene.Hidden("Pan In Oven " + i).transform;
			// Oven slots sit at x -1 and 1, y 3; DropPan aims relative to these points.
			stage.PlateInOven[i].position = new Vector2(i * 2 - 1, 3);
			stage.ConturPlateAnim[i] = Make<Animator>("Contour " + i);
			stage.AnimCake[i] = Make<Animator>("Cake " + i);
		}
		stage.OtherAnim = Make<Animator>("Other");
		// Index 0 is the closed oven, shown, and index 1 the open oven, hidden.
		stage.DoorsOven = new GameObject[] { Make("Closed Oven"), TestScene.Hidden("Open Oven") };
		foreach (GameObject door in stage.DoorsOven) {
			door.AddComponent<AudioSource>();
		}
		stage.ProgressSlider = Make<Slider>("Slider");
		stage.HandleSliderImage = Make<Image>("Handle");
		stage.HandleSliderSprite = new Sprite[] { new Sprite(), new Sprite() };
		stage.HotAnimator = Make<Animator>("Hot");
		stage.HotAnimator.gameObject.AddComponent<Image>();
		stage.SmokeParicle = Make<ParticleSystem>("Smoke");
		stage.AllTestoImage = new Image[] { Make<Image>("Testo") };
		// Alpha 0.5 here; the first test expects it kept while the red, green and blue come from
		// GlobalData.colorStage4, whose alpha 0.1 is not used.
		stage.AllTestoImage[0].color = new Color(1, 1, 1, 0.5f);
		stage.LevelCompliteObj = TestScene.Hidden("Complete");
		stage.GameOverObj = TestScene.Hidden("Game Over");
		stage.Drag = Make<AudioSource>("Drag");
		stage.Drop = Make<AudioSource>("Drop");
		stage.Pour = Make<AudioSource>("Pour");
		stage.OvenWorkSound = Make<AudioSource>("Oven");
		return stage;
	}

	/// <summary>
	/// Pours over pan 1, then pan 2, and holds there, then opens the oven.
	/// </summary>
	static void PourAndOpen (Stage_4 stage) {
		foreach (Transform pan in stage.transPlate) {
			Engine.Mouse(pan.position, true);
			// 55 held frames over each pan, then 25 more over the last one.
			Engine.Frames(55);
		}
		Engine.Frames(25);
		// Releases the button before OpenDoor is called.
		Engine.Mouse(Vector2.zero, false);
		Engine.Frame();
		stage.OpenDoor();
	}

	static void DropPan (Stage_4 stage, int number, float offset) {
		stage.SelectedPlate(number);
		TestScene.Drag(stage.PlateInOven[number].position + new Vector3(offset, 0, 0));
	}

	[Fact]
	public void BatterPansOvenAndADoneBakeCompleteTheStage () {
		Stage_4 stage = Build();
		TutorialManager tutorial = TestScene.Find<TutorialManager>();
		// Set before the first frame so the stage's start-up reads the new colour.
		GlobalData.colorStage4 = new Color(0.8f, 0.4f, 0.2f, 0.1f);
		Engine.Frame();
		Assert.True(stage.AllTestoImage[0].color == new Color(0.8f, 0.4f, 0.2f, 0.5f));

		PourAndOpen(stage);
		Assert.Equal(1, stage.transPlate[1].GetComponent<Image>().color.a);
		Assert.Equal("Next stage", stage.OtherAnim.state);
		Assert.True(stage.DoorsOven[1].activeSelf);
		Assert.Equal("Anim 14", tutorial.TutAnim.state);

		// Offsets of 1 and -1 still count as landing; the second test's offset of 2 misses.
		DropPan(stage, 0, 1);
		Assert.True(stage.PlateInOven[0].gameObject.activeSelf);
		Assert.Equal("Anim 15", tutorial.TutAnim.state);
		DropPan(stage, 1, -1);
		Assert.Equal("Anim 16", tutorial.TutAnim.state);
		stage.OpenDoor();
		Assert.True(stage.DoorsOven[0].activeSelf);
		Assert.Equal("Anim 17", tutorial.TutAnim.state);

		stage.ButtonOn();
		// From the first press, the slider takes 79 to 81 frames to reach 0.4.
		Assert.InRange(TestScene.Run(() => stage.ProgressSlider.value >= 0.4f), 79, 81);
		// The second press at this point leaves the first cake "isDone", per the asserts.
		stage.ButtonOn();
		Assert.Equal("Anim 18", tutorial.TutAnim.state);
		Assert.Equal("isDone", stage.AnimCake[0].state);
		string printed = TestScene.Printed(() => {
			// Taking both pans out after the bake is what completes the stage.
			stage.SelectedPlate(0);
			stage.SelectedPlate(1);
		});
		Assert.True(stage.Plate[1].GetChild(1).gameObject.activeSelf);
		Assert.True(stage.LevelCompliteObj.activeSelf);
		Assert.False(stage.GameOverObj.activeSelf);
		Assert.Contains("Level complite", printed);
	}

	[Fact]
	public void MissedPansSlideHomeAnEarlyPressBakesOnAndALateBakeBurns () {
		Stage_4 stage = Build();
		Engine.Frame();
		PourAndOpen(stage);
		Vector2 home = stage.Plate[0].position;

		// An offset of 2 misses: the slot stays hidden, the contour closes and the pan is back
		// home within 60 frames.
		DropPan(stage, 0, 2);
		Assert.False(stage.PlateInOven[0].gameObject.activeSelf);
		Assert.Equal("Close", stage.ConturPlateAnim[0].state);
		Engine.Frames(60);
		Assert.True((Vector2)stage.Plate[0].position == home);

		DropPan(stage, 0, 0);
		DropPan(stage, 1, 0);
		stage.OpenDoor();
		// A second press only 20 frames in does not stop the bake: the slider passes 0.1 and the
		// oven sound keeps playing.
		stage.ButtonOn();
		Engine.Frames(20);
		stage.ButtonOn();
		Engine.Frame();
		Assert.True(stage.ProgressSlider.value > 0.1f);
		Assert.True(stage.OvenWorkSound.isPlaying);

		// Letting the slider reach 0.7 burns cake 1; running on to the cap ends with the slider at
		// 1 and game over.
		TestScene.Run(() => stage.ProgressSlider.value >= 0.7f);
		Assert.Equal("Burned", stage.AnimCake[1].state);
		string printed = TestScene.Printed(() => TestScene.Run(() => stage.GameOverObj.activeSelf));
		Assert.Equal(1, stage.ProgressSlider.value);
		Assert.Contains("Game Over", printed);
		Assert.False(stage.LevelCompliteObj.activeSelf);
	}
}
