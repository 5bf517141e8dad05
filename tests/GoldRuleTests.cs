using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GoldRuleTests
{
	static gameController NewGameController()
	{
		Play.Reset();
		EngineHost.Output = System.IO.TextWriter.Null;
		new GameObject("EventManager").AddComponent<EventManager>();
		return new GameObject("gameController").AddComponent<gameController>();
	}

	[Fact]
	public void GoldGainsAreDoubledSpendingIsCountedAndGoldNeverGoesBelowZero()
	{
		gameController game = NewGameController();
		int start = runnerController.playerActiveGold;
		gameController.goldCoinsDoubler = 2;
		try { game.modifyPlayerGold(10); }
		finally { gameController.goldCoinsDoubler = 1; }
		Assert.Equal(start + 20, runnerController.playerActiveGold);
		int spent = runnerController.playerActiveGoldSpent;
		game.modifyPlayerGold(-(start + 100));
		Assert.Equal(0, runnerController.playerActiveGold);
		Assert.Equal(spent + start + 100, runnerController.playerActiveGoldSpent);
		Assert.Equal(0, PlayerPrefs.GetInt("playerGold"));
	}
}
