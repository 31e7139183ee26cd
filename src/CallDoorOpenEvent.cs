/*
 * When the animator leaves this state, it finishes a door opening: it opens the relevant locked
 * object, clears the player's door flag, re-enables the LockSituation button and hides the keys.
 */
using UnityEngine;

public class CallDoorOpenEvent : StateMachineBehaviour {
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(GameManager.Instance){
			GameManager.Instance.OpenRelevantLockedObject(false);
			GameManager.Instance.playerCharacter.IsPlayerOpeningDoor = false;
			GameManager.Instance.uiManager.ChangeBtnState("LockSituation", true);			
			GameManager.Instance.playerCharacter.prisonKeys.SetActive(false);
		}
	}
}
