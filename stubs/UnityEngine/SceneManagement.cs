// Stand-in for Unity's scene loading: a scene is built again by the builder that the host
// registered under its name (Engine.AddScene), at the start of the next frame.
namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static void LoadScene (string sceneName) {
			Engine.Load(sceneName);
		}

		public static Scene GetActiveScene () {
			return new Scene { name = Engine.sceneName };
		}
	}
}
