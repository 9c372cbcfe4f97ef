/*
 * Drives the end screen and the tutorial scene through their buttons and typed commands, checking
 * which scene loads and what money, ammo and loot text they show.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TheEndScreenShowsVictoryOrLossWithTheMoneyAndLeadsBackToALevelOrTheMap ()
	{
		Play.Start ();
		(PersistentScript.lastEarned, PersistentScript.reward, PersistentScript.size) = (40, 300, 9);
		Engine.Load ("EndScene");
		Assert.Equal ((true, false), (GameObject.Find ("Victory") != null, GameObject.Find ("Loss") != null));
		// On a win the shown money is lastEarned plus reward: 40 + 300 = 340.
		Assert.Equal ("340", Play.Get<Text> ("Money").text);
		Play.Do ("click Restart");
		Assert.Equal ("LevelGen", Application.loadedLevelName);
		PersistentScript.died = true;
		Engine.Load ("EndScene");
		Assert.Equal ((false, true), (GameObject.Find ("Victory") != null, GameObject.Find ("Loss") != null));
		Play.Do ("click Menu");
		Assert.Equal ("MapScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheTutorialGuardPacesAChestGivesABulletDeathRestartsAndTheFinishEnds ()
	{
		Play.Start ("click Tutorial");
		PlayerScript player = Play.Get<PlayerScript> ("Player");
		guardMovement guard = Play.Get<guardMovement> ("guard");
		Play.Do ("wait 4");
		Assert.Equal ("back", guard.move);
		Play.Do ("wait 7");
		// The tutorial guard's move reads back at 4 s and forward again at 11 s.
		Assert.Equal ("forward", guard.move);
		player.transform.position = new Vector3 (2, 0);
		Play.Do ("press actionButton", "release actionButton");
		// This chest adds a bullet to the 300: ammo goes from 2 to 3 and the loot text gains + 1
		// bullet.
		Assert.Equal ((300, 3, "£ 300 + 1 bullet"), (player.money, player.ammo, Play.Get<Text> ("lootText").text));
		player.transform.position = new Vector3 (0, -2);
		Play.Do ("joy 0 -1", "wait 1", "joy 0 0");
		Assert.NotNull (GameObject.Find ("soundCircle"));
		player.transform.position = guard.transform.position + new Vector3 (0.5f, 0);
		Play.Do ("wait 6.5");
		Assert.Equal ("TestScene", Application.loadedLevelName);
		// Six and a half seconds beside the guard reload TestScene. The old player then compares
		// equal to null, so the new Player is fetched by name.
		Assert.True (player == null);
		Play.Get<PlayerScript> ("Player").transform.position = new Vector3 (6, 0);
		Play.Do ("wait 0.1");
		Assert.Equal ("EndScene", Application.loadedLevelName);
	}
}
