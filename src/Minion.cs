/*
 * Drives one minion as a state machine: Birthing during its pop animation, then Idle, Travelling
 * and Mining. OnPopFinished switches it to Idle and hands it to the Spawner. While idle it
 * alternates between standing for a random time and walking to a random point in the spawn area.
 * GoMine sends it toward a mine; entering the mine's trigger starts Mining, and when the mine's
 * duration has passed it takes a food sprite and travels back. Entering the spawner's trigger on
 * the way home credits resource "A" and returns it to Idle. LateUpdate derives z from y, so a
 * lower minion sits at a smaller z.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Minion : TPBehavior {

	public enum E_State { Birthing, Idle, Travelling, Mining }

	/////////////////////
	//  Public Fields & Accessors //
	/////////////////////

		// Classes
	public bool TransportingUpgradedFood {
		get; set;
	}

	// Components
	
	// Values


	////////////////////
	//  Serialize Fields  //
	/////////////////////

	// Visuals
	[SerializeField]
	protected Animator _animator;

	[SerializeField]
	protected GameObject _visualsGo;

	[SerializeField]
	protected GameObject[] _visualsToHideWhenGoingTop;

	[SerializeField]
	protected SpriteRenderer _foodRenderer;
	
	[SerializeField]
	protected GameObject[] _toEnableOnPop;

	[SerializeField]
	protected Animator _bounceAnimator;
	
	[SerializeField]
	protected AudioClip[] _awakeSounds;
	
	[SerializeField]
	protected AudioClip[] _goSounds;

	/// <summary>
	/// Replaced on each return with the food renderer's current parent, so resetFood can reattach
	/// it.
	/// </summary>
	[SerializeField]
	protected Transform _foodParent;

	// Move
	[SerializeField]
	protected float _travelSpeed = 5;

	/// <summary>
	/// x and y are the min and max passed to Random.Range; here a minion stands still for 3 to 7
	/// seconds.
	/// </summary>
	[SerializeField]
	protected Vector2 _idleRealDurationRange = new Vector2(3, 7);
	[SerializeField]
	protected Vector2 _idleMoveSpeedRange = new Vector2(0.5f, 3);
	[SerializeField]
	protected Vector2 _playLetsGoSfxOffsetRange = new Vector2(0, 1);
	[SerializeField]
	protected Vector2 _playLetsGoSfxPitchRange = new Vector2(0.5f, 1.5f);
	
	/////////////////////
	//  Protected Fields  //
	/////////////////////

	protected E_State _state;
	
	/// <summary>
	/// Lets OnTriggerEnter2D tell which collider ends the trip, so passing a mine on the way home
	/// does not count as arriving.
	/// </summary>
	protected Transform _travelDestinationTR;
	public Transform _TravelDestinationTR { get { return _travelDestinationTR; } }

	protected Vector3 _travelDestination;
	public Vector3 _TravelDestination { get { return _travelDestination; } }
	/// <summary>
	/// A value of -1 means the minion is not walking while Idle.
	/// </summary>
	protected float _currentTravelSpeed = -1;

	protected Mine _currentMine;

	protected float _miningStartTime = -1;

	protected float _idleRealDuration = -1;
	protected float _idleRealStartTime = -1;

	protected AudioSource _audioSource;

	public SpriteRenderer _FoodRenderer {
		get {
			return _foodRenderer;
		}
	}

	/////////////////////////
	//  Regular Behaviours //
	/////////////////////////



	protected override void Awake() {
		base.Awake();

		// Disabled here so the birth animation starts only when Init enables the animator.
		_animator.enabled = false;
	}

	/////////////////////
	//  Start & Update //
	/////////////////////

	protected override void Start() {
		base.Start();
	}

	protected override void Update () {
		base.Update();

		// Travel has no arrival check by distance; it ends only through OnTriggerEnter2D.
		if(_state == E_State.Travelling) {
			_transform.position = Vector3.MoveTowards(_transform.position, _travelDestination, _currentTravelSpeed * Time.deltaTime);
		} else if(_state == E_State.Mining) {
			// The mine's duration is read every frame, so changing it shortens or lengthens mining
			// that is already under way.
			if(Time.time >=_miningStartTime + _currentMine._MiningDuration) {
				OnMiningFinished();
			}

		} else if(_state == E_State.Idle) {
			// Idle has two phases: a standing phase with a duration set, which starts walking once
			// the time is up (for example 4 seconds started at 10 moves at 14), and a walking
			// phase with a speed set, which starts standing within 0.00005 of the target. Each
			// Start method clears the other phase's field.
			if(_idleRealDuration != -1 && Time.time >= _idleRealStartTime + _idleRealDuration) {
				StartIdleMove();    
			} else if(_currentTravelSpeed != -1) {
				_transform.position = Vector3.MoveTowards(_transform.position, _travelDestination, _currentTravelSpeed * Time.deltaTime);
				if(TPHelpers.IsApproxEqualVect3(_transform.position, _travelDestination, 0.00005f)) {
					StartIdleReal();
				}
			}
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
		// Skipped while Birthing so the fixed z of -8 set in Init holds. Otherwise y 2 gives z
		// -5.2, and the destination's z is matched so MoveTowards moves only in x and y.
		if(_state != E_State.Birthing) {
			_transform.position = new Vector3(_transform.position.x, _transform.position.y, GetDepthFromHeight(_transform.position.y));
			_travelDestination = new Vector3(_travelDestination.x, _travelDestination.y, _transform.position.z);
		}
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
		
		// Gives the animator's behaviours this minion as their Owner.
		_animator.GetBehaviour<MinionTravelBehaviour>().Owner = this;
		_animator.GetBehaviour<MinionPopBehaviour>().Owner = this;
		_audioSource = GetComponent<AudioSource>();

		// Registers with Logic first, which updates the minion count.
		Logic.Get().AddMinion(this);

		// These objects stay hidden until OnPopFinished turns them on.
		for(int i = 0 ; i < _toEnableOnPop.Length ; ++i) {
			_toEnableOnPop[i].SetActive(false);
		}
		_bounceAnimator.enabled = false;
		_foodRenderer.enabled = false;

		_state = Minion.E_State.Birthing;

		_transform.position = new Vector3(_transform.position.x, _transform.position.y, -8);

		_animator.enabled = true;

		// The int Random.Range excludes its upper bound, so any clip can be chosen; an empty array
		// puts the index out of range.
		int rand = UnityEngine.Random.Range(0, _awakeSounds.Length);
		_audioSource.clip = _awakeSounds[rand];
		_audioSource.PlayDelayed(0.2f);
	}

	public void GoMine(Mine mine) {
		// Only an Idle minion accepts, so a minion that is being born, travelling or mining cannot
		// be sent elsewhere.
		if(_state != E_State.Idle) {
			return;
		}

		int rand = UnityEngine.Random.Range(0, _goSounds.Length);
		_audioSource.clip = _goSounds[rand];
		_audioSource.pitch = UnityEngine.Random.Range(this._playLetsGoSfxPitchRange.x, this._playLetsGoSfxPitchRange.y);
		_audioSource.PlayDelayed(UnityEngine.Random.Range(this._playLetsGoSfxOffsetRange.x, this._playLetsGoSfxOffsetRange.y));

		// Resets the idle timing, facing and animator trigger; the travel values below then
		// overwrite the speed and the state.
		StartIdleReal();

		// Taken out of the Spawner's pool here and put back through ReturnMinion when it gets
		// home.
		Logic.Get().Spawner.RemoveMinion(this);
		_currentMine = mine;
		_currentMine.AddMinionToExpedition(this);
		_travelDestinationTR = _currentMine.MinionsTravelTarget;
		_travelDestination = new Vector3(_currentMine.MinionsTravelTarget.position.x, _currentMine.MinionsTravelTarget.position.y, _transform.position.z);
		// Upgrade 15 multiplies speed by 1.5, so 5 becomes 7.5; ReturnToSpawner applies the same
		// factor to the mine's return speed.
		_currentTravelSpeed = _travelSpeed * (TestManager.refe.hasUpgrade(15) ? 1.5f : 1f);
		_state = Minion.E_State.Travelling;

		_animator.SetTrigger("Travel");
	}

	public void ReturnToSpawner() {
		// Only leaves from Mining; OnMiningFinished is the caller shown.
		if(_state != E_State.Mining) {
			return;
		}
		_travelDestinationTR = Logic.Get().Spawner.transform;
		_travelDestination = new Vector3(Logic.Get().Spawner.transform.position.x, Logic.Get().Spawner.transform.position.y, _transform.position.z);
		_currentTravelSpeed = _currentMine._ReturnSpeed * (TestManager.refe.hasUpgrade(15) ? 1.5f : 1f);
		_state = Minion.E_State.Travelling;

		_animator.SetTrigger("Travel");
	}

	public void SetDirection(bool goingRight, bool goingBot) {
		// goingRight gives a negative x scale and false a positive one; taking Abs first stops
		// repeated calls from flipping the sprite back.
		_transform.localScale = new Vector3(Mathf.Abs(_transform.localScale.x) * (goingRight ? -1 : 1), _transform.localScale.y, _transform.localScale.z);

		for(int i = 0 ; i < _visualsToHideWhenGoingTop.Length ; ++i) {
			if(_visualsToHideWhenGoingTop[i] == null) {
				continue;
			}

				// The listed visuals are shown when goingBot is true and hidden when it is false;
				// null entries are skipped.
				_visualsToHideWhenGoingTop[i].SetActive(goingBot);

		}
	}

	public static float GetDepthFromHeight(float height) {
		float worldHeight = 7.2f;
		// Example: height 7.2 gives depth 0 and height 0 gives -7.2.
		return -(worldHeight - height);
	}
	
	///////////////
	//  Idling  /
	/////////////
	private void StartIdleReal() {
		// -1 stops the walking branch in Update, leaving only the standing timer.
		_currentTravelSpeed = -1;

		_idleRealDuration = UnityEngine.Random.Range(_idleRealDurationRange.x, _idleRealDurationRange.y);
		_idleRealStartTime = Time.time;

		_animator.SetTrigger("Idle");

		SetDirection(true, true);
	}

	private void StartIdleMove() {
		_idleRealDuration = -1;

		_currentTravelSpeed = UnityEngine.Random.Range(_idleMoveSpeedRange.x, _idleMoveSpeedRange.y);
		// z is swapped for the minion's own, so the walk stays in x and y.
		_travelDestination = Logic.Get().Spawner._RandomPosIntoSpawnArea;
		_travelDestination = new Vector3(_travelDestination.x, _travelDestination.y, _transform.position.z);

		_animator.SetTrigger("Travel");
	}
	///////////////
	//  Actions  /
	/////////////
	
	private void OnTriggerEnter2D(Collider2D other) {
		// The tag must match and the travel target must be that object, so a minion crossing the
		// other trigger along the way is ignored.
		if(other.tag == "Spawner") {
			if(_state == E_State.Travelling && _travelDestinationTR == Logic.Get().Spawner._transform) {
				OnReturnedToSpawner();
			}
		} else if(other.tag == "Mine") {
			if(_state == E_State.Travelling && _travelDestinationTR == _currentMine.MinionsTravelTarget) {
				OnEnterMine();
			}
		}
	}
	
	///////////////
	//  Events  //
	//////////////

	public void OnPopFinished() {
		_state = Minion.E_State.Idle;
		// OnPopFinished passes false to ReturnMinion, while OnReturnedToSpawner passes true.
		StartIdleMove();

		for(int i = 0 ; i < _toEnableOnPop.Length ; ++i) {
			_toEnableOnPop[i].SetActive(true);
		}

		_bounceAnimator.enabled = true;

		Logic.Get().Spawner.ReturnMinion(this, false);
	}

	public void OnEnterMine() {
		_state = Minion.E_State.Mining;
		// Update compares Time.time against this start time plus the mine's duration.
		_miningStartTime = Time.time;

		_animator.SetTrigger("Idle");
	}

	public void OnMiningFinished() {
		TransportingUpgradedFood = _currentMine._UpgradedFood;

		_foodRenderer.sprite = _currentMine.GetFoodSprite(TransportingUpgradedFood);
		_foodRenderer.enabled = true;
		_miningStartTime = -1;
		
		ReturnToSpawner();
	}
	
	public void OnReturnedToSpawner() {
		_foodParent = _foodRenderer.transform.parent;
		// Detached so the jump tween moves the food in world space without being carried along by
		// the walking minion; resetFood reattaches it when the tween completes.
		_foodRenderer.transform.parent = null;
		_foodRenderer.transform.position = new Vector3(_foodRenderer.transform.position.x, _foodRenderer.transform.position.y, -9);
		// DOTween's DOJump arcs the food to a fixed world point, with a jump height of 1 to 2, one
		// jump and a duration of 0.3 to 0.7 seconds.
		_foodRenderer.transform.DOJump(new Vector3(0.2f,1.65f,-9), UnityEngine.Random.Range(1f,2f), 1, UnityEngine.Random.Range(0.3f, 0.7f), false).OnComplete(resetFood);
		_state = Minion.E_State.Idle;
		StartIdleMove();

		// Upgrade 14 takes precedence over 13, and the product is rounded up once: a gain of 10
		// gives 15 with upgrade 14, ceil(12.5) = 13 with 13 alone, and 25 with 13 plus upgraded
		// food.
		int resourceGain = Mathf.CeilToInt(_currentMine._ResourceGain * (TestManager.refe.hasUpgrade(14) ? 1.5f : TestManager.refe.hasUpgrade(13) ? 1.25f : 1f) * (TransportingUpgradedFood ? 2f : 1f));
		ResourcesManager.Get().AddToResourceQuantity("A", resourceGain);
			
		GameObject floatingtxt = NGUITools.AddChild(Logic.Get().HudPanelGo, Logic.Get()._floatingTxt); 
		floatingtxt.GetComponent<FloatingTxtManager>().show(resourceGain, transform);

		// Must run before _currentMine is cleared; when the last minion leaves, the mine's HUD is
		// shown again.
		_currentMine.RemoveMinionFromExpedition(this);
		_currentMine = null;

		Logic.Get().Spawner.ReturnMinion(this, true);
		Logic.Get().Spawner.PlayFoodSound();
	}
	public void resetFood(){
		// Restores the food's local placement and scale under the minion, and hides it until the
		// next mining trip.
		_foodRenderer.transform.parent = _foodParent;
		_foodRenderer.transform.localPosition = new Vector3(0, 0.38f,-0.02f);
		_foodRenderer.transform.localScale = new Vector3(1, 1,1);
		_foodRenderer.transform.rotation = Quaternion.identity;
		_foodRenderer.enabled = false;
		
	}
	/////////////
	//  Debug  //
	/////////////
	
	[System.Serializable] public class MinionDebug {};

	public MinionDebug CustomDebug;

	protected override void DebugInputs ()
	{
		base.DebugInputs();
	}

}
