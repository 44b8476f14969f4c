/*
 * Models a mine that the player unlocks and upgrades by spending resource "A", and to which
 * minions are sent to mine. Mines are chained through Logic's Mines array: a mine counts as
 * unlockable only when the one before it is unlocked, and Init subscribes to that mine's
 * OnUnlocked to refresh this mine's unlock button. Clicking an unlocked mine with no expedition
 * under way asks the Spawner to send _NbMinionsNeeded minions. Each minion joins
 * MinionsCurrentlyInExpeditionHere when it sets out and leaves it when it gets home, and the
 * mine's HUD stays hidden while the list is non-empty. Upgrades raise that minion count up to
 * _nbMinionsNeededMax and make the next upgrade cost more.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Mine : TPBehavior {

	/////////////////////
	//  Public Fields  //
	/////////////////////

		// Classes

	// Components
	[SerializeField]
	public Transform MinionsTravelTarget;

	// Values

	////////////////////
	//  Accessors     //
	////////////////////
	public event Constants.BasicDelegate OnUnlocked;

	/// <summary>
	/// Null until Init, so _IsAMiningExpeditionTakingPlace and OnClick need Init to have run first.
	/// </summary>
	public List<Minion> MinionsCurrentlyInExpeditionHere {
		get; set;
	}

	public int _ResourceGain {
		get {
			return _resourceGain;
		}
	}
	public float _ReturnSpeed {
		get {
			return _returnSpeed;
		}
	}
	public float _MiningDuration {
		get {
			// Halved when the upgrade in _associatedMiningUpgradeId is owned, so 5 seconds becomes
			// 2.5. Minion.Update reads this every frame, so buying the upgrade also shortens
			// mining that is already under way.
			return _miningDuration * (TestManager.refe.hasUpgrade(_associatedMiningUpgradeId) ? 0.5f : 1f);
		}
	}
	public int _NbMinionsNeeded {
		get {
			return _nbMinionsNeeded;
		}
		set {
			_nbMinionsNeeded = value;
			// Clamps only from above: with a max of 10, setting 12 stores 10, while lower values
			// are kept as given.
			if(_nbMinionsNeeded >= _nbMinionsNeededMax) {
				_nbMinionsNeeded = _nbMinionsNeededMax;
			}
			// The HUD is refreshed on every set, and Init assigns the backing fields through these
			// setters to push the starting values to the HUD.
			if(_mineHud != null) {
				_mineHud.UpdateNbMinionsDisplay();
				_mineHud.UpdateNbMinionsUpgBtn();
			}
		}
	}

	public int _NbMinionsNeededUpgradeCost {
		get {
			return _nbMinionsNeededUpgradeCost;
		}
		set {
			_nbMinionsNeededUpgradeCost = value;
			if(_mineHud != null) {
				_mineHud.UpdateNbMinionsUpgCostDisplay();
			}
		}
	}
	public bool _IsAMiningExpeditionTakingPlace {
		get {
			return MinionsCurrentlyInExpeditionHere.Count > 0;
		}
	}

	public bool _IsFullyUpgraded {
		get {
			// Becomes true once the setter's clamp has been reached.
			return _NbMinionsNeeded == _nbMinionsNeededMax;
		}
	}

	public int UnlockCost {
		get {
			// 25% off when upgrade 12 is owned, rounded up: a cost of 5 becomes ceil(3.75) = 4,
			// and a cost of 1 stays 1.
			return Mathf.CeilToInt(_unlockCost * (TestManager.refe.hasUpgrade(12) ? 0.75f : 1f));
		}
		set {
			// Stores the undiscounted cost; the getter applies the discount on each read.
			_unlockCost = value;
			UpdateUnlockDisplays();
		}
	}

	public bool _IsUnlocked {
		get {
			return _isUnlocked;
		}
	}

	public bool _IsUnlockable {
		get {
			if(_isUnlocked) {
				return false;
			}
			
			int index = Array.FindIndex(Logic.Get().Mines, delegate(Mine mine) {
				return mine == this;
			});
			
			// The first mine (index 0) and a mine missing from the array (index -1) both get
			// false; any other locked mine depends only on the mine before it.
			return index > 0 ? Logic.Get().Mines[index - 1]._IsUnlocked : false;
		}
	}

	public Sprite _RandomFood {
		get {
			// The int overload of Random.Range excludes its upper bound, so any index in the array
			// can come up; an empty array puts the index out of range.
			return _foodSprites[UnityEngine.Random.Range(0, _foodSprites.Length)];
		}
	}
	
	public Sprite _Food {
		get {
			// A _foodIndex of -1 means a random sprite is picked on each read.
			if(_foodIndex == -1) {
				return _RandomFood;
			}
			return _foodSprites[_foodIndex];
		}
	}

	public bool _UpgradedFood {
		get {
			// Even with the upgrade owned, only about half of the reads return true, because
			// Random.value must reach 0.5.
			return TestManager.refe.hasUpgrade(_associatedUpgradedFoodUpgradeId) && (UnityEngine.Random.value >= 0.5f);
		}
	}
	

	/////////////////////
	//  Serialize Fields  //
	/////////////////////
	[SerializeField]
	protected int _resourceGain = 10;

	[SerializeField]
	protected int _nbMinionsNeeded = 1;
	[SerializeField]
	protected int _nbMinionsNeededMax = 10;
	[SerializeField]
	protected int _nbMinionsNeededUpgradeCost = 1;
	[SerializeField]
	protected float _nbMinionsNeededUpgradeCostMult = 1.2f;
	[SerializeField]
	protected int _unlockCost = 1;
	[SerializeField]
	protected float _miningDuration = 5;
	[SerializeField]
	protected float _returnSpeed = 2.5f;
	[SerializeField]
	protected int _associatedMiningUpgradeId;
	[SerializeField]
	protected int _associatedUpgradedFoodUpgradeId;
	[SerializeField]
	protected bool _isUnlocked;
	[SerializeField]
	protected Sprite[] _foodSprites;
	protected int _foodIndex = -1;
	[SerializeField]
	protected GameObject _visualsContainerGo;
	public MineVisualPart[] _visualParts;
	[SerializeField]
	protected MineHUD _mineHud;
	[SerializeField]
	protected AudioSource _upgradeSfx;
	
	/////////////////////////
	//  Regular Behaviours //
	/////////////////////////

	protected override void Awake() {
		base.Awake();
	}

	/////////////////////
	//  Start & Update //
	/////////////////////

	protected override void Start() {
		base.Start();
	}

	protected override void Update () {
		base.Update();
	}

	/////////////
	//  Tests  //
	/////////////

	protected override void FixedUpdate () {
		base.FixedUpdate();
	}

	protected override void LateUpdate () {
		base.LateUpdate();
	}

	/////////////////////
	//  Enable/Disable //
	/////////////////////

	protected override void OnEnable () {
		base.OnEnable();
	}

	protected override void OnDisable () {
		base.OnDisable();
	}
	
	bool _inited = false;
	
	//////////
	//  Init
	public override void Init () {
		base.Init();

		// Gathered before the container is hidden, because GetComponentsInChildren skips inactive
		// objects by default.
		_visualParts = GetComponentsInChildren<MineVisualPart>();

		_visualsContainerGo.SetActive(false);

		// The HUD is linked before the two setters below, since they call its update methods.
		if(_mineHud != null) {
			_mineHud.Mine = this;
			_mineHud.Init();
		}

		MinionsCurrentlyInExpeditionHere = new List<Minion>();
		_NbMinionsNeeded = _nbMinionsNeeded;
		_NbMinionsNeededUpgradeCost = _nbMinionsNeededUpgradeCost;
		
		// Unlocking here runs while _inited is still false, so a mine that starts unlocked does so
		// without playing its sound.
		if(_isUnlocked) {
			Unlock();
		} else {
			int index = Array.FindIndex(Logic.Get().Mines, delegate(Mine mine) {
				return mine == this;
			});
			
			// The first mine has no mine before it to wait for.
			if(index > 0) {
				Logic.Get().Mines[index - 1].OnUnlocked += this.OnPreviousMineUnlocked;
			}
		}

		_inited = true;
	}

	public void UnlockIfPossible() {
		// Spends the discounted UnlockCost the HUD shows, and checks neither predecessor order nor
		// _IsUnlockable.
		if(_isUnlocked || !ResourcesManager.Get().RemoveToResourceQuantityIfPossible("A", UnlockCost)) {
			return;
		}
		
		Unlock();

	}

	public void Unlock() {
		_visualsContainerGo.SetActive(true);
		_isUnlocked = true;

		// Stays silent during Init; it plays only for unlocks that happen later.
		if(_upgradeSfx != null && _inited) {
			_upgradeSfx.Play();
		}

		// The next mine in the array subscribes here in its Init and refreshes its unlock button.
		if(OnUnlocked != null) {
			OnUnlocked();
		}
	}
	
	public void UpgradeIfPossible() {
		// Nothing is spent and nothing changes when the balance is below the current cost.
		if(!ResourcesManager.Get().RemoveToResourceQuantityIfPossible("A", _NbMinionsNeededUpgradeCost)) {
			return;
		}
		// There is no max check at this point; only the minion count is clamped, by the
		// _NbMinionsNeeded setter.
		Upgrade();

	}

	public void Upgrade() {

		if(_upgradeSfx != null) {
			_upgradeSfx.Play();
		}
		// Rounded down but at least one more, so with 1.2 a cost of 1 becomes 2 and 5 becomes 6.
		_NbMinionsNeededUpgradeCost = Mathf.Max(_NbMinionsNeededUpgradeCost + 1, Mathf.FloorToInt(_NbMinionsNeededUpgradeCost * _nbMinionsNeededUpgradeCostMult));

		// Goes through the setter, so the count is clamped and the HUD refreshed.
		_NbMinionsNeeded++;
	}

	public void UpgradeVisuals() {
		// Null until Init has gathered the parts.
		if(_visualParts == null) {
			return;
		}

		foreach(MineVisualPart visualPart in _visualParts) {
			visualPart.Upgrade();
		}
	}

	public void AddMinionToExpedition(Minion minion) {
		// The HUD is hidden when the first minion joins and shown again by
		// RemoveMinionFromExpedition when the last one leaves.
		if(!_IsAMiningExpeditionTakingPlace) {
			_mineHud.Show(false);
		}
		MinionsCurrentlyInExpeditionHere.Add(minion);

	}
	
	public void RemoveMinionFromExpedition(Minion minion) {
		// Removing a minion that is not in the list changes nothing, but the HUD is still shown if
		// the list is empty.
		MinionsCurrentlyInExpeditionHere.Remove(minion);
		if(!_IsAMiningExpeditionTakingPlace) {
			_mineHud.Show(true);
		}
	}

	public void UpdateUnlockDisplays() {
		if(_mineHud != null) {
			_mineHud.UpdateUnlockCostDisplay();
			_mineHud.UpdateUnlockBtn();
		}
	}

	public Sprite GetFoodSprite(bool isUpgradedFood) {
		// Index 0 is normal food and index 1 is upgraded food, so upgraded food needs at least two
		// sprites.
		return _foodSprites[isUpgradedFood ? 1 : 0];
	}

	public void OnClick() {
		// Only one expedition can be under way at a time; clicks are ignored until every minion
		// sent has come back.
		if(_IsAMiningExpeditionTakingPlace) {
			return;
		}
		if(_isUnlocked) {
			// The Spawner receives the mine and how many minions to send.
			Logic.Get().Spawner.SendRandomMinionsToMine(this, _NbMinionsNeeded);
		} else {
			// Nothing happens
		}
	}

	public void OnPreviousMineUnlocked() {
		// Called when the mine before this one unlocks, which changes _IsUnlockable for this mine.
		_mineHud.UpdateUnlockBtn();
	}
	/////////////
	//  Debug  //
	/////////////
	
	[System.Serializable] public class MineDebug 
	{};

	public MineDebug CustomDebug;

	protected override void DebugInputs ()
	{
		base.DebugInputs();
	}
	
}
