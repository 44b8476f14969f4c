using UnityEngine;
using DG.Tweening;

public class FloatingTxtManager : MonoBehaviour {

    /// <summary>
    /// The ui root.
    /// </summary>
    private UIRoot uiroot;

    // Use this for initialization
    void Awake () {
        this.uiroot = FindObjectOfType<UIRoot>();
    }
	
    // Update is called once per frame
    void Update () {
	
    }

	/// <summary>
	/// Shows a floating text.
	/// </summary>
	/// <param name="val"> Value to show in the floating text. </param>
	/// <param name="t"> Transform to use as a starting point to show the text. </param>
    public void show(int val, Transform t) {
    	// Viewport coordinates run from 0 to 1, so subtracting 0.5 centres them on the UI root.
    	Vector3 position = Camera.main.WorldToViewportPoint(t.position);
    	// With a manual width of 1920, viewport x 0.75 gives 480, plus up to 40 of random sideways
    	// jitter; y starts 40 higher.
    	position = new Vector3((position.x - 0.5f) * uiroot.manualWidth + UnityEngine.Random.Range(-40f, 40f), (position.y - 0.5f) * uiroot.manualHeight + 40f, 0.0f);
    	this.transform.localPosition = position;

    	// Only positive values get a "+", so zero shows as plain "0".
    	if (val > 0) {
    		GetComponentInChildren<UILabel>().text = "+"+val.ToString();
    	} else {
    		GetComponentInChildren<UILabel>().text = val.ToString();
    	}
		// Rises 140 units over 0.8 s, then destroys itself.
		this.transform.DOLocalMoveY(this.transform.localPosition.y+140 , 0.8f).SetEase(Ease.OutSine).OnComplete(killIt);
    }

	/// <summary>
	/// Kills this floating text.
	/// </summary>
    public void killIt () {
    	Destroy (this.gameObject);
    }
}
