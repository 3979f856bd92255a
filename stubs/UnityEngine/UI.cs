// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: texts and buttons as the scripts use
// them. A button's click is wired by the scene that builds it.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color;
	}

	public class Button : Behaviour {
	}
}
