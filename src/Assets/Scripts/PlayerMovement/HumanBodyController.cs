using UnityEngine;

public class HumanBodyController : MonoBehaviour {

    //the animator of the body, the player sets its CarryItem, isMoving and inAir
    public Animator animator;

    //the hand point where a carried item rides
    public Transform objectPosition;
}
