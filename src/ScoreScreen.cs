/*
 * Plays the score screen: minion prefabs spawn at random spots, faster and faster, for about 3.3
 * seconds, then the elapsed time and a button fade and shrink into view. Awake tweens the spawn
 * interval from 0.5 s toward zero and schedules showScore at 3.8 s, after spawning has stopped.
 * Update spawns each time the time since the last spawn reaches that interval. Below 0.2 s and 0.1
 * s it adds extra copies to the panel. restartGame loads the MenuStart scene after half a second.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreScreen : MonoBehaviour {

	/// <summary>
	/// Seconds since the last spawn; Update resets it to 0 each time it spawns.
	/// </summary>
	float timespan;

    /// <summary>
    /// Current spawn interval, shrunk by the tween in Awake.
    /// </summary>
    float nextSpawn;

    /// <summary>
    /// Cleared by stopSpawn when the interval tween completes, which ends all spawning.
    /// </summary>
    bool onSpawn;

	/// <summary>
	/// The minion prefab that will be spawned.
	/// </summary>
	public GameObject minionPrefab;

	/// <summary>
	/// The main panel of the score screen.
	/// </summary>
	public GameObject panel;

	/// <summary>
	/// The UI in which to display the score.
	/// </summary>
	public UIPanel time;

    public UIWidget button;

    public UILabel label;

    /// <summary>
    /// Grows by one per spawn and is subtracted from each new minion's AudioSource priority. Later
    /// pops get ever lower numbers, which Unity treats as more important.
    /// </summary>
    int pop;

	// Use this for initialization
	void Awake () {
        this.nextSpawn = 0.5f;

        // OutQuint makes the interval fall quickly at first and then flatten near zero over the
        // 3.3 s.
        DOTween.To(()=> nextSpawn, x=> nextSpawn = x, 0.0001f, 3.3f).SetEase(Ease.OutQuint).OnComplete(stopSpawn);

        this.onSpawn = true;

		this.timespan = 0;
		// Both stay invisible until showScore. The button is also inactive, so it takes no clicks
		// before it appears.
		this.time.alpha = 0;
        this.button.alpha = 0;
        this.button.gameObject.SetActive(false);
        this.pop = 1;
		// Fires half a second after spawning stops at 3.3 s.
		DOVirtual.DelayedCall(3.8f, showScore);
	}
	
	// Update is called once per frame
	void Update () {
		if (this.onSpawn && this.timespan >= this.nextSpawn) {
			GameObject minion = NGUITools.AddChild(this.gameObject, this.minionPrefab);
			minion.transform.localPosition = new Vector3(Random.Range(-955,955),Random.Range(-530,530),0);
            minion.transform.Rotate(Vector3.forward * Random.Range(-30,30));
            this.timespan = 0;
            // At 0.2 s or less a second minion goes into the panel, and at 0.1 s or less a third.
            // Only the first minion's sound is played.
            if(this.nextSpawn <= 0.2)
            {
                GameObject minion2 = NGUITools.AddChild(this.panel, this.minionPrefab);
                minion2.transform.localPosition = new Vector3(Random.Range(-955, 955), Random.Range(-530, 530), 0);
                minion2.transform.Rotate(Vector3.forward * Random.Range(-30, 30));
            }
            if (this.nextSpawn <= 0.1)
            {
                GameObject minion2 = NGUITools.AddChild(this.panel, this.minionPrefab);
                minion2.transform.localPosition = new Vector3(Random.Range(-955, 955), Random.Range(-530, 530), 0);
                minion2.transform.Rotate(Vector3.forward * Random.Range(-30, 30));
            }
            minion.GetComponent<AudioSource>().priority -= this.pop;
            minion.GetComponent<AudioSource>().Play();
            this.pop++;
            
		}
		// Added after the spawn check, so after a spawn the count restarts from this frame's
		// delta.
		this.timespan += Time.deltaTime;
        if (Input.GetKey("escape"))
            Application.Quit();
	}

	/// <summary>
	/// Stops this instance for spawn.
	/// </summary>
    void stopSpawn()
    {
        this.onSpawn = false;
    }

    /// <summary>
    /// Shows the score.
    /// </summary>
	void showScore() {

		DOTween.To(()=> time.alpha, x=> time.alpha = x, 1.0f, 0.5f).SetEase(Ease.InQuint);
		this.time.transform.localScale = new Vector3(1.1f,1.1f,1);
		this.time.transform.DOScale(1,0.5f).SetEase(Ease.InQuint);
		this.time.gameObject.GetComponent<AudioSource>().Play();
        // Shows DataHolder's minutes and seconds on two lines.
        this.label.text = "" + DataHolder.refe.minutes + " min " + System.Environment.NewLine + DataHolder.refe.seconds + " s";

        this.button.gameObject.SetActive(true);
        // The fade starts 0.25 s in, after the scale tween's 0.19 s delay. OnStart plays the
        // button sound when the fade actually begins.
        DOTween.To(() => button.alpha, x => button.alpha = x, 1.0f, 0.5f).SetEase(Ease.InQuint).SetDelay(0.25f).OnStart(playSoundButton) ;
        this.button.transform.localScale = new Vector3(1.1f, 1.1f, 1);
        this.button.transform.DOScale(1, 0.5f).SetEase(Ease.InQuint).SetDelay(0.19f);
	}


    void playSoundButton()
    {
        this.button.gameObject.GetComponent<AudioSource>().Play();
    }

    public void restartGame()
    {
        // restartGame2 then loads MenuStart.
        DOVirtual.DelayedCall(0.5f, restartGame2);
    }

    void restartGame2()
    {
        Application.LoadLevel("MenuStart");
    }

}
