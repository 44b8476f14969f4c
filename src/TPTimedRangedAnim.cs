////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
public abstract class TPTimedRangedAnim : TPBehavior
{
    protected bool _isGoingToB { get; private set; }
    protected float _startTime { get; private set; }
    protected float _elapsedTime01 { get; private set; }
    protected bool _isPlaying { get; private set; }

    public bool IsInitiallyPlaying = true;
    public bool IsSmooth;

    public float TimeOffset;

    /// <summary>
    /// Length of one leg in seconds; it must not be zero, as it divides.
    /// </summary>
    public float Duration = 1f;

    protected override void Awake()
    {
        base.Awake();

        //This means the user wants a random time offset around the full cycle.
        if (TimeOffset == -1)
        { TimeOffset = UnityEngine.Random.value; }

        //this is a time offset ratio so better keep it clamped.
        TimeOffset = Mathf.Clamp01(TimeOffset);

        //We start immediately in A.
        if (IsInitiallyPlaying)
        { StartAnim(true); }

    }

    protected override void Update()
    {
        base.Update();

        if (!_isPlaying)
        { return; }

        //We set the elapsed time ratio from 0 to 1.
        _elapsedTime01 = Mathf.Clamp01((Time.time - _startTime)/Duration + TimeOffset);

        //We update the animation
        OnUpdate();

        //Loop condition.
        if (_elapsedTime01 == 1f)
        { StartAnim(false); }
    }

    public void StartAnim(bool init = false)
    {
        _startTime = Time.time;
        _isPlaying = true;

        if (init)
        { _isGoingToB = true; }
        else
        {
            _isGoingToB = !_isGoingToB;
            // The offset shifts only the first leg; later legs start at 0.
            if (TimeOffset != 0f)
            { TimeOffset = 0f; }
        }
        OnStart(init);

    }


    protected abstract void OnUpdate();

    /// <param name="init">True only if this is the initialization phase.</param>
    protected abstract void OnStart(bool init);
}
