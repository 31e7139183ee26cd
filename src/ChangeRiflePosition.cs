/*
 * On leaving this animator state, calls EquipRifleEvent on the same object's Enemy_Behaviour.
 */
using UnityEngine;

public class ChangeRiflePosition : StateMachineBehaviour {


	 override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<Enemy_Behaviour>().EquipRifleEvent();
	}

}
