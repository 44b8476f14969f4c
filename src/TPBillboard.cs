using UnityEngine;

public class TPBillboard : MonoBehaviour {
    // Must be set to the main camera in most cases.
    // If left null, Camera.main will be used when the script starts.
    public Camera CameraToLookAt;

    void Start()
    {
        if (CameraToLookAt == null)
        {
            CameraToLookAt = Camera.main;
        }
    }

    void Update()
    {
        // Assumes a camera was found at Start; otherwise this throws each frame.
        transform.LookAt(CameraToLookAt.transform);
    }

    /// <summary>
    /// Switches every billboard in the scene to a new camera, for example after a camera change.
    /// </summary>
    public static void SetCamForAllTPBillboards(Camera newCam)
    {
        TPBillboard[] allBillboards = (TPBillboard[])FindObjectsOfType(typeof(TPBillboard));
        for (int i = 0; i < allBillboards.Length; ++i)
        {
            allBillboards[i].CameraToLookAt = newCam;
        }
    }
}
