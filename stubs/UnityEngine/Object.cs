// Stand-in for Unity's engine: objects, components and transforms, written from the game's calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return id; }

		internal Object copy() {
			Object c = (Object)MemberwiseClone();
			c.id = ++nextId;
			return c;
		}

		/// <summary>
		/// The original is cast to GameObject, so passing a component throws InvalidCastException
		/// in this stub. Unity instead clones the component's GameObject and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) {
			return Engine.instantiate((GameObject)original, null);
		}

		/// <summary>
		/// The rotation argument is ignored here, whereas Unity gives the copy that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.instantiate((GameObject)original, position);
		}

		public static void Destroy(Object obj, float t = 0f) {
			Engine.destroyLater(obj, t);
		}

		// as in Unity, a destroyed object equals null
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool inScene = true;

		/// <summary>
		/// Any string is accepted as a tag in this stub, and a tag never set makes
		/// FindGameObjectsWithTag return an empty array, whereas Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) {
			active = value;
			Engine.activeChanged(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Engine.attach(this, c);
			Engine.awake(c as MonoBehaviour);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children) {
				if (child.gameObject.activeInHierarchy) {
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return found.ToArray();
		}

		// active objects only, by name or by a path "A/B"
		public static GameObject Find(string name) {
			string[] parts = name.Split('/');
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.matchesPath(parts, parts.Length - 1));
		}

		bool matchesPath(string[] parts, int i) {
			if (name != parts[i]) return false;
			if (i == 0) return true;
			return transform.parent != null && transform.parent.gameObject.matchesPath(parts, i - 1);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		// the copy's own state, for Instantiate
		internal virtual void afterCopy() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) {
			return Engine.startCoroutine(this, routine);
		}

		internal override void afterCopy() { awoken = started = false; }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// World position is only the parent's position plus localPosition, ignoring the parent's
		/// scale, unlike Unity, which also scales and rotates the local offset by its parents.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		// keeps the world position
		public void SetParent(Transform newParent) {
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
		}

		// a child by name or path, inactive ones too
		public Transform Find(string path) {
			Transform found = this;
			foreach (string part in path.Split('/')) {
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null) return null;
			}
			return found;
		}

		public Transform FindChild(string path) { return Find(path); }

		public void Translate(Vector3 translation) { position += translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}

	public class RectTransform : Transform { }
}
