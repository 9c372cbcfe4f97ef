// Stand-in for the Unity engine, not Unity: the UI, camera, sprite, animator, sound and GUI members that
// src/ and host/ call. Nothing is drawn or played; each keeps only what the scripts read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material
	{
		public Color color = Color.white;
		public override string ToString() => color.ToString();
	}

	public class Texture2D : Object
	{
		public int width = 32;
		public int height = 32;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public Material material = new Material();
	}

	public class Camera : Component { public float orthographicSize = 5f; }

	public class Animator : Component
	{
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public void Play() { }
	}

	public static class GUI
	{
		/// <summary>How many textures OnGUI drew this frame.</summary>
		public static int drawn;
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static void DrawTexture(Rect position, Texture2D image) => drawn++;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) => listeners.Add(call);
		public void Invoke() => listeners.ForEach(call => call());
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Component { public string text = ""; }

	public class Button : Component
	{
		public Image image => GetComponent<Image>();
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
