using UnityEngine;
using DG.Tweening;

public class InfoScreenshot : MonoBehaviour
{
	public UILabel labelPath;
	public UITexture preview;

	void Start()
    {
	
	}
	
	void Update()
    {
	
	}

	Tween hideCall;

	public void show()
	{
		gameObject.SetActive(true);
		// A new call cancels the earlier timer, so the panel stays 2 s after the last one.
		if (hideCall != null) {
			hideCall.Kill();
		}
		hideCall = DOVirtual.DelayedCall(2, hide);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
