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

	public static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
}
