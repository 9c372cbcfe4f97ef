/*
 * Builds small generated levels with Play.Level and checks layout, movement, hiding, looting,
 * doors, the action menu, winning and upgraded starting values. The player is moved by setting his
 * position, and commands go through Play.Do. Results are read back from PlayerScript fields,
 * PersistentScript statics and UI objects found by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Places the player directly, without walking, so only the game's reaction to where he stands
	/// is tested.
	/// </summary>
	static void MoveTo (PlayerScript player, float x, float y) => player.transform.position = new Vector3 (x, y);

	[Fact]
	public void Level1BuildsWallsNodesAndThingsFromSizeAndGuards ()
	{
		PlayerScript player = Play.Level (11, 3);
		int[,] layout = Play.Get<Level1> ("Level").layout;
		Assert.Equal (1, layout[0, 5]);
		Assert.Equal (1, layout[4, 6]);
		Assert.Equal (0, layout[3, 6]);
		// Every layout cell holding 0 must have exactly one pathFinding node.
		Assert.Equal (layout.Cast<int> ().Count (cell => cell == 0), Play.Get<pathFinding> ("GameManager").nodes.Count);
		Assert.Equal (new Vector3 (1, 1), player.transform.position);
		// There must be three guards, as asked, and one each of Chest, Concealment and Door.
		Assert.Equal (new[] { 3, 1, 1, 1 }, new[] { "Guard", "Chest", "Concealment", "Door" }.Select (tag => GameObject.FindGameObjectsWithTag (tag).Length));
		// For size 11 the finish sits at (9, 9), opposite the player's start at (1, 1).
		Assert.Equal (new Vector3 (9, 9), GameObject.Find ("finish").transform.position);
	}

	[Fact]
	public void ANodeThatStartsBeforeThePathFinderIsKept ()
	{
		Play.Start ();
		Object.Instantiate (Resources.Load ("Prefabs/node"), new Vector3 (1, 1), Quaternion.identity);
		// The node exists a frame before the manager, yet the manager must list it after its first
		// frame.
		pathFinding manager = new GameObject ("GameManager").AddComponent<pathFinding> ();
		Engine.Frame (1f / 30f);
		Assert.Single (manager.nodes);
	}

	[Fact]
	public void TheJoystickMovesAndTurnsThePlayerWithSoundAndSprintSpeedsUpAndZoomsOut ()
	{
		PlayerScript player = Play.Level (11, 0);
		Play.Do ("joy 0 1", "wait 2");
		// At speed 1, two seconds upward take the player from y 1 to about 3 and turn him to 90
		// degrees.
		Assert.InRange (player.transform.position.y, 2.8f, 3.1f);
		Assert.Equal (90f, player.transform.rotation.angle, 0);
		Assert.NotNull (GameObject.Find ("soundCircle"));
		Play.Do ("press sprint", "wait 0.1");
		Assert.Equal ((2.5f, 7f), (player.speed, Play.Get<CameraScript> ("Main Camera").zoom));
		PersistentScript.boots = true;
		// Setting boots mid-sprint lifts speed from 2.5 to 3.5 within 0.1 s, so sprint speed
		// follows PersistentScript.boots while sprinting.
		Play.Do ("wait 0.1");
		Assert.Equal (3.5f, player.speed);
		Play.Do ("release sprint");
		Assert.Equal ((1f, 5f), (player.speed, Play.Get<CameraScript> ("Main Camera").zoom));
	}

	[Fact]
	public void HayHidesThePlayerAtHalfAlphaAndCamouflageAfterThreeStillSeconds ()
	{
		PlayerScript player = Play.Level (11, 0);
		Vector3 hay = GameObject.FindGameObjectWithTag ("Concealment").transform.position;
		MoveTo (player, hay.x, hay.y);
		Play.Do ("wait 0.1");
		Assert.True (player.isHidden);
		Assert.Equal (0.5f, player.GetComponent<SpriteRenderer> ().material.color.a);
		MoveTo (player, 1, 1);
		Play.Do ("wait 0.1");
		Assert.False (player.isHidden);
		Assert.Equal (1f, player.GetComponent<SpriteRenderer> ().material.color.a);
		PersistentScript.camouflage = true;
		// Standing still at (1, 1) with camouflage, the player is not hidden 2.6 s after moving
		// but is hidden at 3.6 s.
		Play.Do ("wait 2.5");
		Assert.False (player.isHidden);
		Play.Do ("wait 1");
		Assert.True (player.isHidden);
	}

	[Fact]
	public void AChestPaysOnceWithItsLootTextCashAndOpenSprite ()
	{
		PlayerScript player = Play.Level (11, 0);
		GameObject chest = GameObject.FindGameObjectWithTag ("Chest");
		MoveTo (player, chest.transform.position.x, chest.transform.position.y);
		Play.Do ("wait 0.1", "press actionButton", "release actionButton");
		Assert.Equal (300, player.money);
		Assert.Equal ("£300.00", Play.Get<Text> ("cash").text);
		Assert.Equal ("£ 300", Play.Get<Text> ("lootText").text);
		Assert.Equal ("chest_open", chest.GetComponent<SpriteRenderer> ().sprite.name);
		Play.Do ("wait 2.1");
		Assert.Null (GameObject.Find ("lootText"));
		// A second press after the loot text has gone pays nothing more.
		Play.Do ("press actionButton", "release actionButton");
		Assert.Equal (300, player.money);
	}

	[Theory]
	[InlineData (9, true)]
	[InlineData (-1, false)]
	public void PickpocketingAPassiveGuardPaysOnceWithTheKeyChance (int keyChance, bool key)
	{
		PlayerScript player = Play.Level (9, 0);
		GameObject guard = Play.Guard (5, 5);
		player.keyChance = keyChance;
		Play.Do ("wait 0.1");
		// From 0.9 units behind the guard, two presses still pay 20 only once.
		MoveTo (player, guard.transform.position.x - 0.9f, 5);
		Play.Do ("press actionButton", "release actionButton", "press actionButton", "release actionButton");
		Assert.Equal (20, player.money);
		// keyChance 9 must give the key and -1 must not, and the key image shows alpha 1 with the
		// key and 0.3 without.
		Assert.Equal (key, player.hasKey);
		Assert.Equal (key ? 1f : 0.3f, Play.Get<Image> ("key").color.a);
		Assert.Equal ("pickpocket", player.GetComponent<AudioSource> ().clip.name);
	}

	[Fact]
	public void ADoorOpensOnlyWithTheKey ()
	{
		PlayerScript player = Play.Level (11, 0);
		GameObject door = GameObject.FindGameObjectWithTag ("Door");
		MoveTo (player, door.transform.position.x, door.transform.position.y);
		Play.Do ("wait 0.1", "press actionButton", "release actionButton");
		Assert.True (door.activeSelf);
		player.hasKey = true;
		Play.Do ("press actionButton", "release actionButton");
		Assert.False (door.activeSelf);
	}

	[Fact]
	public void AHoldOpensTheSlowedActionMenuWithToolCountsAndATapClosesIt ()
	{
		PlayerScript player = Play.Level (11, 0);
		GameObject chest = GameObject.FindGameObjectWithTag ("Chest");
		MoveTo (player, chest.transform.position.x, chest.transform.position.y);
		player.ammo = 0;
		Play.Do ("wait 0.1", "press actionButton", "wait 1");
		// A one-second hold opens the menu and slows time to 0.1. With ammo 0 the crossbow shows
		// alpha 0.3, while the one smoke bomb keeps it at 1.
		Assert.True (player.actionMenuOpen);
		Assert.Equal (0.1f, Time.timeScale);
		Assert.Equal (("0", "1"), (Play.Get<Text> ("ammo").text, Play.Get<Text> ("bombs").text));
		Assert.Equal ((0.3f, 1f), (Play.Get<Image> ("crossbow").color.a, Play.Get<Image> ("smokeBomb").color.a));
		Play.Do ("release actionButton");
		// Releasing the hold does not loot the chest underfoot, and the next press closes the menu
		// and restores normal time.
		Assert.Equal (0, player.money);
		Play.Do ("press actionButton");
		Assert.False (player.actionMenuOpen);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void ReachingTheFinishWinsAndBanksTheMoney ()
	{
		PlayerScript player = Play.Level (11, 0);
		PersistentScript.reward = 300;
		player.money = 20;
		MoveTo (player, 9, 9);
		Play.Do ("wait 0.1");
		Assert.Equal ("EndScene", Application.loadedLevelName);
		Assert.False (PersistentScript.died);
		// The carried 20 is banked with the reward: 300 + 20 = 320, with lastEarned 20.
		Assert.Equal ((20, 320), (PersistentScript.lastEarned, PersistentScript.money));
	}

	[Fact]
	public void UpgradesSetHealthAndToolsAtTheStart ()
	{
		Assert.Equal ((3, 2, 1), Tools ());
		Assert.Equal ((4, 4, 2), Tools ("leatherArmor", "ammoPouch", "smokePouch"));
		// The defaults are 3 health, 2 ammo and 1 bomb. The three upgrades raise these to 4, 4 and
		// 2, and metalPlates with leatherArmor gives 5 health.
		Assert.Equal ((5, 2, 1), Tools ("metalPlates", "leatherArmor"));
	}

	static (int, int, int) Tools (params string[] upgrades)
	{
		PlayerScript player = Play.Level (11, 0, upgrades);
		return (player.health, player.ammo, player.smokeBombs);
	}
}
