using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// tutorial_walk.txt: the typed lines that play a new player's tutorial from the start menu to its end
	// (the jumps over the preset course, each stage's prompt, the dynamite, the gifted gear and the shop).
	[Fact]
	public void TheWholeTutorialIsPlayedWithTypedInputAndItsEndStartsANormalRun()
	{
		Play.RestoreFreshStatics();
		UnityEngine.Random.seed = 1;
		Play.Start("tutorialMode", 1, "playerGold", 0, "playerCurrentXP", 0f);
		string[] walk = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "tutorial_walk.txt"));
		string played = Play.Type(string.Join("\n", walk, 1, walk.Length - 2));
		foreach (string stage in new[] { "TAP TO CONTINUE", "TAP SKILL BUTTON", "panel: 8", "numberTxt: &500", "panel: 6", "titleTxtRef: Now begin your Mad Dash!", "GET READY" })
			Assert.Contains(stage, played);
		Assert.Equal(0, PlayerPrefs.GetInt("tutorialMode"));
		Assert.Equal(1f, playerXPController.playerCurrentXP);
		Assert.Equal(0, PlayerPrefs.GetInt("playerGold"));
		Assert.True(PlayerPrefs.HasKey("item_itemAG"));
		Assert.False(roundController.isTutorial);
	}
}
