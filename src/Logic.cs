/*
 * Runs the game-wide state as a singleton. It holds the scene's spawner, its ordered array of
 * mines and the list of minions. On Start, Init resets the clock and the minion list, then
 * initialises the spawner, each mine and the ResourcesManager. Each minion registers itself
 * through AddMinion, which refreshes the count label and tells subscribers the new count. Update
 * adds up elapsed time and quits the application when escape is held.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Logic : TPSingleton<Logic> {

	/////////////////////
	//  Public Fields  //
	/////////////////////

	// Components
	public Spawner Spawner;
	/// <summary>
	/// Order matters: each mine reads its own index in this array to find the mine before it, which
	/// must be unlocked first.
	/// </summary>
	public Mine[] Mines;
	public GameObject HudPanelGo;
	public GameObject _floatingTxt;
	public Transform MinionsContainerTR;

	////////////////////
	//  Accessors     //
	////////////////////
	public event Constants.IntDelegate OnMinionQuantityChanged;

	/// <summary>
	/// Returns -1 until Init has created the list, so callers see -1 rather than 0 before then.
	/// </summary>
	public int _NbMinions {
		get {
			if(_minions == null) {
				return -1;
			}
			return _minions.Count;
		}
	}

	/// <summary>
	/// Counts the mines whose _IsUnlocked is true, for example 2 when the first two of three are
	/// unlocked, and returns -1 when the array is unassigned.
	/// </summary>
	public int _NbUnlockedMines {
		get {
			if(Mines == null) {
				return -1;
			}
			return Array.FindAll(Mines, delegate(Mine mine) {
				return mine._IsUnlocked;
			}).Length;
		}
	}

	/////////////////////
	//  Serialize Fields  //
	/////////////////////
	[SerializeField]
	protected UILabel _minionsQuantityLbl;

	[SerializeField]
	public float timeElapsed;

	/// <summary>
	/// Stays null until Init runs, so AddMinion needs Init to have run first.
	/// </summary>
	protected List<Minion> _minions;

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
		Init();
	}

	protected override void Update () {
		base.Update();

		// Reset to 0 in Init, so it measures time since the last Init.
		timeElapsed += Time.deltaTime;

		if(Input.GetKey("escape")) {
			Application.Quit();
		}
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

	//////////
	//  Init
	public override void Init () {
		base.Init();

		timeElapsed = 0;
		_minions = new List<Minion>();
		// Shows 0 here, since the list has just been created empty.
		_minionsQuantityLbl.text = _NbMinions.ToString();

		Spawner.Init();

		// Mines are initialised in array order, so a mine that starts unlocked raises OnUnlocked
		// inside its own Init, before the next mine has subscribed to it.
		foreach(Mine mine in Mines) {
			mine.Init();
		}

		ResourcesManager.Get().Init();
	}

	/////////////////////
	//  Minions Management
	public void AddMinion(Minion minion) {
		// Called from Minion.Init; subscribers get the count after the add.
		_minions.Add(minion);
		_minionsQuantityLbl.text = _NbMinions.ToString();

		if(OnMinionQuantityChanged != null) {
			OnMinionQuantityChanged(_minions.Count);
		}
	}

	/////////////
	//  Debug  //
	/////////////

	[System.Serializable] public class LogicDebug {
	};
	public LogicDebug CustomDebug;

	protected override void DebugInputs () {
		base.DebugInputs();
	}

}
