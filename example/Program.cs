using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part on the stand-in in stubs/ and a player's part in stage 1.
/// Every result comes from the game's scripts; this only loads the scene, runs frames and presses.
/// </summary>
public static class Program {

	const int maxFrames = 3000;

	public static void Main () {
		Engine.AddScene(GameScene.Name, GameScene.Build);
		SceneManager.LoadScene(GameScene.Name);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		int frame = 0;
		Stage_1 stage = null;
		while (stage == null && frame++ < maxFrames) {
			Engine.Frame();
			stage = UnityEngine.Object.FindObjectOfType<Stage_1>();
		}
		if (stage == null) {
			Console.WriteLine("Stage 1 did not open");
			return;
		}
		Console.WriteLine("Stage 1 opens after " + frame * Engine.step + " s of loading");

		// The player taps the fridge door, then drags each product onto its own table slot.
		Engine.Frame();
		stage.DoorManager();
		for (int i = 0; i < stage.ProductIceBox.Length; i++) {
			stage.SelectedProduct(i);
			Vector2 slot = stage.ProductTable[i].transform.position;
			Engine.Mouse(slot, true);
			Engine.Frame();
			Engine.Mouse(slot, false);
			Engine.Frames(10);
		}
		while (!stage.CompliteObj.activeSelf && frame++ < maxFrames) {
			Engine.Frame();
		}
	}
}
