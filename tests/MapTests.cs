/*
 * Clicks from the menu into the map's towns and shop. It checks the level settings each town
 * writes to PersistentScript before LevelGen loads, and how buying spends PersistentScript.money.
 */
using Xunit;
using UnityEngine;

public class MapTests
{
	[Fact]
	public void ATownSetsItsLevelByClassAndLoadsLevelGen ()
	{
		Play.Start ("click Play", "click Oxford");
		Assert.Equal ("LevelGen", Application.loadedLevelName);
		Assert.Equal (("medium", 75, 40, 500), (PersistentScript.difficulty, PersistentScript.size, PersistentScript.guardAmount, PersistentScript.reward));
		Play.Start ("click Play", "click London");
		Assert.Equal (("hard", 100, 50, 1000), (PersistentScript.difficulty, PersistentScript.size, PersistentScript.guardAmount, PersistentScript.reward));
		Play.Start ("click Play", "click Newbury");
		Assert.Equal (("easy", 50, 30, 300), (PersistentScript.difficulty, PersistentScript.size, PersistentScript.guardAmount, PersistentScript.reward));
	}

	[Fact]
	public void BuyingSpendsThePriceOnceAndRefusesWhatTheMoneyDoesNotCover ()
	{
		Play.Start ("click Play", "click boots");
		// Money is set after the shop opens. Two buy clicks leave 100 of 700, so boots cost 600
		// and are bought only once, and the remaining 100 doesn't buy leatherArmor.
		PersistentScript.money = 700;
		Assert.Equal ("boots", Play.Get<shopScript> ("Manager").active);
		Play.Do ("click buy", "click buy");
		Assert.True (PersistentScript.boots);
		Assert.Equal (100, PersistentScript.money);
		Play.Do ("click leatherArmor", "click buy");
		Assert.False (PersistentScript.leatherArmor);
		Assert.Equal (100, PersistentScript.money);
	}
}
