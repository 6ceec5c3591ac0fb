using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using static GameScene;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene's part for the tests, on the engine stand-in: each test loads a scene of its own,
/// with the game's static state and preferences as on a first launch.
/// </summary>
static class TestScene {

	public const string Name = "Test";

	/// <summary>
	/// Asks for a scene built by build; it loads with the next frame.
	/// </summary>
	public static void Load (Action build) {
		if (Camera.main != null) {
			Engine.Mouse(Vector2.zero, false);
			Engine.Frame();
		}
		GlobalData.isFirstGame = true;
		GlobalData.isReloadGame = false;
		GlobalData.isTutorial = 1;
		PlayerPrefs.DeleteAll();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.AddScene(Name, build);
		SceneManager.LoadScene(Name);
	}

	/// <summary>
	/// A loaded scene with a camera and the hints; the test adds a stage's objects to it.
	/// </summary>
	public static TutorialManager New () {
		Load(() => {
			Make<Camera>("Camera");
			TutorialManager tutorial = Make<TutorialManager>("Tutorial");
			tutorial.TutAnim = tutorial.gameObject.AddComponent<Animator>();
			tutorial.HandAnim = Make<Animator>("Hand", tutorial.gameObject);
		});
		Engine.Frame();
		return Find<TutorialManager>();
	}

	public static T Find<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static GameObject Hidden (string name, GameObject parent = null) {
		GameObject obj = Make(name, parent);
		obj.SetActive(false);
		return obj;
	}

	/// <summary>
	/// A Star_Manager on obj whose stars fly to a slider end at (5, 5).
	/// </summary>
	public static Star_Manager Stars (GameObject obj, int numberStage) {
		Star_Manager stars = obj.AddComponent<Star_Manager>();
		stars.numberStage = numberStage;
		stars.Star = Make<UnityEngine.UI.Image>("Star").gameObject;
		stars.SliderEnd = Make<Animator>("Slider End", null, 5, 5).transform;
		return stars;
	}

	/// <summary>
	/// Frames until the condition holds, at most max; gives the number of frames run.
	/// </summary>
	public static int Run (Func<bool> until, int max = 2000) {
		int frames = 0;
		while (!until() && frames < max) {
			Engine.Frame();
			frames++;
		}
		return frames;
	}

	/// <summary>
	/// Holds the button at a point for one frame, then releases it there for one frame.
	/// </summary>
	public static void Drag (Vector2 to) {
		Engine.Mouse(to, true);
		Engine.Frame();
		Engine.Mouse(to, false);
		Engine.Frame();
	}

	public static string Printed (Action act) {
		TextWriter console = Console.Out;
		StringWriter text = new StringWriter();
		Console.SetOut(text);
		try {
			act();
		}
		finally {
			Console.SetOut(console);
		}
		return text.ToString();
	}
}
