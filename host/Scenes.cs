/*
 * Each scene's objects and each prefab, as the editor would hold them: just the objects that the
 * scripts find by name or tag, with their scripts and the values an inspector would set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	static readonly string[] towns = { "Aylesbury", "Newbury", "Crawley", "Rochester", "Sevenoaks", "Oxford", "Cambridge", "Colchester", "St_Albans", "Chelmsford", "Reading", "Basingstoke", "Maidstone", "Canterbury", "Ashford", "London" };

	/// <summary>
	/// Only fills the builder tables. Engine.Load runs a scene's action to build it. A prefab's
	/// builder runs once, on the first Resources.Load of its path, while loadingAsset keeps that
	/// template out of Engine.objects.
	/// </summary>
	public static void Register ()
	{
		Engine.scenes["MenuScene"] = menu;
		Engine.scenes["MapScene"] = map;
		Engine.scenes["LevelGen"] = () => {
			level ();
			// Level1 builds the maze in its Start, which Engine.Load calls only after this whole
			// builder has run, so the Player made by level() is already there to be moved.
			make ("Level").With<Level1> ();
		};
		Engine.scenes["TestScene"] = tutorial;
		Engine.scenes["EndScene"] = end;

		// Each builder gives a template that place() or Level1 clones; a clone's components are
		// memberwise copies with started reset, so each gets its own Start.
		Engine.prefabs["Prefabs/soundCircle"] = () => make ("soundCircle").With<SpriteRenderer> ().With<soundCircleScript> ();
		Engine.prefabs["Prefabs/smokebomb"] = () => make ("smokebomb").With<SpriteRenderer> ();
		Engine.prefabs["Prefabs/target"] = () => make ("target", "target").With<SpriteRenderer> ();
		Engine.prefabs["Prefabs/wall"] = () => make ("wall").With<BoxCollider2D> ();
		Engine.prefabs["Prefabs/node"] = () => make ("node").With<nodeProps> ();
		Engine.prefabs["Prefabs/chest"] = () => trigger ("chest", "Chest").With<chestScript> ();
		Engine.prefabs["Prefabs/hay"] = () => trigger ("hay", "Concealment");
		Engine.prefabs["Prefabs/door"] = () => trigger ("door", "Door");
		Engine.prefabs["Prefabs/finish"] = () => trigger ("finish", "Untagged").With<finishLogic> ();
		Engine.prefabs["Prefabs/guard"] = guard;
	}

	static void menu ()
	{
		StartScript start = make ("Menu").AddComponent<StartScript> ();
		make ("Play").Button (start.loadLevel);
		make ("Tutorial").Button (start.tutorialLevel);
	}

	static void map ()
	{
		foreach (string town in towns) {
			GameObject button = make (town);
			button.Button (button.AddComponent<mapClick> ().OnMapClick);
		}
		make ("MapManager").With<MapSettings> ();
		shopScript shop = make ("Manager").AddComponent<shopScript> ();
		foreach (string upgrade in shopScript.prices.Keys) {
			// Each key of prices is both the button's name and the PersistentScript field that buy
			// reads by reflection; foreach gives each lambda its own upgrade variable.
			make (upgrade).Button (() => shop.active = upgrade);
		}
		// With no upgrade clicked, active is empty and buy returns at its prices check before it
		// reads any field.
		make ("buy").Button (shop.buy).With<buyLogic> ();
	}

	/// <summary>
	/// What LevelGen and TestScene share: GameManager, the camera, the Player and the HUD.
	/// </summary>
	static void level ()
	{
		make ("GameManager").With<pathFinding> ();
		make ("Main Camera").With<Camera> ().With<CameraScript> ();
		GameObject body = make ("Player", "Player");
		// NameToLayer numbers a name on its first use here, so the layer number is not fixed, but
		// every caller that goes through it gets the same one.
		body.layer = LayerMask.NameToLayer ("Player");
		body.With<SpriteRenderer> ().With<Animator> ().With<AudioSource> ().With<Rigidbody2D> ().With<CircleCollider2D> (c => c.radius = 0.3f).With<PlayerAudio> ();
		PlayerScript player = body.AddComponent<PlayerScript> ();
		player.keyChance = 2;
		player.ammo = 2;
		player.smokeBombs = 1;

		// press and release both call actionButton, so one hold runs it twice, once going down and
		// once coming up.
		make ("actionButton").With<Image> ().With<Button> ().With<Held> (h => h.press = h.release = player.actionButton);
		// The make in the parent argument runs first, so smokeBomb exists with its Button before
		// bombs becomes its child Text; ammo goes under crossbow the same way.
		make ("bombs", parent: make ("smokeBomb").Button (player.smokeBomb)).With<Text> ();
		make ("ammo", parent: make ("crossbow").Button (player.useCrossbow)).With<Text> ();
		GameObject sprint = make ("sprint");
		UIScript ui = sprint.AddComponent<UIScript> ();
		sprint.With<Held> (h => {
			h.press = ui.Sprint;
			h.release = player.stopSprint;
		});
		// It stands where Game.joystick does, so the host's joy offset gives the direction: joy 10
		// 0 puts the mouse at (110, 100) and VJRnormals at (1, 0).
		make ("joystick", x: Game.joystick.x, y: Game.joystick.y).With<VirtualJoystickRegion> ();
		make ("key", "key").With<Image> (i => i.color = new Color (1, 1, 1, 0.3f));
		make ("lootText").With<Text> ();
		make ("cash").With<Text> ();
		make ("healthBar").With<healthScript> (h => h.fgImage = Resources.Load<Texture2D> ("Sprites/heart"));
	}

	/// <summary>
	/// The tutorial: the Player at the origin, a guard pacing between two walls above him, and one
	/// of each thing to try.
	/// </summary>
	static void tutorial ()
	{
		level ();
		place ("Prefabs/wall", -4, 6);
		place ("Prefabs/wall", 4, 6);
		// tutorial is set on the clone after Instantiate has sent Awake but before Start, which
		// Engine.Load runs once the builder returns.
		place ("Prefabs/guard", 0, 6).GetComponent<guardMovement> ().tutorial = true;
		place ("Prefabs/chest", 2, 0);
		place ("Prefabs/door", -2, 0);
		place ("Prefabs/hay", 0, 2);
		place ("Prefabs/finish", 6, 0);
		make ("TutorialCircle", "TutorialCircle", 0, -3).With<BoxCollider2D> (c => c.isTrigger = true);
	}

	static void end ()
	{
		make ("Loss", "Loss");
		make ("Victory", "Victory");
		make ("Money").With<Text> ();
		endsceneLogic logic = make ("EndManager").AddComponent<endsceneLogic> ();
		make ("Restart").Button (logic.Restart);
		make ("Menu").Button (logic.Menu);
	}

	/// <summary>
	/// Tagged and layered Guard, with a solid collider first (the one smokeBomb ignores), a larger
	/// trigger for pickpocketing, and the children that guardBehaviour switches.
	/// </summary>
	static GameObject guard ()
	{
		GameObject body = make ("guard", "Guard");
		body.layer = LayerMask.NameToLayer ("Guard");
		body.With<CircleCollider2D> (c => c.radius = 0.3f).With<CircleCollider2D> (c => {
			c.radius = 1f;
			c.isTrigger = true;
		});
		body.With<Rigidbody2D> ().With<Animator> ().With<SpriteRenderer> ().With<guardMovement> ().With<guardSeeking> ();
		// << binds tighter than |, so this sets one bit per layer: with Default on 0 and Player on
		// 1, the mask is 1 | 2 = 3.
		body.With<guardBehaviour> (b => b.collisionLayer = 1 << LayerMask.NameToLayer ("Default") | 1 << LayerMask.NameToLayer ("Player"));
		// SetActive returns nothing, so it ends the chain; while inactive, the mark is hidden from
		// GameObject.Find but still reached through its parent's transform.
		make ("exclamationmark", parent: body).With<exlamationmarkScript> ().SetActive (false);
		// The guard walks along its -up, so its light lies that way: a circle 0.5 to 4.5 units ahead.
		make ("2DLight", y: -2.5f, parent: body).With<lightScript> ().With<CircleCollider2D> (c => {
			c.radius = 2f;
			c.isTrigger = true;
		});
		return body;
	}

	static GameObject trigger (string name, string tag)
	{
		return make (name, tag).With<SpriteRenderer> ().With<BoxCollider2D> (c => c.isTrigger = true);
	}

	static GameObject place (string prefab, float x, float y)
	{
		return (GameObject)UnityEngine.Object.Instantiate (Resources.Load (prefab), new Vector3 (x, y), Quaternion.identity);
	}

	/// <summary>
	/// Position is set after SetParent, so x and y are world coordinates that the position setter
	/// turns into local ones under the parent.
	/// </summary>
	static GameObject make (string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject made = new GameObject (name) { tag = tag };
		if (parent != null) {
			made.transform.SetParent (parent.transform);
		}
		made.transform.position = new Vector3 (x, y);
		return made;
	}

	/// <summary>
	/// Returns the object, not the component, so calls chain; set runs after AddComponent, and so
	/// after any Awake that AddComponent triggered.
	/// </summary>
	static GameObject With<T> (this GameObject target, Action<T> set = null) where T : Component, new()
	{
		T component = target.AddComponent<T> ();
		set?.Invoke (component);
		return target;
	}

	static GameObject Button (this GameObject target, Action onClick)
	{
		return target.With<Image> ().With<Button> (b => b.onClick.AddListener (onClick));
	}
}
