using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartMenuComesUpFromInitWithTheBestRun()
	{
		Play.Start("tutorialMode", 0, "score_bestRunDistance", 412f);
		string screen = Play.Type("screen");
		Assert.Contains("scene: startMenuScene", screen);
		Assert.Contains("panel: 0", screen);
		Assert.Contains("BEST RUN: 412", screen);
	}
}
