////////////////////////////////////////////////////////////////////////

using UnityEngine;

////////////////////////////////////////////////////////////////////////
public static class TPHelpers
{
    /// <summary>
    /// True when no axis differs by more than the tolerance.
    /// </summary>
    public static bool IsApproxEqualVect3(Vector3 a, Vector3 b, float tolerance)
    {
        return Mathf.Abs(a.x - b.x) <= tolerance && Mathf.Abs(a.y - b.y) <= tolerance && Mathf.Abs(a.z - b.z) <= tolerance;
    }
}
