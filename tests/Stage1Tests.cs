/*
 * Opens stage 1 as the loading screen would, then drags products with the pointer. A product
 * dropped on its own slot scores and lights that slot, and all six complete the stage. A product
 * dropped away from its slot glides home with no score.
 */
using UnityEngine;
using Xunit;

public class Stage1Tests {

	/// <summary>
	/// The game's scene with stage 1 open, as the loading screen leaves it.
	/// </summary>
	static Stage_1 Open () {
		TestScene.Load(GameScene.Build);
		Engine.Frame();
		LoadingManager loading = TestScene.Find<LoadingManager>();
		loading.LoadingWindow.SetActive(false);
		loading.Stage1.SetActive(true);
		// The second frame runs Start on stage 1's scripts, which Engine.Frame skipped while their
		// object was inactive.
		Engine.Frame();
		return TestScene.Find<Stage_1>();
	}

	[Fact]
	public void ProductsOnTheirSlotsGiveStarsUntilTheStageIsComplete () {
		Stage_1 stage = Open();
		TutorialManager tutorial = TestScene.Find<TutorialManager>();
		Assert.Equal("Anim 1", tutorial.TutAnim.state);

		stage.DoorManager();
		Assert.True(stage.OpenedDoor.activeSelf);
		Assert.False(stage.ClosedDoor.activeSelf);
		Engine.Frames(18);
		Assert.Equal("Anim 2", tutorial.TutAnim.state);

		stage.SelectedProduct(0);
		// A point half a unit off in both axes, about 0.71 away, still counts as on the slot.
		Vector2 nearSlot = stage.ProductTable[0].transform.position + new Vector3(0.5f, 0.5f, 0);
		Engine.Mouse(nearSlot, true);
		Engine.Frame();
		Assert.True((Vector2)stage.ProductIceBox[0].transform.position == nearSlot);
		Engine.Mouse(nearSlot, false);
		Engine.Frames(60);
		Assert.False(stage.ProductIceBox[0].activeSelf);
		Assert.Equal(4 * 0.045f, stage._score, 4);
		Assert.Equal(stage._score, stage.ProgressBar.fillAmount, 4);
		// GameScene made each slot half-transparent grey, and a placed product turns it white.
		Assert.True(stage.ProductTable[0].GetComponent<UnityEngine.UI.Image>().color == Color.white);
		// Child 0 is the hint that GameScene placed on each slot.
		Assert.False(stage.ProductTable[0].transform.GetChild(0).gameObject.activeSelf);

		for (int i = 1; i < 6; i++) {
			stage.SelectedProduct(i);
			TestScene.Drag(stage.ProductTable[i].transform.position);
		}
		string printed = TestScene.Printed(() => TestScene.Run(() => stage.CompliteObj.activeSelf));
		Assert.True(stage.CompliteObj.activeSelf);
		Assert.False(stage.ProgressBar.transform.parent.gameObject.activeSelf);
		Assert.Contains("Level Complite", printed);
	}

	[Fact]
	public void AProductReleasedAwayFromItsSlotGlidesBackWithNoStar () {
		Stage_1 stage = Open();
		stage.DoorManager();
		Vector2 home = stage.ProductIceBox[1].transform.position;

		stage.SelectedProduct(1);
		// Product 1's slot is at (2.5, -3), about 3.9 from (0, 0).
		TestScene.Drag(new Vector2(0, 0));
		Engine.Frames(60);
		Assert.True((Vector2)stage.ProductIceBox[1].transform.position == home);
		Assert.True(stage.ProductIceBox[1].activeSelf);
		Assert.Equal(0, stage._score);
	}
}
