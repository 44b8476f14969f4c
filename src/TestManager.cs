using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the upgrade catalogue and what was bought; buying the last upgrade ends the game.
/// </summary>
public class TestManager : MonoBehaviour {

	public static TestManager refe;

	public bool UpgradeMenuOpened;

	/// <summary>
	/// Snapshots the upgrade menu takes when it opens.
	/// </summary>
	public int food;
	public int unlockZones;
	public int minionCount;

	List<Upgrade> upgrades;

	List<int> bought;

	void Awake () {
		refe = this;
		bought = new List<int>();
		// Mine n's dig and food upgrades are 2n-1 and 2n, their prices doubling from mine to mine.
		upgrades = new List<Upgrade>();
		for (int n = 1; n <= 5; n++) {
			upgrades.Add(new Upgrade("Fast digging " + n, "Mine " + n + " digs twice as fast", 10 << (n - 1), "upgrade" + (2 * n - 1), 2 * n - 1));
			upgrades.Add(new Upgrade("Tasty food " + n, "Mine " + n + "'s food is sometimes doubled", 15 << (n - 1), "upgrade" + (2 * n), 2 * n));
		}
		upgrades.Add(new Upgrade("Cheap minions", "Minions cost half as much", 25, "upgrade11", 11));
		upgrades.Add(new Upgrade("Cheap mines", "Mines cost a quarter less to unlock", 35, "upgrade12", 12));
		upgrades.Add(new Upgrade("Big bags", "Minions bring 25% more food", 50, "upgrade13", 13));
		upgrades.Add(new Upgrade("Huge bags", "Minions bring 50% more food", 150, "upgrade14", 14));
		upgrades.Add(new Upgrade("Fast legs", "Minions walk 50% faster", 75, "upgrade15", 15));
	}

	public bool hasUpgrade (int id) {
		return bought.Contains(id);
	}

	/// <summary>
	/// The upgrades on offer: not bought yet, and none of a mine that is still locked.
	/// </summary>
	public List<Upgrade> GetUpgrades () {
		return upgrades.FindAll(delegate(Upgrade upgrade) {
			return !bought.Contains(upgrade.id) && (upgrade.id > 10 || (upgrade.id - 1) / 2 < unlockZones);
		});
	}

	public void unlockUpgrade (int id) {
		Upgrade upgrade = upgrades.Find(delegate(Upgrade u) {
			return u.id == id;
		});
		if (!ResourcesManager.Get().RemoveToResourceQuantityIfPossible("A", upgrade.price)) {
			return;
		}
		bought.Add(id);

		if (id <= 10) {
			Logic.Get().Mines[(id - 1) / 2].UpgradeVisuals();
		} else {
			// Each nest upgrade bought shows the next crown.
			Logic.Get().Spawner.Upgrade(bought.FindAll(delegate(int b) {
				return b > 10;
			}).Count - 1);
		}

		Logic.Get().Spawner.UpdateMinionCost();
		Logic.Get().Spawner.UpdateMinionCostBubble();
		foreach (Mine mine in Logic.Get().Mines) {
			mine.UpdateUnlockDisplays();
		}

		if (bought.Count == upgrades.Count) {
			float time = Logic.Get().timeElapsed;
			DataHolder.refe.minutes = (int)(time / 60);
			DataHolder.refe.seconds = (int)(time % 60);
			Application.LoadLevel("ScoreScreen");
		}
	}
}
