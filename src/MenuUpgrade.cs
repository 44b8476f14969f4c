using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MenuUpgrade : MonoBehaviour {

	private List<Upgrade> upgrades;

	/// <summary>
	/// The grid for the upgrades.
	/// </summary>
	public GameObject grid;

	/// <summary>
	/// The prefab to instantiate for the upgrade button items.
	/// </summary>
	public GameObject itemUpgrade;

	/// <summary>
	/// The prefab to instantiate for the locked items that should just appear on the screen.
	/// </summary>
	public GameObject itemLocked;

	/// <summary>
	/// The UI scroll view used for scrolling the menu.
	/// </summary>
	public UIScrollView scrollView;

	/// <summary>
	/// The button that opens the menu.
	/// </summary>
	public GameObject buttonOpen;

	/// <summary>
	/// The total food counter.
	/// </summary>
	public UILabel totalFood;

	/// <summary>
    /// The overlay tweener.
    /// </summary>
    public TweenAlpha _overlayTweener = null;

	// Use this for initialization
	void Start () {
		this.DestroyItems ();

		// The menu starts closed, so taps on the nest hatch minions.
		TestManager.refe.UpgradeMenuOpened = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Opens the menu upgrade.
	/// </summary>
	public void OpenMenuUpgrade() {
        // These snapshots are taken at open, so prices are judged against the food held right
        // then.
        TestManager.refe.food       = ResourcesManager.Get(false).GetResourceQuantity("A");
        TestManager.refe.unlockZones = Logic.Get(false)._NbUnlockedMines;
        TestManager.refe.minionCount = Logic.Get(false)._NbMinions;

        this.scrollView.ResetPosition();
		// Opening while already open only resets the scroll, so rows are never built twice.
		if(!TestManager.refe.UpgradeMenuOpened) {	
			this.buttonOpen.transform.DOLocalMoveY(620, 0.2f).SetEase(Ease.OutSine);

			this._overlayTweener.delay = 0.0f;
			this._overlayTweener.PlayForward();

			this.transform.DOLocalMoveY(0, 0.45f).SetEase(Ease.OutQuart).SetDelay(0.2f);

			TestManager.refe.UpgradeMenuOpened = true;

			this.DestroyItems();
			this.BuildMenu();
			
			this.GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Builds the menu.
	/// </summary>
	public void BuildMenu () {
		upgrades = TestManager.refe.GetUpgrades();
		// Sorts by the upgrades' own ordering; sortPrice is not used here.
		upgrades.Sort();

		for (int i=0; i<upgrades.Count; i++) {
			GameObject newObject = NGUITools.AddChild(grid, itemUpgrade);
			ItemUpgrade item = newObject.GetComponent<ItemUpgrade>();

			item.title.text = upgrades[i].name;
			item.desc.text = upgrades[i].desc;
			item.price.text = "" + upgrades[i].price;
			item.button.GetComponent<ButtonUpgrade>().idUpgrade = upgrades[i].id;
			item.button.GetComponent<ButtonUpgrade>().menuUpgrade = this;
			// Upgrades the snapshot food cannot pay for show greyed out and can't be pressed.
			if (upgrades[i].price > TestManager.refe.food) {
				item.button.isEnabled = false;
				item.price.color = Color.grey;
			}
			item.icon.spriteName = upgrades[i].icon;
		}
		// One locked placeholder always closes the list.
		NGUITools.AddChild(grid,itemLocked);

		this.grid.GetComponent<UIGrid>().Reposition();
		this.totalFood.text= "" + TestManager.refe.food;
	}

	/// <summary>
	/// Closes the menu.
	/// </summary>
	public void CloseMenu() {
		if(TestManager.refe.UpgradeMenuOpened) {
            // Rows are destroyed only once the slide-out ends, so they stay visible while the menu
            // moves, and not when the menu has opened again by then.
            this.transform.DOLocalMoveY(1200.0f, 0.3f).SetEase(Ease.OutQuart).OnComplete(()=> { if(!TestManager.refe.UpgradeMenuOpened) this.DestroyItems(); });
			
            this._overlayTweener.PlayReverse();

			this.buttonOpen.transform.DOLocalMoveY(458.0f, 0.2f).SetEase(Ease.OutSine).SetDelay(0.2f);

			TestManager.refe.UpgradeMenuOpened = false;
		}

		// The sound plays even when the menu was already closed.
		this.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Destroys the items from the UI menu.
	/// </summary>
	public void DestroyItems() {
		
		// The loop ends only because NGUITools.Destroy detaches each child at once, lowering
		// childCount.
		while (grid.transform.childCount > 0)
		{
       	 	NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
   		}
	}

	/// <summary>
	/// Compares two upgrades by price.
	/// </summary>
	/// <returns>1 if the first upgrade is more expensive, -1 otherwise.</returns>
	/// <param name="a">The first upgrade.</param>
	/// <param name="b">The second upgrade.</param>
	public static int sortPrice (Upgrade a, Upgrade b) {
		// Never returns 0, so equal prices are still ordered one way.
		if (a.price > b.price) {
			return 1;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Buys the upgrade.
	/// </summary>
	/// <param name="idUpgrade">The id for the upgrade.</param>
	public void buyUpgrade (int idUpgrade) {
		// The menu closes before the unlock, so its rows are never rebuilt from old state.
		this.CloseMenu();
		TestManager.refe.unlockUpgrade(idUpgrade);
	}
}
