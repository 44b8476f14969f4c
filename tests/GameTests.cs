using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	[Fact]
	public void StartMenuClickLoadsTheGame()
	{
		Player.Start("MenuStart");
		Player.Click();
		Assert.Equal("LorvoliaTest", Application.loadedLevelName);
	}
}
