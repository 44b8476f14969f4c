using UnityEngine;

/// <summary>
/// On the minion animator's pop state: leaving it ends the birth.
/// </summary>
public class MinionPopBehaviour : StateMachineBehaviour {

	public Minion Owner;

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Owner.OnPopFinished();
	}
}
