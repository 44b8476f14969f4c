using UnityEngine;

/// <summary>
/// Carries the game's time from the game scene to the score screen.
/// </summary>
public class DataHolder : MonoBehaviour {

	public static DataHolder refe;

	public int minutes;

	public int seconds;

	void Awake () {
		// The first holder is kept across scene loads; one that a later scene brings is dropped.
		if (refe != null) {
			Destroy (this.gameObject);
			return;
		}
		refe = this;
		DontDestroyOnLoad (this.gameObject);
	}
}
