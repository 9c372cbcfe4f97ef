/*
 * Places guards by hand in generated levels and drives them with timed waits, joystick moves,
 * presses and clicks. It then checks guard modes and moves, the exclamation mark, hearing, and the
 * player's health, hiding and tools. Each test begins with Play.Level, so PersistentScript is
 * reset and the level is built before any guard is added. The waits are chosen to straddle the
 * moment a change must happen, with one check before it and one after.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GuardTests
{
	[Fact]
	public void AGuardHearsASprintingPlayerTurnsAggressiveWithAnUprightMarkAndChases ()
	{
		// In an even-sized level, (14, 5) is a dead end: walls ahead, above and below.
		PlayerScript player = Play.Level (16, 0);
		// This non-tutorial guard starts at x 13.6 heading +x into the dead end. Within a second
		// its move must read back and it must still be between x 13 and 14.5, so it turned round
		// there.
		GameObject guard = Play.Guard (13.6f, 5, false);
		Play.Do ("wait 1");
		Assert.Equal ("back", guard.GetComponent<guardMovement> ().move);
		Assert.InRange (guard.transform.position.x, 13f, 14.5f);
		guard = Play.Guard (5, 5);
		// The player stands 1.5 units behind this tutorial guard, and half a second of standing
		// still must leave it passive.
		player.transform.position = new Vector3 (3.5f, 5);
		Play.Do ("wait 0.5");
		Assert.Equal ("passive", guard.GetComponent<guardMovement> ().mode);
		// Only the 0.2 s sprint to the left comes between the two mode checks, so the sprint is
		// what turns the guard aggressive.
		Play.Do ("press sprint", "joy -1 0", "wait 0.2", "release sprint", "joy 0 0");
		Assert.Equal ("aggressive", guard.GetComponent<guardMovement> ().mode);
		GameObject mark = guard.GetChild ("exclamationmark");
		Assert.True (mark.activeSelf);
		Play.Do ("wait 1");
		// While chasing toward -x, the mark's angle must still read 0 to two decimal places. The
		// guard must also have closed to between x 2 and 4.5.
		Assert.Equal (0f, mark.transform.rotation.angle, 2);
		Assert.InRange (guard.transform.position.x, 2f, 4.5f);
	}

	[Fact]
	public void GuardContactCostsAPointEveryThreeSecondsWithAHeartEachUntilTheLevelIsLost ()
	{
		PlayerScript player = Play.Level (11, 0);
		player.money = 40;
		Play.Guard (5, 5);
		// Half a unit from the guard, the first of the three starting points goes at once: after
		// 0.2 s health is 2 and two textures were drawn.
		player.transform.position = new Vector3 (5.5f, 5);
		Play.Do ("wait 0.2");
		Assert.Equal ((2, 2), (player.health, GUI.drawn));
		// Health is still 2 at 2.7 s and 1 at 3.2 s, so the second point goes about three seconds
		// after the first.
		Play.Do ("wait 2.5");
		Assert.Equal (2, player.health);
		Play.Do ("wait 0.5");
		Assert.Equal ((1, 1), (player.health, GUI.drawn));
		Play.Do ("wait 3");
		// The third loss ends the level: EndScene loads, died is set and the 40 carried is
		// recorded as lastEarned.
		Assert.Equal ("EndScene", Application.loadedLevelName);
		Assert.Equal ((true, 40), (PersistentScript.died, PersistentScript.lastEarned));
	}

	[Theory]
	[InlineData (3)]
	[InlineData (6, "improvedSmokebombs")]
	public void ASmokeBombCalmsGuardsWithinThreeUnitsUntilItClears (float seconds, params string[] upgrades)
	{
		PlayerScript player = Play.Level (15, 0, upgrades);
		// The near guard is 2 units from the player at (3, 5) and the far one is 6.
		guardBehaviour near = Play.Guard (5, 5).GetComponent<guardBehaviour> (), far = Play.Guard (9, 5).GetComponent<guardBehaviour> ();
		player.transform.position = new Vector3 (3, 5);
		Play.Do ("wait 0.1");
		near.GetComponent<guardMovement> ().mode = far.GetComponent<guardMovement> ().mode = "aggressive";
		Play.Do ("press actionButton", "wait 0.5", "click smokeBomb");
		Assert.Equal (("passive", false), (near.GetComponent<guardMovement> ().mode, near.canHear));
		Assert.Equal (("aggressive", true), (far.GetComponent<guardMovement> ().mode, far.canHear));
		Assert.Equal ((true, 0), (player.isHidden, player.smokeBombs));
		// For seconds 3 the waits after release are 2.8 then 0.2, and for 6 they are 5.8 then 0.2,
		// so hearing must return between the two checks.
		Play.Do ("release actionButton", "wait " + (seconds - 0.2f));
		Assert.False (near.canHear);
		Play.Do ("wait 0.2");
		Assert.True (near.canHear);
	}

	[Fact]
	public void TheCrossbowShootsAMarkedGuardAndGuardsNearTheShotSearchTowardThePlayer ()
	{
		// The Player shoots from hay, so that the searching guard doesn't see him first.
		PlayerScript player = Play.Level (15, 0);
		player.transform.position = new Vector3 (3, 5);
		Object.Instantiate (Resources.Load ("Prefabs/hay"), player.transform.position, Quaternion.identity);
		GameObject shot = Play.Guard (3, 7), searcher = Play.Guard (9, 5), far = Play.Guard (13, 11);
		Play.Do ("press actionButton", "wait 0.5", "click crossbow");
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("target").Length);
		Play.Do ("release actionButton");
		// The aim is taken before the click because the shot guard is destroyed. It is (0, 2), so
		// the player must face atan2(2, 0) = 90 degrees.
		Vector3 aim = shot.transform.position - player.transform.position;
		Play.Do ("click guard", "wait 0.6");
		Assert.True (shot == null);
		Assert.Equal ((1, "shoot"), (player.ammo, player.GetComponent<AudioSource> ().clip.name));
		Assert.Equal (Mathf.Atan2 (aim.y, aim.x) * Mathf.Rad2Deg, player.transform.rotation.angle, 0);
		// The searcher, 6 units from the player, starts searching, while the far guard at (13, 11)
		// stays passive.
		Assert.Equal ("searching", searcher.GetComponent<guardMovement> ().mode);
		Assert.Equal ("passive", far.GetComponent<guardMovement> ().mode);
		Play.Do ("wait 0.6");
		player.transform.position = new Vector3 (1, 13);
		Play.Do ("wait 0.6");
		// With the player moved off to (1, 13), the searcher must have walked from x 9 toward
		// where he shot from, to x 3 to 5.
		Assert.InRange (searcher.transform.position.x, 3f, 5f);
		Play.Do ("wait 0.6");
		Assert.Equal ("passive", searcher.GetComponent<guardMovement> ().mode);
	}

	[Fact]
	public void AGuardSeesThePlayerInItsLightAndCalmsFiveSecondsAfterLosingHim ()
	{
		PlayerScript player = Play.Level (9, 0);
		guardMovement guard = Play.Guard (1.5f, 5).GetComponent<guardMovement> ();
		player.transform.position = new Vector3 (7, 5);
		// The guard at x 1.5 heads +x toward the player 5.5 units ahead, yet it stays passive
		// until he walks toward it.
		Play.Do ("wait 0.5");
		Assert.Equal ("passive", guard.mode);
		Play.Do ("joy -1 0", "wait 1", "joy 0 0");
		Assert.Equal ("aggressive", guard.mode);
		Assert.True (guard.gameObject.GetChild ("exclamationmark").activeSelf);
		player.transform.position = new Vector3 (40, 40);
		// The player is now far outside the level. Mode must still be aggressive at 4.8 s and
		// passive by 5.2 s, with the mark hidden.
		Play.Do ("wait 4.8");
		Assert.Equal ("aggressive", guard.mode);
		Play.Do ("wait 0.4");
		Assert.Equal ("passive", guard.mode);
		Assert.False (guard.gameObject.GetChild ("exclamationmark").activeSelf);
	}

	[Fact]
	public void AGuardDoesNotSeeAPlayerHiddenInHay ()
	{
		PlayerScript player = Play.Level (15, 0);
		player.transform.position = new Vector3 (9, 5);
		Object.Instantiate (Resources.Load ("Prefabs/hay"), player.transform.position, Quaternion.identity);
		guardMovement guard = Play.Guard (5, 5).GetComponent<guardMovement> ();
		Play.Do ("wait 1");
		Assert.True (player.isHidden);
		Assert.Equal ("passive", guard.mode);
	}

	[Fact]
	public void ASearchPathStartsAtTheNextNodeAndGoesRoundAPillar ()
	{
		// The Player hides at (2, 3): one guard is a step away, one has the pillar (2, 4) between
		// them, and one stands in the pillar (4, 4), on no node. The first two walk their paths
		// without turning back and end them within 40 frames.
		PlayerScript player = Play.Level (15, 0);
		player.transform.position = new Vector3 (2, 3);
		Object.Instantiate (Resources.Load ("Prefabs/hay"), player.transform.position, Quaternion.identity);
		GameObject[] guards = { Play.Guard (3, 3), Play.Guard (2, 5), Play.Guard (4, 4) };
		Play.Do ("wait 0.1");
		// Console.Out is swapped for a StringWriter for exactly the frame in which search is
		// switched on, and restored afterwards. The assertion therefore sees only text written
		// during that frame, and none of it may name guardSeeking.Update.
		TextWriter output = Console.Out, log = new StringWriter ();
		Console.SetOut (log);
		foreach (GameObject guard in guards) {
			guard.GetComponent<guardSeeking> ().search = true;
		}
		Engine.Frame (1f / 30f);
		Console.SetOut (output);
		Assert.DoesNotContain ("guardSeeking.Update", log.ToString ());
		player.transform.position = new Vector3 (1, 13);
		// A zero vector marks a guard whose search has not ended yet. The first frame in which
		// that guard is passive again records its position. Only the first two guards are tracked,
		// and the one inside the pillar is not.
		Vector3[] ends = new Vector3[2];
		for (int frame = 0; frame < 40; frame++) {
			Engine.Frame (1f / 30f);
			for (int i = 0; i < ends.Length; i++) {
				if (ends[i] == Vector3.zero && guards[i].GetComponent<guardMovement> ().mode == "passive") {
					ends[i] = guards[i].transform.position;
				}
			}
		}
		// Both paths must end within 0.6 units of the hiding place (2, 3).
		Assert.All (ends, end => Assert.InRange (Vector3.Distance (end, new Vector3 (2, 3)), 0f, 0.6f));
	}
}
