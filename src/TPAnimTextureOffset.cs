////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;


////////////////////////////////////////////////////////////////////////
public class TPAnimTextureOffset : TPBehavior
{
    /// <summary>
    /// The custom debug.
    /// </summary>
    public TPAnimTextureOffsetDebug CustomDebug;

    public Vector2 DeltaOffset = new Vector2(0.1f,0.1f);

    public float SpeedMultiplier = 1f;

    private Material _mat = null;

    ////////////////////////////////////////////////////////////    
    // MESSAGES:        
       
    // Awake is called when the script instance is being loaded.
    protected override void Awake()
    {
        base.Awake();

        // Renderer.material hands back this object's own material instance, so other users of the
        // shared material are left untouched.
        _mat = GetComponent<Renderer>().material;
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

        // With no material the component disables itself.
        if (_mat == null)
        { enabled = false; return; }
        // Moves by a fixed step each frame, so the scroll speed follows the frame rate.
        _mat.mainTextureOffset += DeltaOffset * SpeedMultiplier;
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
    // EDITOR/DEBUG:

    /// <summary>
    /// Debugs all inputs.
    /// </summary>
    protected override void DebugInputs()
    {
        base.DebugInputs();
    }

    [Serializable]
    public class TPAnimTextureOffsetDebug
    {

    }
}
