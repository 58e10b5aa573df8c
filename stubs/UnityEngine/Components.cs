// Stand-in for Unity's engine: components that keep the state the game sets; nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material
	{
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; private set; } = new Material();

		internal override void afterCopy() { material = new Material { mainTextureOffset = material.mainTextureOffset }; }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public Sprite sprite { get; set; }
	}

	// a blank placeholder for the art: only a name
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class GUITexture : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// keeps each parameter and the triggers that are set, for the host and the tests to read
	public class Animator : Behaviour
	{
		public Dictionary<string, object> parameters { get; private set; } = new Dictionary<string, object>();
		public HashSet<string> triggers { get; private set; } = new HashSet<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }

		internal override void afterCopy() {
			parameters = new Dictionary<string, object>(parameters);
			triggers = new HashSet<string>(triggers);
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D { }

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public static Camera main {
			get {
				GameObject cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
				return cameraObj == null ? null : cameraObj.GetComponent<Camera>();
			}
		}

		// linear for an orthographic camera: size is half the view's height in world units
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			Vector3 at = transform.position;
			return new Vector3(at.x + (position.x / Screen.width - 0.5f) * width,
				at.y + (position.y / Screen.height - 0.5f) * height, position.z + at.z);
		}
	}
}
