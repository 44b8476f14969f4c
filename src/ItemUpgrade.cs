using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds the widgets one upgrade row fills in.
/// </summary>
public class ItemUpgrade : MonoBehaviour {

	public UILabel title;
	public UILabel desc;
	public UISprite icon;
	public UIButton button;
	public UILabel price;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
