using UnityEngine;

/// <summary>
/// On the minion animator's travel state: keeps the minion facing where it walks.
/// </summary>
public class MinionTravelBehaviour : StateMachineBehaviour {

	public Minion Owner;

	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Owner.SetDirection(Owner._TravelDestination.x > Owner._transform.position.x, Owner._TravelDestination.y < Owner._transform.position.y);
	}
}
