/*
 * An animator state behaviour with no overrides, so a state using it gets no extra behaviour.
 */
using UnityEngine;

public class ExitFromTakeDown : StateMachineBehaviour {
	 
}
