// Stand-in for the Unity engine: the UI components (canvas, texts, images, buttons), fields only, drawing nothing (the engine is not here; see README).
namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
