/*
 * The map's shop: active names the upgrade picked, by its PersistentScript flag, and buy spends
 * that upgrade's price out of the banked money.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class shopScript : MonoBehaviour
{
	public static readonly Dictionary<string, int> prices = new Dictionary<string, int> {
		{ "metalPlates", 1000 },
		{ "leatherArmor", 500 },
		{ "improvedSmokebombs", 400 },
		{ "ammoPouch", 400 },
		{ "smokePouch", 400 },
		{ "boots", 600 },
		{ "muffledBoots", 600 },
		{ "camouflage", 800 },
		{ "ninjaTabi", 700 },
		{ "silencer", 700 }
	};

	public string active = string.Empty;

	/// <summary>
	/// An upgrade already owned, or one the money does not cover, is not bought.
	/// </summary>
	public void buy()
	{
		FieldInfo flag = typeof(PersistentScript).GetField (active);
		if (!prices.ContainsKey (active) || (bool)flag.GetValue (null) || PersistentScript.money < prices[active]) {
			return;
		}
		PersistentScript.money -= prices[active];
		flag.SetValue (null, true);
	}
}
