/*
 * Runs the panel for one Mine. Init binds three buttons to the Mine's actions, starts in the
 * locked layout and subscribes to the Mine's unlock event, to changes of resource "A" and to
 * Logic's total and idling minion counts. Each handler then calls only the Update methods for the
 * widgets that event can change. Those methods set button visibility and enabled state from the
 * Mine's current values. The Mine property must be set before Init, since the wiring reads it at
 * once.
 */
using MarchingBytes;
using DG.Tweening;
using System;
using Constants;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AnimationOrTween;

public class MineHUD : TPBehavior
{
    [SerializeField]
    private UILabel
        _nbMinionsValLbl;

    [SerializeField]
    private UILabel
        _nbMinionsUpgCostValLbl;

    [SerializeField]
    private UIButton
        _nbMinionsUpgBtn;

    [SerializeField]
    private UIButton
        _sendMinionsBtn;

    [SerializeField]
    private UILabel
        _unlockCostValLbl;

    [SerializeField]
    private UIButton
        _unlockBtn;

    [SerializeField]
    private GameObject _lockedUiContainer;

    [SerializeField]
    private GameObject _unlockedUiContainer;

    private bool _isInited;


    public MineHUD.MineHUDDebug CustomDebug;

    #region Properties

    /// <summary>
    /// The Mine whose values and actions this panel shows. It is assigned from outside and read
    /// with no null check by Init and the Update methods.
    /// </summary>
    public Mine Mine { get; set; }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Awake() method called after all objects are initialized.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for intialization.
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Update() method that is called on every frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// FixedUpdate() method called by Unity at a fixed time step, regardless of the frame rate.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// LateUpdate() method called after all Update() methods have been called.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// OnEnable() method called when the object becomes enabled and active.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if(!_isInited || Logic.Get(true) == null)
            return;
    }

    /// <summary>
    /// OnDisable() method called when the object becomes disabled and inactive.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        if(!_isInited || Logic.Get(true) == null)
            return;
    }

    #endregion


    public override void Init()
    {
        base.Init();

        // Clicks go straight to the Mine's own methods; this class only refreshes the display when
        // the resulting events fire.
        EventDelegate.Set(_sendMinionsBtn.onClick, Mine.OnClick);
        EventDelegate.Set(_nbMinionsUpgBtn.onClick, Mine.UpgradeIfPossible);
        EventDelegate.Set(_unlockBtn.onClick, Mine.UnlockIfPossible);

        // Always starts in the locked layout; OnMineUnlocked switches to the unlocked one.
        _lockedUiContainer.SetActive(true);
        _unlockedUiContainer.SetActive(false);

        UpdateUnlockBtn();
        UpdateUnlockCostDisplay();

        Mine.OnUnlocked += OnMineUnlocked;

        ResourcesManager.Get(false).SubscribeToResourceQuantityChanges("A", OnResourceQuantityChanged, true);
        Logic.Get(false).OnMinionQuantityChanged += OnNbTotalMinionsChanged;
        Logic.Get(false).Spawner.OnIdlingMinionQuantityChanged += OnNbIdlingMinionsChanged;

        // Set last, so the guards in OnEnable and OnDisable only pass once every subscription
        // above is in place.
        _isInited = true;
    }

    public void UpdateNbMinionsDisplay()
    {
        if(_nbMinionsValLbl == null)
            return;

        // A needed count of 4 shows as "x4".
        _nbMinionsValLbl.text = string.Format("x{0}", Mine._NbMinionsNeeded.ToString());
    }

    public void UpdateNbMinionsUpgCostDisplay()
    {
        if(_nbMinionsUpgCostValLbl == null)
            return;

        _nbMinionsUpgCostValLbl.text = Mine._NbMinionsNeededUpgradeCost.ToString();

        // Refreshes the button as well, since whether it can be clicked depends on the cost just
        // shown.
        UpdateNbMinionsUpgBtn();
    }


    public void UpdateNbMinionsUpgBtn()
    {
        if(_nbMinionsUpgBtn == null)
            return;


        // Shown only while upgrades remain and the Mine needs fewer minions than Logic holds. With
        // 3 needed and 5 owned it shows; with 5 needed and 5 owned it hides.
        _nbMinionsUpgBtn.gameObject.SetActive(!Mine._IsFullyUpgraded && Mine._NbMinionsNeeded < Logic.Get(false)._NbMinions);

        // Only a shown button is re-checked; a hidden one keeps its last enabled state. With a
        // cost of 10 and 8 of "A", it stays visible but disabled.
        if(_nbMinionsUpgBtn.gameObject.activeSelf)
            _nbMinionsUpgBtn.isEnabled = ResourcesManager.Get(false).GetResourceQuantity("A") >= Mine._NbMinionsNeededUpgradeCost;
    }

    public void UpdateUnlockCostDisplay()
    {
        if(_unlockCostValLbl == null)
            return;

        _unlockCostValLbl.text = Mine.UnlockCost.ToString();
    }

    public void UpdateSendMinionsBtn()
    {
        if(_sendMinionsBtn == null)
            return;

        // Needs at least as many idling minions as the Mine requires: 3 needed with 3 idling
        // enables it, with 2 idling disables it.
        _sendMinionsBtn.isEnabled = Mine._NbMinionsNeeded <= Logic.Get(false).Spawner._NbIdlingMinions;
    }

    public void UpdateUnlockBtn()
    {
        if(_unlockBtn == null)
            return;

        _unlockBtn.gameObject.SetActive(Mine._IsUnlockable);

        // Tested against the hierarchy, so while a parent is inactive neither the enabled state
        // nor the cost label is refreshed.
        if(_unlockBtn.gameObject.activeInHierarchy)
        {
            _unlockBtn.isEnabled = Mine.UnlockCost <= ResourcesManager.Get(false).GetResourceQuantity("A");
            UpdateUnlockCostDisplay();
        }
    }

    public void Show(bool show)
    {
        // Touches only the unlocked container; the locked one keeps its state.
        _unlockedUiContainer.gameObject.SetActive(show);
    }

    public void OnMineUnlocked()
    {
        _lockedUiContainer.SetActive(false);
        _unlockedUiContainer.SetActive(true);


        UpdateSendMinionsBtn();
    }

    public void OnNbIdlingMinionsChanged()
    {
        UpdateSendMinionsBtn();
    }

    public void OnNbTotalMinionsChanged(int nbMinions)
    {
        // A locked Mine skips this refresh; OnMineUnlocked updates the send button when the Mine
        // unlocks.
        if(Mine._IsUnlocked)
        {
            UpdateNbMinionsUpgBtn();
            UpdateSendMinionsBtn();
        }
    }

    public void OnResourceQuantityChanged(int resourceVal)
    {
        // Once unlocked, resource "A" only gates the upgrade button. Before that it gates the
        // unlock button: a cost of 50 with 49 held disables it.
        if(Mine._IsUnlocked)
        {
            UpdateNbMinionsUpgBtn();
            return;
        }

        UpdateUnlockBtn();
    }


    protected override void DebugInputs()
    {
        base.DebugInputs();
    }

    [System.Serializable]
    public class MineHUDDebug
    {
        
    }
}
