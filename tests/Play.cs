// Starts the game afresh through host/ and drives it with the typed commands.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Play
{
	public static void Start (params string[] commands)
	{
		foreach (var field in typeof(PersistentScript).GetFields ()) {
			field.SetValue (null, field.FieldType.IsValueType ? Activator.CreateInstance (field.FieldType) : null);
		}
		Input.mouseHeld = false;
		Game.Start ();
		Do (commands);
	}

	public static void Do (params string[] commands)
	{
		foreach (string command in commands) {
			Game.Command (command);
		}
	}

	/// <summary>
	/// A LevelGen of that size and guard count, with those upgrades, after the frame in which its
	/// nodes start.
	/// </summary>
	public static PlayerScript Level (int size, int guards, params string[] upgrades)
	{
		Start ();
		foreach (string upgrade in upgrades) {
			typeof(PersistentScript).GetField (upgrade).SetValue (null, true);
		}
		PersistentScript.size = size;
		PersistentScript.guardAmount = guards;
		Engine.Load ("LevelGen");
		Engine.Frame (1f / 30f);
		return Get<PlayerScript> ("Player");
	}

	/// <summary>
	/// A guard placed by hand at (x, y), walking toward +x; it starts in the next frame. Unless told
	/// otherwise it is a tutorial guard, which keeps to its line instead of turning at random.
	/// </summary>
	public static GameObject Guard (float x, float y, bool tutorial = true)
	{
		var guard = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/guard"), new Vector3 (x, y), Quaternion.Euler (0, 0, 90));
		guard.GetComponent<guardMovement> ().tutorial = tutorial;
		return guard;
	}

	public static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
}
