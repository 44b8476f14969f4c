////////////////////////////////////////////////////////////////////////

using UnityEngine;

using System;

////////////////////////////////////////////////////////////////////////
public class TPFollowTarget : TPBehavior
{
    /// <summary>
    /// When null at Start, the component disables itself.
    /// </summary>
    public Transform Target;

    /// <summary>
    /// Each flag chooses whether that world axis copies the target or keeps this object's own
    /// value.
    /// </summary>
    public AllowedAxes FollowOnAxes;

    [Serializable]
    public class AllowedAxes
    {
        public bool X;
        public bool Y;
        public bool Z;
    }

    ////////////////////////////////////////////////////////////    
    // MESSAGES:        
    protected override void Awake()
    {
        // The mask is set before base.Awake runs; only the transform flag is requested.
        TPFlagsHelper.SetToZero(ref _cacheMask);
        TPFlagsHelper.Set(ref _cacheMask,TPBehavior.CachedComponents.CTransform);
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Without a target the component disables itself. The error is logged only if extended
        // debug logs are on.
        if (Target == null)
        {
            if (_extendedDebug.Logs)
            { TPDebug.LogError("No target to follow => disabling self.", null); }
            enabled = false;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (Target != null)
        {
            // Copies the target's coordinate on each flagged axis and keeps its own on the rest.
            // With only X set, it tracks the target sideways at its own height and depth.
            _transform.position = new Vector3(FollowOnAxes.X ? Target.position.x : _transform.position.x,FollowOnAxes.Y ? Target.position.y : _transform.position.y,FollowOnAxes.Z ? Target.position.z : _transform.position.z  );
        }
    }
}
