////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////
public class Spawner : TPBehavior
{
    [SerializeField] protected Animator     _animator               = null;
    /// <summary>
    /// Base cost in resource "A". The cost actually charged and shown is _MinionCost, which is
    /// halved and rounded up once upgrade 11 is owned.
    /// </summary>
    [SerializeField] protected int          _minionCost             = 1;
    /// <summary>
    /// Growth factor applied to the base after each paid birth.
    /// </summary>
    [SerializeField] protected float        _minionCostMult         = 1.2f;
    [SerializeField] private UILabel        _minionCostValLbl       = null;
    [SerializeField] private UISprite       _minionCostBubble       = null;
    /// <summary>
    /// One prefab is picked at random per birth, so the array must not be empty.
    /// </summary>
    [SerializeField] private GameObject[]   _minionsPrefabs         = null;
    /// <summary>
    /// Its radius bounds _RandomPosIntoSpawnArea to a ring between half and full radius.
    /// </summary>
    [SerializeField] private CircleCollider2D _spawnArea            = null;
    [SerializeField] private Transform      _spawnPointTr           = null;
    [SerializeField] private AudioSource    sonEat                  = null;

    [SerializeField] private AudioSource         _birthSfx                 = null;
    [SerializeField] private SpriteRenderer _crownRenderer   = null;
    /// <summary>
    /// Indexed by the id passed to Upgrade, as is _crownUpgradesSize, so both need an entry at
    /// every such id.
    /// </summary>
    [SerializeField] private Sprite[] _crownUpgradesSprites = null;
    [SerializeField] private float[] _crownUpgradesSize     = null;

    /// <summary>
    /// The custom debug.
    /// </summary>
    public SpawnerDebug CustomDebug;

    // Private/protected:
    protected List<Minion> _idlingMinions = new List<Minion>();

    ////////////////////////////////////////////////////////////    
    // MESSAGES:        
       
    // Awake is called when the script instance is being loaded.
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    // Fixed frame rate time-step tick
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    // LateUpdate is called after all Update functions have been called.
    protected override void LateUpdate()
    {
        base.LateUpdate();
    }

    // Called when a Behaviour becomes enabled and active.
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    // Called when a Behaviour becomes disabled or inactive.
    protected override void OnDisable()
    {
        base.OnDisable();
    }

    ////////////////////////////////////////////////////////////
    // METHODS:

    public override void Init()
    {
        base.Init();
        // Goes through the setter so the cost label shows the starting cost.
        _MinionCost = _minionCost;
        ResourcesManager.Get(false).SubscribeToResourceQuantityChanges("A", OnResourceQuantityChanged, true);
        // Both subscriptions only refresh the cost bubble's opacity.
        Logic.Get(false).OnMinionQuantityChanged += OnNbTotalMinionsChanged;
    }

    /// <summary>
    /// Pays the current cost from resource "A" and spawns one minion. If the resource can't cover
    /// it, nothing changes.
    /// </summary>
    public void GiveBirthIfPossible()
    {
        if (!ResourcesManager.Get(false).RemoveToResourceQuantityIfPossible("A", _MinionCost))
        { return; }
        // The next cost grows from the raw field, not the halved displayed cost, and is floored
        // but at least one more: 10 becomes 12 and 1 becomes 2 at a 1.2 multiplier.
        _MinionCost = Mathf.Max(_minionCost + 1, Mathf.FloorToInt(_minionCost*_minionCostMult));
        GiveBirth();
    }

    /// <summary>
    /// Spawns without charging; the debug key also uses it. The new minion is moved under Logic's
    /// container before Init runs.
    /// </summary>
    public void GiveBirth()
    {
        _birthSfx.Play();
        _animator.SetTrigger("Pop");
        // Int Range excludes its upper bound, so each prefab index 0..Length-1 can be picked.
        Minion newMinion = (Instantiate(_minionsPrefabs[UnityEngine.Random.Range(0,_minionsPrefabs.Length)],_spawnPointTr.transform.position,Quaternion.identity) as GameObject).GetComponent<Minion>();
        newMinion.transform.parent = Logic.Get(false).MinionsContainerTR;
        newMinion.Init();
    }

    /// <summary>
    /// Adds the minion to the idle pool and notifies listeners. A minion returned twice is listed
    /// twice.
    /// </summary>
    public void ReturnMinion(Minion minion, bool playSound = true)
    {
        _idlingMinions.Add(minion);
        if (OnIdlingMinionQuantityChanged != null)
        {
            OnIdlingMinionQuantityChanged();
        }
    }

    /// <summary>
    /// List.Remove drops only the first match and does nothing if the minion is absent. Listeners
    /// are notified either way.
    /// </summary>
    public void RemoveMinion(Minion minion)
    {
        _idlingMinions.Remove(minion);
        if (OnIdlingMinionQuantityChanged != null)
        {
            OnIdlingMinionQuantityChanged();
        }
    }

    /// <summary>
    /// Each pick draws from the whole current pool. Nothing here removes the picked minion, so
    /// repeats are possible if GoMine leaves it in the pool.
    /// </summary>
    public void SendRandomMinionsToMine(Mine mine, int nbMinions)
    {
        // Sends nothing when the pool is too small; asking for 0 also sends nothing.
        if (nbMinions > _idlingMinions.Count)
        {
            TPDebug.LogError("Not enough minions! Aborting...", this);
            return;
        }
        for (int i = 0; i < nbMinions; ++i)
        {
            Minion minionToSend = _idlingMinions[UnityEngine.Random.Range(0,_idlingMinions.Count)];
            minionToSend.GoMine(mine);
        }
    }

    public void UpdateMinionCost()
    {
        if (_minionCostValLbl != null)
        {
            _minionCostValLbl.text = _MinionCost.ToString();
        }
    }

    /// <summary>
    /// Swaps the crown sprite and scales the crown uniformly by the size stored at the same id.
    /// </summary>
    public void Upgrade(int id)
    {
        _crownRenderer.sprite = _crownUpgradesSprites[id];
        _crownRenderer.transform.localScale = new Vector3(_crownUpgradesSize[id],_crownUpgradesSize[id],_crownUpgradesSize[id]);
    }

    public void PlayFoodSound ()
    {
        sonEat.Play();
        _animator.SetTrigger("Eat");
    }

    ////////////////////////////////////////////////////////////
    // EVENT RECEIVING METHODS:

    public void OnClick() 
    {
        // Births are ignored while the upgrade menu is open.
        if (!TestManager.refe.UpgradeMenuOpened)
        {
            GiveBirthIfPossible();
        }
    }

    public void OnNbTotalMinionsChanged(int nbMinions)
    {
        UpdateMinionCostBubble();
    }

    public void OnResourceQuantityChanged(int resourceVal)
    {
        UpdateMinionCostBubble();
    }

    /// <summary>
    /// Dims the bubble to half alpha when the current cost exceeds resource "A", and uses full
    /// alpha otherwise. For example, a cost of 12 with 10 A gives alpha 0.5.
    /// </summary>
    public void UpdateMinionCostBubble()
    {
        if (_minionCostBubble == null)
        {
            return;
        }
        _minionCostBubble.color = _MinionCost > ResourcesManager.Get(false).GetResourceQuantity("A") ? new Color(1f,1f,1f,0.5f) : new Color(1f,1f,1f,1f);
    }

    ////////////////////////////////////////////////////////////
    // EVENTS:
    public event Constants.BasicDelegate OnIdlingMinionQuantityChanged;

    ////////////////////////////////////////////////////////////
    // ACCESSORS:

    public int _MinionCost
    {
        // Halving rounds up: a base of 5 costs 3 with upgrade 11 and 5 without it.
        get { return Mathf.CeilToInt(_minionCost * (TestManager.refe.hasUpgrade(11) ? 0.5f : 1)); }
        // Setting stores the new base and refreshes the label. The bubble is refreshed only on
        // resource or minion-count events.
        set { _minionCost = value; UpdateMinionCost(); }
    }

    public Vector3 _RandomPosIntoSpawnArea
    {
        get
        {
            // Angle in radians over a full turn, with the distance uniform in [r/2, r]. Points
            // land in a ring around the collider's transform position, at z 0.
            float randomAngle = UnityEngine.Random.Range(0f,2*Mathf.PI);
            float randomDist = UnityEngine.Random.Range(_spawnArea.radius*0.5f,_spawnArea.radius);
            return new Vector3(_spawnArea.transform.position.x + Mathf.Cos(randomAngle)*randomDist,_spawnArea.transform.position.y + Mathf.Sin(randomAngle)*randomDist,0f);
        }
    }

    public int _NbIdlingMinions
    {
        get { return _idlingMinions.Count; }
    }

    ////////////////////////////////////////////////////////////    
    // EDITOR/DEBUG:

    /// <summary>
    /// Debugs all inputs.
    /// </summary>
    protected override void DebugInputs()
    {
        base.DebugInputs();
        // GetKey is true on every frame the key is held, so holding it spawns one free minion per
        // frame.
        if (Input.GetKey(KeyCode.KeypadPlus))
        {
            GiveBirth();
        }        
    }

    [Serializable]
    public class SpawnerDebug
    {

    }
}
