/*
 * Static state that outlives scene loads: the level that mapClick picked, how the last level ended,
 * the money banked and the upgrades bought in the shop.
 */
using UnityEngine;

public static class PersistentScript
{
	public static string difficulty;
	public static int size;
	public static int guardAmount;
	public static int reward;

	public static bool died;
	public static int lastEarned;
	public static int money;

	public static bool metalPlates;
	public static bool leatherArmor;
	public static bool improvedSmokebombs;
	public static bool ammoPouch;
	public static bool smokePouch;
	public static bool boots;
	public static bool muffledBoots;
	public static bool camouflage;
	public static bool ninjaTabi;
	public static bool silencer;

	/// <summary>
	/// Called on a win: records what the level earned and banks it with the level's reward.
	/// </summary>
	public static void addMoney(int earned)
	{
		lastEarned = earned;
		money += earned + reward;
	}
}
