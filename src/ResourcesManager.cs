/*
 * Stores the game's resources as DataResource entries keyed by string ID, and mirrors each
 * quantity into the label at the same index. Init writes each name label and pushes each starting
 * quantity to its label. Add, Set, Get and Subscribe each find the entry by a linear search on ID;
 * for an unknown ID they log an error and abort. RemoveToResourceQuantityIfPossible checks the
 * balance through GetResourceQuantity before it spends through AddToResourceQuantity, which also
 * pops floating text for spending.
 */
using UnityEngine;
using System;

public class ResourcesManager : TPSingleton<ResourcesManager> {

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
	private DataResource[] _resources;
	
	/// <summary>
	/// Read in parallel with _resources by index, and indexed without a bound check, so it needs at
	/// least as many entries as _resources.
	/// </summary>
	[SerializeField]
	private UILabel[] _resourcesValuesLbls;

	/// <summary>
	/// May be shorter than _resources or hold nulls; those names are simply not shown.
	/// </summary>
	[SerializeField]
	private UILabel[] _resourcesNamesLbls;
	
	/////////////////////////
	//  Regular Behaviours //
	/////////////////////////

	protected override void Awake() {
		base.Awake();
	}

	/////////////////////
	//  Start & Update //
	/////////////////////

	protected override void Start () {
		base.Start();
	}

	// Update is called once per frame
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
	
	//////////
	//  Init
	public override void Init () {
		base.Init();
		
		for(int i = 0 ; i < _resources.Length ; ++i) {
			if(i < _resourcesNamesLbls.Length && _resourcesNamesLbls[i] != null) {
				_resourcesNamesLbls[i].text = string.Format("{0}:", _resources[i].DisplayName);
			}
			// Goes through the string overload, so each entry is looked up again by its ID.
			SetResourceQuantity(_resources[i].ID, _resources[i].Quantity);
		}

	}
	/////////////////////
	//  Resource Management
	public void AddToResourceQuantity(string id, int offset) {
		int index = Array.FindIndex(_resources, delegate(DataResource res) {
			return res.ID == id;
		});
		
		// Spending pops floating text here, before the ID check; gains get their floating text
		// from Minion instead.
		if(offset < 0) {
			GameObject floatingtxt = NGUITools.AddChild(Logic.Get().HudPanelGo, Logic.Get()._floatingTxt); 
			floatingtxt.GetComponent<FloatingTxtManager>().show(offset, transform);

		}

		if(index == -1) {
			TPDebug.LogError("AddToResourceQuantity() => Resource " + id + " not found! Aborting...", this);
			return;
		}
		// Not clamped, so a quantity can go below zero through this method.
		SetResourceQuantity(index, _resources[index].Quantity + offset);
	}

	public bool RemoveToResourceQuantityIfPossible(string id, int offset) {
		// Example: with a balance of 5, a cost of 6 returns false and a cost of 5 leaves 0. An
		// unknown ID reads -1, so it returns false for any offset of zero or more, while a
		// negative offset passes the check and adds.
		if(GetResourceQuantity(id) < offset) {
			return false;
		}
		AddToResourceQuantity(id, -offset);
		return true;
	}

	public void SetResourceQuantity(string id, int quantity) {
		int index = Array.FindIndex(_resources, delegate(DataResource res) {
			return res.ID == id;
		});
		
		if(index == -1) {
			TPDebug.LogError("SetResourceQuantity() => Resource " + id + " not found! Aborting...", this);
			return;
		}
		SetResourceQuantity(index, quantity);
	}

	private void SetResourceQuantity(int index, int quantity) {
		// Only matters for the private overload, since the public overloads return before ever
		// passing -1.
		if(index == -1) {
			return;
		}

		_resources[index].Quantity = quantity;

		_resourcesValuesLbls[index].text = _resources[index].Quantity.ToString();
	}

	public int GetResourceQuantity(string id) {
		int index = Array.FindIndex(_resources, delegate(DataResource res) {
			return res.ID == id;
		});
		
		if(index == -1) {
			TPDebug.LogError("GetResourceQuantity() => Resource " + id + " not found! Aborting...", this);
			// -1 also makes RemoveToResourceQuantityIfPossible refuse any offset of zero or more.
			return -1;
		}
		return _resources[index].Quantity;
	}

	public void SubscribeToResourceQuantityChanges(string id, Constants.IntDelegate del, bool subscribe = true) {
		
		if(del == null) {
			TPDebug.LogError("SubscribeToResourceQuantityChanges() => GIven Delegate is null! Aborting...", this);
			return;
		}
		
		int index = Array.FindIndex(_resources, delegate(DataResource res) {
			return res.ID == id;
		});
		
		if(index == -1) {
			TPDebug.LogError("SubscribeToResourceQuantityChanges() => Resource " + id + " not found! Aborting...", this);
			return;
		}
		
		if(subscribe) {
			_resources[index].OnQuantityChanged += del;
		} else {
			// Unsubscribes only if the same delegate was added earlier.
			_resources[index].OnQuantityChanged -= del;
		}
	}
	/////////////
	//  Debug  //
	/////////////
	
	[System.Serializable] public class ResourcesManagerDebug {
	};
	public ResourcesManagerDebug CustomDebug;
	
	protected override void DebugInputs () {
		base.DebugInputs();
	}
	
}
