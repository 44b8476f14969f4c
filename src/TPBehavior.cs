////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
public class TPBehavior : MonoBehaviour
{
    [Flags]
    public enum CachedComponents
    {
        CTransform = 1 << 0,
    }

    [Serializable]
    public class TPExtendedDebug
    {
        public bool Logs;
    }

    /// <summary>
    /// The components cached in Awake: the Transform unless a subclass clears the mask first.
    /// </summary>
    [SerializeField] protected CachedComponents _cacheMask = CachedComponents.CTransform;

    [SerializeField] protected TPExtendedDebug _extendedDebug = new TPExtendedDebug();

    /// <summary>
    /// Public, as other components read a behaviour's cached Transform.
    /// </summary>
    public Transform _transform;

    ////////////////////////////////////////////////////////////    
    // MESSAGES:

    protected virtual void Awake()
    {
        if ((_cacheMask & CachedComponents.CTransform) != 0)
        { _transform = transform; }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        DebugInputs();
    }

    protected virtual void FixedUpdate()
    {
    }

    protected virtual void LateUpdate()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    ////////////////////////////////////////////////////////////
    // METHODS:

    public virtual void Init()
    {
    }

    ////////////////////////////////////////////////////////////    
    // EDITOR/DEBUG:

    /// <summary>
    /// Called from Update every frame.
    /// </summary>
    protected virtual void DebugInputs()
    {
    }
}
