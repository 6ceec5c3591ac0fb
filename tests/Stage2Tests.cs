/*
 * Builds a minimal Stage_2 scene and plays it with simulated mouse input and frames. The scene has
 * six table products, six hidden plate copies, a plate, a mixer, a dough image and sounds. Build
 * wires every field the tests touch and runs one frame so the stage's start-up code sees them.
 * Stir holds the cursor over the dough and shifts it sideways every other frame. The tests check
 * placing all products, mixing until the stage completes, and that a product released off the
 * plate blocks the next pick until it is home.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class Stage2Tests {

	static Stage_2 Build () {
		TestScene.New();
		Stage_2 stage = Make<Stage_2>("Stage 2");
		// Both arrays hold six entries, and the test loops index 0 to 5, so the lengths must
		// match.
		stage.ProductTable = new GameObject[6];
		stage.ProductPlate = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			stage.ProductTable[i] = Make("Product " + i, null, -4, i);
			stage.ProductPlate[i] = TestScene.Hidden("On Plate " + i);
			// Plate copies sit at (2, 0), the same point as the plate itself.
			stage.ProductPlate[i].transform.position = new Vector2(2, 0);
		}
		stage.PlateTransform = Make("Plate", null, 2, 0).transform;
		stage.starManager = TestScene.Stars(stage.gameObject, 2);
		stage.ProgressBar = Make<Image>("Bar", Make<Animator>("Progress").gameObject);
		stage.sliderEnd = Make<Slider>("Slider");
		stage.Mixer = TestScene.Hidden("Mixer");
		stage.Mixer.AddComponent<Animator>();
		stage.Testo = Make<Image>("Dough", null, 2, -3);
		stage.Testo.color = new Color(0.5f, 0.5f, 0.5f, 1);
		stage.CompliteObj = TestScene.Hidden("Complete");
		stage.Drag = Make<AudioSource>("Drag");
		stage.Drop = Make<AudioSource>("Drop");
		stage.MixTesto = Make<AudioSource>("Mix");
		Engine.Frame();
		return stage;
	}

	static void Stir (Stage_2 stage, int frame) {
		// frame % 2 * 0.3 gives x offsets 0, 0.3, 0, 0.3, so the held cursor moves every frame.
		Engine.Mouse(stage.Testo.transform.position + new Vector3(frame % 2 * 0.3f, 0, 0), true);
		Engine.Frame();
	}

	[Fact]
	public void SixProductsOnThePlateThenMixingCompletesTheStage () {
		Stage_2 stage = Build();
		TutorialManager tutorial = TestScene.Find<TutorialManager>();
		Assert.Equal("Anim 3", tutorial.TutAnim.state);

		for (int i = 0; i < 6; i++) {
			stage.SelectProduct(i);
			TestScene.Drag(stage.PlateTransform.position + new Vector3(0.5f, 0.5f, 0));
			Assert.False(stage.ProductTable[i].activeSelf);
			Assert.True(stage.ProductPlate[i].activeSelf);
		}
		Assert.True(stage.Mixer.activeSelf);
		Assert.Equal("Anim 9", tutorial.TutAnim.state);
		Engine.Frames(60);
		// The expected score is 24 × 0.0225 = 0.54 after six products and 60 settling frames,
		// compared to 4 decimal places.
		Assert.Equal(24 * 0.0225f, stage._score, 4);

		for (int frame = 0; frame < 24; frame++) {
			Stir(stage, frame);
		}
		Assert.True(stage.MixTesto.isPlaying);
		Assert.True(stage.Testo.color.r > 0.5f);
		// Three frames without stirring are enough, per the assert, for the mixing sound to stop.
		Engine.Frames(3);
		Assert.False(stage.MixTesto.isPlaying);
		Engine.Frames(60);
		Assert.Equal(26 * 0.0225f, stage._score, 4);

		string printed = TestScene.Printed(() => {
			// The loop is capped at 1000 frames so the test ends even if completion never shows.
			for (int frame = 0; frame < 1000 && !stage.CompliteObj.activeSelf; frame++) {
				Stir(stage, frame);
			}
		});
		Assert.Equal("Close", stage.Mixer.GetComponent<Animator>().state);
		Assert.False(stage.Mixer.activeSelf);
		Assert.Contains("Level Complite", printed);
	}

	[Fact]
	public void AProductReleasedOffThePlateBlocksANewPickUntilHome () {
		Stage_2 stage = Build();
		Vector2 home = stage.ProductTable[0].transform.position;
		Vector2 second = stage.ProductTable[1].transform.position;

		stage.SelectProduct(0);
		TestScene.Drag(new Vector2(-1, 3));
		stage.SelectProduct(1);
		// While product 0 is still away from home, product 1 dropped on the plate must stay on the
		// table and keep its plate copy hidden.
		TestScene.Drag(stage.PlateTransform.position);
		Assert.True((Vector2)stage.ProductTable[1].transform.position == second);
		Assert.False(stage.ProductPlate[1].activeSelf);

		// Waits, up to Run's default cap, for product 0 to return before the same pick is retried.
		TestScene.Run(() => (Vector2)stage.ProductTable[0].transform.position == home);
		stage.SelectProduct(1);
		TestScene.Drag(stage.PlateTransform.position);
		Assert.True(stage.ProductPlate[1].activeSelf);
	}
}
