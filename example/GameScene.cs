/*
 * Builds the game's scene in code and points each script's fields at the objects it made. Stage 1
 * is made before the loading window so the loading window's field can refer to it. Make creates an
 * object, parents it and places it at a world point. Make<T> also adds one component.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the editor would hold it: the objects, and the scripts' fields filled as the
/// inspector would fill them. Art is blank.
/// </summary>
public static class GameScene {

	public const string Name = "Game";

	public static void Build () {
		// Make always leaves z at 0, so the camera is moved back only after it is made.
		Make<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
		Animator blackPanel = Make<Animator>("Black Panel");

		TutorialManager tutorial = Make<TutorialManager>("Tutorial");
		tutorial.TutAnim = tutorial.gameObject.AddComponent<Animator>();
		tutorial.HandAnim = Make<Animator>("Hand", tutorial.gameObject);
		tutorial.HandAnim.gameObject.SetActive(false);

		// Stage 1 starts hidden; the loading screen opens it.
		GameObject stageObj = Make("Stage 1");
		// While the stage is inactive, Engine.Frame gives its scripts no Start or Update.
		stageObj.SetActive(false);

		LoadingManager loading = Make<LoadingManager>("Loading Window");
		loading.LoadingWindow = loading.gameObject;
		loading.Stage1 = stageObj;
		loading.NoNetwork = Make("No Network", loading.gameObject);
		loading.NoNetwork.SetActive(false);
		loading.LoadBarImage = Make<Image>("Load Bar", loading.gameObject);
		loading.LoadBarImage.fillAmount = 0;
		loading.BlackPanel = blackPanel;

		Stage_1 stage = stageObj.AddComponent<Stage_1>();
		GameObject progress = Make("Progress", stageObj, 0, 4);
		progress.AddComponent<Animator>();
		stage.ProgressBar = Make<Image>("Progress Bar", progress);
		stage.ProgressBar.fillAmount = 0;
		stage.sliderEnd = Make<Slider>("Slider", progress);
		Star_Manager stars = stageObj.AddComponent<Star_Manager>();
		stars.numberStage = 1;
		stars.Star = Make<Image>("Star", stageObj).gameObject;
		stars.SliderEnd = Make<Animator>("Slider End", stage.sliderEnd.gameObject, 3, 4).transform;

		// Product i of the fridge belongs on table slot i.
		GameObject iceBox = Make("Ice Box", stageObj, -4, 0);
		stage.ProductIceBox = new GameObject[6];
		stage.ProductTable = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			stage.ProductIceBox[i] = Make<Image>("Product " + i, iceBox, -4, -2 + i * 0.8f).gameObject;
			// Slots form two rows of three, 1.5 apart. For example, i = 4 gives x = 1 + 1 × 1.5 =
			// 2.5 and, by integer division, y = -3 + 1 × 1.5 = -1.5.
			Image slot = Make<Image>("Table " + i, stageObj, 1 + i % 3 * 1.5f, -3 + i / 3 * 1.5f);
			slot.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			// The hint is each slot's first and only child, placed on the slot itself.
			Make("Hint", slot.gameObject, slot.transform.position.x, slot.transform.position.y);
			stage.ProductTable[i] = slot.gameObject;
		}
		stage.ClosedDoor = Make("Closed Door", stageObj, -4, 0);
		stage.OpenedDoor = Make("Opened Door", stageObj, -5, 0);
		stage.OpenedDoor.SetActive(false);
		stage.CompliteObj = Make("Complete", stageObj);
		stage.CompliteObj.SetActive(false);
		stage.Drug = Make<AudioSource>("Drag", stageObj);
		stage.Drop = Make<AudioSource>("Drop", stageObj);
	}

	public static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0) {
		GameObject obj = new GameObject(name);
		if (parent != null) {
			obj.transform.SetParent(parent.transform);
		}
		// This is set after SetParent, so x and y are world coordinates, not offsets from the
		// parent, and z becomes 0.
		obj.transform.position = new Vector2(x, y);
		return obj;
	}

	public static T Make<T> (string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new() {
		return Make(name, parent, x, y).AddComponent<T>();
	}
}
