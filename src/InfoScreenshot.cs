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

	public void show()
	{
		gameObject.SetActive(true);
		// Each call schedules its own hide; earlier timers are never cancelled.
		DOVirtual.DelayedCall(2, hide);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
