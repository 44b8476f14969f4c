/*
 * Swaps one piece of mine art for its upgraded form: Mine.Init collects every part under the mine,
 * and Mine.UpgradeVisuals calls Upgrade on each of them.
 */
using UnityEngine;
using System;

public class MineVisualPart : TPBehavior {

	/////////////////////
	//  Public Fields  //
	/////////////////////

	// Classes

	// Components
	
	// Values

	////////////////////
	//  Accessors     //
	////////////////////

	/////////////////////
	//  Serialize Fields  //
	/////////////////////
	[SerializeField]
	protected GameObject _upgradedVersion;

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
	
	/// <summary>
	/// With no upgraded version assigned, nothing happens and this part stays visible. Otherwise
	/// the replacement is shown before this object is deactivated. A second call activates the same
	/// replacement again and changes nothing more.
	/// </summary>
	public void Upgrade() {
		if(_upgradedVersion != null) {
			_upgradedVersion.SetActive(true);
			gameObject.SetActive(false);
		}
	}
	/////////////
	//  Debug  //
	/////////////
	
	[System.Serializable] public class MineVisualPartDebug 
	{};
	public MineVisualPartDebug CustomDebug;

	protected override void DebugInputs ()
	{
		base.DebugInputs();
	}
	
}
