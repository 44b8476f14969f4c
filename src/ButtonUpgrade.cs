using UnityEngine;

/// <summary>
/// Sits on an upgrade row's button: a click buys that row's upgrade.
/// </summary>
public class ButtonUpgrade : MonoBehaviour {

	public int idUpgrade;

	public MenuUpgrade menuUpgrade;

	public void OnClick () {
		menuUpgrade.buyUpgrade (idUpgrade);
	}
}
