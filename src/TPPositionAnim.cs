////////////////////////////////////////////////////////////////////////

using UnityEngine;

////////////////////////////////////////////////////////////////////////
public class TPPositionAnim : TPTimedRangedAnim
{
    /// <summary>
    /// Offset from the starting world position to the far end B.
    /// </summary>
    public Vector3 posBOffset;

    /// <summary>
    /// posA and posB are captured only at the first OnStart, so moving the object later does not
    /// shift the path.
    /// </summary>
    private Vector3 posA;
    private Vector3 posB;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Places the object between A and B by the base class's 0 to 1 progress, reversing direction
    /// on each loop. SmoothStep eases each axis in and out, while Lerp is linear. With A at
    /// (0,0,0), offset (10,0,0) and progress 0.5, both put x at 5.
    /// </summary>
    protected override void OnUpdate()
    {
        if (_isGoingToB)
        {
            if (IsSmooth)
            {
                float transX = Mathf.SmoothStep(posA.x, posB.x, _elapsedTime01);
                float transY = Mathf.SmoothStep(posA.y, posB.y, _elapsedTime01);
                float transZ = Mathf.SmoothStep(posA.z, posB.z, _elapsedTime01);
                _transform.position = new Vector3(transX, transY, transZ);
            }
            else
            {
                _transform.position = Vector3.Lerp(posA, posB, _elapsedTime01);
            }
        }
        else
        {
            if (IsSmooth)
            {
                float transX = Mathf.SmoothStep(posB.x, posA.x, _elapsedTime01);
                float transY = Mathf.SmoothStep(posB.y, posA.y, _elapsedTime01);
                float transZ = Mathf.SmoothStep(posB.z, posA.z, _elapsedTime01);
                _transform.position = new Vector3(transX, transY, transZ);
            }
            else
            {
                _transform.position = Vector3.Lerp(posB, posA, _elapsedTime01);
            }
        }
    }

    /// <summary>
    /// Only the first start records A and B. Later loop restarts keep them, so only the direction
    /// flag reverses the motion.
    /// </summary>
    protected override void OnStart(bool init)
    {
        if (init)
        {
            posA = _transform.position;
            posB = posA + posBOffset;
        }
    }
}
