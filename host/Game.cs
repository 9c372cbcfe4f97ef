/*
 * Does the engine's part for the scripts in src/: runs the frames, 30 a second, and turns the typed
 * commands into taps, held controls and the joystick, or prints what a scene holds.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	const float frame = 1f / 30f;
	/// <summary>Where the joystick stands on the screen.</summary>
	public static readonly Vector3 joystick = new Vector3 (100, 100);

	public static void Start ()
	{
		Scenes.Register ();
		Time.timeScale = 1f;
		Engine.Load ("MenuScene");
	}

	/// <summary>
	/// Runs one command; each but wait and show is followed by one frame.
	/// </summary>
	public static void Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string name = string.Join (" ", words.Skip (1));
		GameObject target = GameObject.Find (name);
		switch (words[0]) {
		case "wait":
			for (int i = 0; i < Math.Round (float.Parse (name, CultureInfo.InvariantCulture) * 30); i++) {
				Engine.Frame (frame);
			}
			return;
		case "show":
			show (name);
			return;
		case "joy":
			Vector3 toward = new Vector3 (float.Parse (words[1], CultureInfo.InvariantCulture), float.Parse (words[2], CultureInfo.InvariantCulture));
			Input.mouseHeld = toward != Vector3.zero;
			Input.mousePosition = joystick + toward;
			break;
		case "click" when target != null && target.GetComponent<Button> () != null:
			target.GetComponent<Button> ().onClick.Invoke ();
			break;
		case "click" when target != null:
			Engine.Send (target, "OnMouseDown");
			break;
		case "press" when target?.GetComponent<Held> () != null:
			target.GetComponent<Held> ().press ();
			break;
		case "release" when target?.GetComponent<Held> () != null:
			target.GetComponent<Held> ().release ();
			break;
		case "click":
		case "press":
		case "release":
			Console.WriteLine ("no active control named " + name);
			return;
		default:
			Console.WriteLine ("unknown command " + words[0]);
			return;
		}
		Engine.Frame (frame);
	}

	/// <summary>
	/// With no name: the scene and how many active objects carry each tag. With one: that object's
	/// place and the public fields of its components, or a script class's static fields.
	/// </summary>
	static void show (string name)
	{
		if (name == "") {
			Console.WriteLine ("scene " + Application.loadedLevelName);
			foreach (var tag in Engine.objects.Where (g => g.activeInHierarchy).GroupBy (g => g.tag).OrderBy (t => t.Key)) {
				Console.WriteLine ("  " + tag.Key + ": " + tag.Count ());
			}
			return;
		}
		GameObject found = Engine.objects.FirstOrDefault (g => g.name == name);
		Type type = typeof(PlayerScript).Assembly.GetType (name);
		if (found != null) {
			Console.WriteLine (name + " at " + found.transform.position + ", rotation " + found.transform.rotation + ", active " + found.activeInHierarchy);
			foreach (Component component in found.GetComponents<Component> ().Skip (1)) {
				Console.WriteLine ("  " + component.GetType ().Name + fields (component, component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)));
			}
		} else if (type != null) {
			Console.WriteLine (name + fields (null, type.GetFields (BindingFlags.Public | BindingFlags.Static)));
		} else {
			Console.WriteLine ("nothing named " + name);
		}
	}

	static string fields (object owner, FieldInfo[] list)
	{
		return string.Concat (list.Where (f => f.Name != "gameObject" && f.Name != "name").Select (f => {
			object value = f.GetValue (owner);
			return " " + f.Name + "=" + (value is ICollection items ? items.Count + " items" : Convert.ToString (value ?? "null", CultureInfo.InvariantCulture));
		}));
	}
}

/// <summary>
/// A control held with a finger: press and release call what its scene wires to them.
/// </summary>
public class Held : MonoBehaviour
{
	public Action press;
	public Action release;
}
