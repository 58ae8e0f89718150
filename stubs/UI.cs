// Stand-in for Unity's UI and events: buttons with click listeners, images with a sprite and a size.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Image : Component
	{
		public Sprite sprite;
		public RectTransform rectTransform = new RectTransform();
	}
}

namespace UnityEngine
{
	public class RectTransform
	{
		public Vector2 sizeDelta;
	}
}
