/*
 * xUnit tests that play the game's scenes through Player and the stub Engine, one simulated frame
 * at a time. They check HUD labels, button states, the resource "A" that the HUD shows as food,
 * shop rows and scene changes. Each test starts from a scene named in Player.Start, then clicks,
 * presses keys or waits, and reads state back through Player.Find, Player.Show and the game's
 * singletons. The stub Engine keeps its objects, input and clock in static fields, so the assembly
 * attribute runs tests one at a time; in parallel, one test's frames would act on another's scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Food in these tests is resource "A": both the FoodValue label and Food() read it. Setting it
	/// here replaces the scene's own starting food of 20.
	/// </summary>
	static void StartGame(int food)
	{
		Player.Start("LorvoliaTest");
		ResourcesManager.Get().SetResourceQuantity("A", food);
	}

	static string Text(string name) { return Player.Find(name).GetComponent<UILabel>().text; }

	static bool Enabled(string name) { return Player.Find(name).GetComponent<UIButton>().isEnabled; }

	static int Food() { return ResourcesManager.Get().GetResourceQuantity("A"); }

	/// <summary>
	/// Presses KeypadPlus once per minion, then lets a simulated second pass before the caller
	/// inspects the nest or the mine buttons.
	/// </summary>
	static void Hatch(int count)
	{
		for (int i = 0; i < count; i++)
			Player.Key("KeypadPlus");
		Player.Wait(1f);
	}

	/// <summary>
	/// Unlocks an upgrade through TestManager.refe without opening the shop; the price is still
	/// checked, as the last test shows.
	/// </summary>
	static void Buy(int id) { TestManager.refe.unlockUpgrade(id); }

	/// <summary>
	/// The stub's Debug writes to Console.Error, so capturing it collects the game's messages. The
	/// finally block restores the old writer even when an assertion inside action throws.
	/// </summary>
	internal static string Logged(Action action)
	{
		TextWriter stderr = Console.Error;
		StringWriter logged = new StringWriter();
		Console.SetError(logged);
		try { action(); }
		finally { Console.SetError(stderr); }
		return logged.ToString();
	}

	[Fact]
	public void StartMenuClickStartsTheGameAndEscapeQuits()
	{
		Player.Start("MenuStart");
		Player.Click();
		Assert.Equal("LorvoliaTest", Application.loadedLevelName);
		// MenuStart is started again because the click above moved the game to LorvoliaTest.
		Player.Start("MenuStart");
		Player.Key("escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void GameStartsWithFoodLabelsAndOnlyTheFirstMineOpen()
	{
		Player.Start("LorvoliaTest");
		string screen = Player.Show();
		Assert.Contains("label UI Root/HUD/FoodName: Food:", screen);
		Assert.Contains("label UI Root/HUD/FoodValue: 20", screen);
		Assert.Contains("label UI Root/HUD/MinionCount: 0", screen);
		Assert.Contains("label UI Root/HUD/CostBubble/MinionCost: 5", screen);
		Assert.Contains("button UI Root/HUD/Mine1HUD/Unlocked1/Send1 disabled", screen);
		Assert.Contains("button UI Root/HUD/Mine2HUD/Locked2/Unlock2 enabled", screen);
		Assert.Contains("sprite Mine1/Visuals/Rock: mine1", screen);
		Assert.DoesNotContain("Unlock3", screen);
		Assert.DoesNotContain("Mine2/Visuals", screen);
	}

	[Fact]
	public void TappingTheNestHatchesAMinionThatIdlesAroundIt()
	{
		StartGame(20);
		Player.Click("Spawner");
		// Hatching on 20 food pays the cost of 5 (20 to 15), shows the next cost as 6 and one
		// minion, and the Text label shows the change as -5.
		Assert.Equal(new[] { "15", "6", "1", "-5" }, new[] { Text("FoodValue"), Text("MinionCost"), Text("MinionCount"), Text("Text") });
		Assert.Equal(0, Logic.Get().Spawner._NbIdlingMinions);
		Player.Wait(4f);
		Assert.Equal(1, Logic.Get().Spawner._NbIdlingMinions);
		Vector3 offset = Player.Find("Minion(Clone)").transform.position - Player.Find("Spawner").transform.position;
		// The minion must idle within 1.2 units of the nest in x and y; squared lengths are
		// compared, so no square root is needed.
		Assert.InRange(offset.x * offset.x + offset.y * offset.y, 0f, 1.2f * 1.2f);
		// With the cost forced to 1, one hatch shows the next cost as 2, like the 5 to 6 step
		// above.
		Logic.Get().Spawner._MinionCost = 1;
		Player.Click("Spawner");
		Assert.Equal("2", Text("MinionCost"));
	}

	[Fact]
	public void ExpeditionBringsFoodBackToTheNest()
	{
		StartGame(0);
		Hatch(1);
		Assert.True(Enabled("Send1"));
		Player.Click("Send1");
		Assert.Null(Player.Find("Unlocked1"));
		// At most 600 frames, ten simulated seconds, stopping on the first frame the food arrives
		// so the label checks see that frame.
		for (int frame = 0; frame < 600 && Food() == 0; frame++)
			Engine.Frame();
		Assert.Equal("10", Text("FoodValue"));
		Assert.Equal("+10", Text("Text"));
		Assert.Null(Player.Find("Food").transform.parent);
		Assert.NotNull(Player.Find("Unlocked1"));
		// A second later the Text label is gone, and the Food sprite is back under Visuals,
		// hidden.
		Player.Wait(1f);
		Assert.Null(Player.Find("Text"));
		Assert.Equal("Visuals", Player.Find("Food").transform.parent.gameObject.name);
		Assert.False(Player.Find("Food").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void BiggerCrewCostsMoreEachTimeAndNeedsMoreMinionsThanTheCrew()
	{
		StartGame(4);
		Hatch(2);
		// With 4 food the first crew upgrade is out of reach; at 20 it is bought for 5, leaving
		// 15.
		Assert.False(Enabled("CrewUp1"));
		ResourcesManager.Get().SetResourceQuantity("A", 20);
		Assert.True(Enabled("CrewUp1"));
		Player.Click("CrewUp1");
		Assert.Equal(new[] { "x2", "15" }, new[] { Text("Crew1"), Text("FoodValue") });
		Assert.Null(Player.Find("CrewUp1"));
		Player.Key("KeypadPlus");
		Assert.Equal("6", Text("CrewUpCost1"));
	}

	[Fact]
	public void UnlockingAMineOpensItAndOffersTheNextOne()
	{
		StartGame(15);
		Player.Click("Unlock2");
		// Mine 2's unlock costs exactly the 15 food given, leaving 0.
		Assert.Equal(new[] { "0", "-15" }, new[] { Text("FoodValue"), Text("Text") });
		Assert.Null(Player.Find("Locked2"));
		Assert.True(Player.Find("Unlocked2").activeInHierarchy);
		Assert.Contains("sprite Mine2/Visuals/Rock: mine2", Player.Show());
		Assert.NotNull(Player.Find("Unlock3"));
	}

	[Fact]
	public void ShopListsWhatIsOnOfferByPriceAndABuyAppliesIt()
	{
		StartGame(40);
		Player.Click("Shop");
		Player.Wait(1f);
		Assert.Equal(0f, Player.Find("UpgradeMenu").transform.localPosition.y);
		Transform grid = Player.Find("Grid").transform;
		// The last grid child is the LockedRow clone, so only the first childCount - 1 children
		// are upgrade rows.
		ItemUpgrade[] rows = Enumerable.Range(0, grid.childCount - 1).Select(i => grid.GetChild(i).GetComponent<ItemUpgrade>()).ToArray();
		Assert.Equal("LockedRow(Clone)", grid.GetChild(grid.childCount - 1).gameObject.name);
		Assert.Equal(new[] { "10", "15", "25", "35", "50", "75", "150" }, rows.Select(r => r.price.text));
		// With 40 food the rows priced 10 to 35 are buyable and those from 50 up are disabled,
		// their price greyed as rows[4] shows.
		Assert.Equal(new[] { true, true, true, true, false, false, false }, rows.Select(r => r.button.isEnabled));
		Assert.Equal(Color.grey, rows[4].price.color);
		Assert.Equal("40", Text("TotalFood"));
		Player.Click("Buy");
		Player.Wait(1f);
		Assert.Equal("30", Text("FoodValue"));
		// UpgradeMenu sits at local y 0 while open and at 1200 once a buy has closed it, and the
		// grid is emptied.
		Assert.Equal(1200f, Player.Find("UpgradeMenu").transform.localPosition.y);
		Assert.Equal(0, grid.childCount);
		Assert.Contains("sprite Mine1/Visuals/RockUpgraded: mine1_upgraded", Player.Show());
	}

	[Fact]
	public void LastUpgradeEndsTheGameAndTheScoreShowsItsTime()
	{
		StartGame(100000);
		// Mines 2 to 5 are unlocked first, with food to spare, so that all 15 buys below go
		// through.
		for (int n = 2; n <= 5; n++)
			Player.Click("Unlock" + n);
		for (int i = 0; i < 15; i++)
		{
			Assert.Equal("LorvoliaTest", Application.loadedLevelName);
			// 125 s is set before each buy so the score reads 2 min / 5 s (125 = 2 × 60 + 5).
			Logic.Get().timeElapsed = 125f;
			Player.Click("Shop");
			Player.Click("Buy");
			Player.Wait(0.5f);
		}
		Assert.Equal("ScoreScreen", Application.loadedLevelName);
		Player.Wait(3f);
		int minions = Player.Find("ScoreScreen").transform.childCount;
		Assert.True(minions > 10);
		Assert.DoesNotContain("Restart", Player.Show());
		// The child count taken after 3 s must not grow in the next second, and Restart appears
		// only after that second.
		Player.Wait(1f);
		Assert.Equal(minions, Player.Find("ScoreScreen").transform.childCount);
		Assert.Contains("label UI Root/ScoreScreen/Time/Score: 2 min / 5 s", Player.Show());
		Assert.Contains("button UI Root/ScoreScreen/Restart enabled", Player.Show());
		Player.Click("Restart");
		Player.Wait(0.6f);
		Assert.Equal("MenuStart", Application.loadedLevelName);
	}

	[Fact]
	public void GameClockRunsWithTheFrames()
	{
		StartGame(0);
		Player.Wait(2f);
		// Two seconds are 120 frames of 1/60 s; the upper bound allows float rounding and up to
		// three extra frames.
		Assert.InRange(Logic.Get().timeElapsed, 2f, 2.05f);
	}

	[Fact]
	public void ResourcesRefuseUnknownIdsAndNullListenersAndSpendExactly()
	{
		StartGame(10);
		ResourcesManager resources = ResourcesManager.Get();
		string logged = Logged(delegate
		{
			// An unknown id gives -1 and a refused removal; these and the null listener end up as
			// messages in the captured log, not as exceptions.
			Assert.Equal(-1, resources.GetResourceQuantity("B"));
			Assert.False(resources.RemoveToResourceQuantityIfPossible("B", 1));
			resources.SubscribeToResourceQuantityChanges("A", null);
		});
		Assert.Contains("Resource B not found", logged);
		Assert.Contains("Delegate is null", logged);
		Assert.True(resources.RemoveToResourceQuantityIfPossible("A", 10));
		Assert.Equal("0", Text("FoodValue"));
	}

	[Fact]
	public void MinionCostFloorsAsItGrowsAndCheapMinionsHalveItRoundingUp()
	{
		StartGame(1000);
		// Upgrade 11 puts crown1 on the nest and changes how the minion cost grows.
		Buy(11);
		Assert.Contains("sprite Spawner/Crown: crown1", Player.Show());
		string costs = Text("MinionCost");
		for (int i = 0; i < 6; i++)
		{
			Player.Click("Spawner");
			costs += " " + Text("MinionCost");
		}
		// Seven costs: the starting one and one after each of six hatches. The hatches paid
		// 3+3+4+4+5+5 = 24, the upgrade 25.
		Assert.Equal("3 3 4 4 5 5 6", costs);
		Assert.Equal(1000 - 25 - 24, Food());
	}

	[Fact]
	public void NestRefusesHatchesShortOfFoodOrWhileTheShopIsOpenAndSendsNoShortCrew()
	{
		StartGame(4);
		Player.Click("Spawner");
		// With 4 food a hatch costing 5 is refused and nothing changes.
		Assert.Equal(new[] { "4", "5", "0" }, new[] { Text("FoodValue"), Text("MinionCost"), Text("MinionCount") });
		ResourcesManager.Get().SetResourceQuantity("A", 20);
		Player.Click("Shop");
		Player.Click("Spawner");
		Assert.Equal("0", Text("MinionCount"));
		Hatch(1);
		// One idling minion cannot fill a crew of 2, so the send only logs and the minion stays
		// idle.
		Assert.Contains("Not enough minions", Logged(() => Logic.Get().Spawner.SendRandomMinionsToMine(Logic.Get().Mines[0], 2)));
		Assert.Equal(1, Logic.Get().Spawner._NbIdlingMinions);
	}

	[Fact]
	public void CrewStopsAtItsMaximumAndItsButtonHides()
	{
		StartGame(1000);
		Hatch(12);
		// Nine crew-ups take crew 1 from x1 to x10, the maximum; a further upgrade call leaves it
		// there.
		for (int i = 0; i < 9; i++)
			Player.Click("CrewUp1");
		Assert.Equal("x10", Text("Crew1"));
		Assert.Null(Player.Find("CrewUp1"));
		Logic.Get().Mines[0].UpgradeIfPossible();
		Assert.Equal("x10", Text("Crew1"));
	}

	[Fact]
	public void CheapMinesTakeAQuarterOffRoundedUpAndTheUnlockChargesThat()
	{
		StartGame(35 + 13);
		// Of 48 food, this buy takes 35; mine 2's unlock of 15 at three quarters is 11.25, rounded
		// up to 12, leaving 1.
		Buy(12);
		Assert.Equal("12", Text("UnlockCost2"));
		Assert.True(Enabled("Unlock2"));
		Player.Click("Unlock2");
		Assert.Equal("1", Text("FoodValue"));
		Assert.NotNull(Player.Find("Send2"));
	}

	[Fact]
	public void MineTakesOneExpeditionAtATimeAndUpgradesHalveDiggingAndSpeedUpLegs()
	{
		StartGame(1000);
		Hatch(2);
		// Upgrades 1 and 15 together bring mine 1's digging time to 1.5.
		Buy(1);
		Buy(15);
		Assert.Equal(1.5f, Logic.Get().Mines[0]._MiningDuration);
		Transform[] minions = { Player.Find("Minion(Clone)").transform, Player.Find("Minion(Clone)", 2).transform };
		Vector3[] starts = minions.Select(m => m.position).ToArray();
		Player.Click("Send1");
		// Clicking the mine while an expedition is out starts no second one, so one minion still
		// idles.
		Player.Click("Mine1");
		Assert.Equal(1, Logic.Get().Spawner._NbIdlingMinions);
		Player.Wait(0.2f);
		Vector3[] moves = minions.Select((m, i) => m.position - starts[i]).ToArray();
		// The farthest minion must have covered 14 frames at 7.5 units per second, checked to 2
		// decimal places.
		Assert.Equal(14 / 60f * 7.5f, moves.Max(d => (float)Math.Sqrt(d.x * d.x + d.y * d.y)), 2);
	}

	[Fact]
	public void FoodGainRoundsUpBigBagsYieldToHugeBagsAndUpgradedFoodDoubles()
	{
		StartGame(1000);
		Hatch(1);
		Minion minion = Player.Find("Minion(Clone)").GetComponent<Minion>();
		// Calls the minion's trip steps directly, with no travel frames, and returns the food the
		// trip added.
		Func<bool, int> trip = delegate(bool upgradedFood)
		{
			int before = Food();
			minion.GoMine(Logic.Get().Mines[0]);
			minion.OnEnterMine();
			minion.TransportingUpgradedFood = upgradedFood;
			minion.OnReturnedToSpawner();
			return Food() - before;
		};
		// Upgrade 13 makes a bag worth 13, upgrade 14 raises it to 15, and upgraded food doubles
		// that to 30.
		Buy(13);
		Assert.Equal(13, trip(false));
		Buy(14);
		Assert.Equal(15, trip(false));
		Assert.Equal(30, trip(true));
	}

	[Fact]
	public void ShopLeavesOutLockedMinesAndABuyShortOfFoodDoesNothing()
	{
		StartGame(149);
		Buy(14);
		// 149 food is short of upgrade 14, so it stays locked and the food is untouched.
		Assert.False(TestManager.refe.hasUpgrade(14));
		Assert.Equal(149, Food());
		Player.Click("Unlock2");
		Player.Click("Shop");
		// With mine 2 open the shop lists nine rows plus the trailing LockedRow.
		Assert.Equal(9 + 1, Player.Find("Grid").transform.childCount);
	}
}
