// Stand-in for Unity's UI classes that the game's scripts use: Image and Slider. Nothing is drawn.
namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;
		float fill = 1;

		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Slider : Behaviour {
		float current;

		public float value {
			get { return current; }
			set { current = Mathf.Clamp01(value); }
		}
	}
}
