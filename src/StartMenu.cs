using UnityEngine;

public class StartMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Any left click starts the game scene.
		if (Input.GetMouseButtonDown(0))
			Application.LoadLevel("LorvoliaTest");
        if (Input.GetKey("escape"))
            Application.Quit();
	}
}
