// The example host: it does the engine's part for the game (builds the scenes, runs the frames, passes on
// taps, keys and touches). The tests drive it through these methods, the console through run().
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method runs whole frames, so a test sees the game only between frames. A returned string is
/// a reason the step could not happen; null means it did.
/// </summary>
public class GameHost {
	public bool quit { get { return Engine.quitRequested; } }

	public GameHost (string saveDir) {
		// The engine is reset before the save path is set and the scenes are registered, because a
		// test may build a second host after the first.
		Engine.reset();
		Application.persistentDataPath = saveDir;
		Scenes.register();
		Engine.loadScene(0);
		// the intro loads level1, whose scripts start in the next frame
		frames(2);
	}

	public void frames (int count) {
		// Stops early once the game asks to quit, so no frames run after an exit.
		for(int i = 0; i < count && !quit; i++){
			Engine.step();
		}
	}

	// seconds of real time; game time follows Time.timeScale
	public void wait (float seconds) {
		// Counts 60 frames a second: wait(2.9f) runs 174 frames. A wait below about 1/120 s runs
		// none.
		frames((int)Math.Round(seconds * 60));
	}

	public void key (KeyCode key, int count = 1) {
		// The same count sets how long the key is held and how many frames run.
		Input.holdKey(key, count);
		frames(count);
	}

	// one touch at a screen pixel, (0, 0) at the bottom left
	public void touch (float x, float y, TouchPhase phase, int count = 1) {
		Input.setTouch(new Vector2(x, y), phase, count);
		frames(count);
	}

	// a name or path as GameObject.Find takes it (inactive objects too), or #ID as find prints it
	public GameObject obj (string name) {
		if(name.StartsWith("#")){
			// Only scene objects are searched, matching the "#ID" form that find prints.
			return Engine.sceneObjects.FirstOrDefault(o => "#" + o.GetInstanceID() == name);
		}
		// When Find gives null, the exact name is matched against every scene object. A path with
		// '/' resolves only through Find.
		return GameObject.Find(name) ?? Engine.sceneObjects.FirstOrDefault(o => o.name == name);
	}

	// a tap reaches a button only where Unity would draw and hit it
	public string click (string name) {
		GameObject target = obj(name);
		Button button = target == null ? null : target.GetComponent<Button>();
		// The checks run in this order, so the message names the first reason the tap misses.
		if(button == null) return "no button " + name;
		if(!target.activeInHierarchy) return name + " is not active";
		if(!button.interactable) return name + " is not interactable";
		if(button.image != null && !button.image.enabled) return name + " shows no image: nothing to tap";
		if(!onScreen(target)) return name + " is off screen: nothing to tap";
		// A listener that throws is reported to the engine rather than thrown. The click still
		// returns null, and the test fails later on Engine.exceptions.
		try {
			button.onClick.Invoke();
		} catch(Exception e) {
			Engine.report(e);
		}
		return null;
	}

	// the nearest Animator, on the button or a parent, shows it while main_menu_open; without one it must lie in the camera's view
	static bool onScreen (GameObject target) {
		for(Transform t = target.transform; t != null; t = t.parent){
			Animator animator = t.GetComponent<Animator>();
			// The first Animator up the parent chain decides alone, even when the object lies
			// outside the camera's view.
			if(animator != null) return animator.GetBool("main_menu_open");
		}
		// Only x and y are compared, against the world points of the screen's two corners.
		Vector3 low = Camera.main.ScreenToWorldPoint(Vector3.zero), high = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		Vector3 at = target.transform.position;
		return at.x >= low.x && at.x <= high.x && at.y >= low.y && at.y <= high.y;
	}

	public string hit (string a, string b) {
		GameObject objA = obj(a), objB = obj(b);
		if(objA == null || objB == null) return "no object " + (objA == null ? a : b);
		return Engine.trigger(objA, objB) ? null : a + " and " + b + " can't touch: both must be active with an enabled collider";
	}

	public string find (string text) {
		// Only active objects are listed. The first word of each line is the #ID that obj accepts.
		return string.Join("\n", Engine.sceneObjects.Where(o => o.activeInHierarchy && o.name.Contains(text))
			.Select(o => "#" + o.GetInstanceID() + " " + o.name + " " + o.transform.position));
	}

	public string show (string name) {
		GameObject target = obj(name);
		if(target == null) return "no object " + name;
		StringBuilder output = new StringBuilder("#" + target.GetInstanceID() + " " + target.name + " [" + target.tag + "] "
			+ (target.activeInHierarchy ? "active" : "inactive") + " at " + target.transform.position);
		foreach(Component c in target.GetComponents<Component>().Where(c => !(c is Transform))){
			output.Append("\n  " + c.GetType().Name + ": " + describe(c));
		}
		return output.ToString();
	}

	static string describe (Component c) {
		Behaviour behaviour = c as Behaviour;
		string state = behaviour != null && !behaviour.enabled ? "disabled " : "";
		if(c is Text) return state + "text \"" + ((Text)c).text + "\"";
		if(c is Slider) return state + "value " + ((Slider)c).value + " of " + ((Slider)c).maxValue;
		if(c is Button) return state + (((Button)c).interactable ? "interactable" : "not interactable");
		if(c is Image) return state + "sprite " + (((Image)c).sprite == null ? "none" : ((Image)c).sprite.name);
		// A SpriteRenderer is not a Behaviour here, so it always states enabled or disabled.
		if(c is SpriteRenderer) return (((Renderer)c).enabled ? "enabled" : "disabled") + " color " + ((SpriteRenderer)c).color;
		if(c is Animator) return state + string.Join(", ", ((Animator)c).parameters.Select(p => p.Key + "=" + p.Value))
			+ " triggers: " + string.Join(", ", ((Animator)c).triggers);
		if(c is AudioSource) return state + (((AudioSource)c).isPlaying ? "playing" : "stopped") + " volume " + ((AudioSource)c).volume;
		// Specific types are checked first. Any other MonoBehaviour lists its public instance
		// fields.
		if(c is MonoBehaviour) return state + string.Join(", ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
			.Select(f => f.Name + "=" + show(f.GetValue(c))));
		return state.Length > 0 ? "disabled" : "enabled";
	}

	static string show (object value) {
		if(value is Array) return "[" + string.Join(" ", ((Array)value).Cast<object>().Select(show)) + "]";
		// The cast makes the comparison use UnityEngine.Object's == operator, not reference
		// equality.
		if(value is UnityEngine.Object) return ((UnityEngine.Object)value) == null ? "null" : ((UnityEngine.Object)value).name;
		return value == null ? "null" : value.ToString();
	}

	// one typed command; what it prints, if anything
	public string run (string line) {
		// Runs of spaces count as one separator. A blank line prints nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return null;
		try {
			switch(words[0]){
				case "wait": wait(float.Parse(words[1])); return null;
				case "frames": frames(int.Parse(words[1])); return null;
				case "click": return click(words[1]);
				case "key": key(Enum.Parse<KeyCode>(words[1], true), words.Length > 2 ? int.Parse(words[2]) : 1); return null;
				case "touch": touch(float.Parse(words[1]), float.Parse(words[2]), Enum.Parse<TouchPhase>(words[3], true), words.Length > 4 ? int.Parse(words[4]) : 1); return null;
				case "hit": return hit(words[1], words[2]);
				case "find": return find(words[1]);
				// Only show takes a name with spaces. The other commands read single words.
				case "show": return show(string.Join(" ", words.Skip(1)));
			}
		} catch(Exception e) when(e is FormatException || e is OverflowException || e is ArgumentException || e is IndexOutOfRangeException) {
			return "can't read \"" + line.Trim() + "\": " + e.Message;
		}
		return "unknown command " + words[0] + ": wait S, frames N, click NAME, key KEY [N], touch X Y PHASE [N], hit A B, find TEXT, show NAME, quit";
	}
}
