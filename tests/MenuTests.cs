/*
 * Checks that the menu's Play and Tutorial buttons load MapScene and TestScene, and that fillText
 * joins an amount and an item with a plus.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void PlayOpensTheMapAndTutorialTheTestScene ()
	{
		Play.Start ("click Play");
		Assert.Equal ("MapScene", Application.loadedLevelName);
		Play.Start ("click Tutorial");
		Assert.Equal ("TestScene", Application.loadedLevelName);
	}

	[Fact]
	public void FillTextJoinsAmountAndItem ()
	{
		Assert.Equal ("300 + 1 bullet", new GameObject ("loot").AddComponent<lootTextScript> ().fillText (300m, "1 bullet"));
	}
}
