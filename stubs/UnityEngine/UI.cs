// Stand-in for Unity's engine: the UI, event system and event types that the game calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick { get; private set; } = new Events.UnityEvent();
		public bool interactable { get; set; } = true;
		/// <summary>
		/// Here this is the Image on the button's own object. In Unity it is the target graphic,
		/// which may sit on another object.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }

		internal override void afterCopy() { onClick = new Events.UnityEvent(); }
	}

	// the value always stays between min and max, as Unity's slider keeps it
	public class Slider : Behaviour
	{
		float min, max = 1f, current;

		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		public float value { get { return current; } set { current = System.Math.Max(min, System.Math.Min(max, value)); } }
	}
}

namespace UnityEngine.EventSystems
{
	// the host taps buttons by name, so no pointer is ever over a UI object
	public class EventSystem : Behaviour
	{
		public bool IsPointerOverGameObject() { return false; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// only so that `using UnityEngine.SocialPlatforms;` compiles
	internal class Placeholder { }
}
