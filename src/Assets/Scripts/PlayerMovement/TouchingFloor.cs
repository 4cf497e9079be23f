using UnityEngine;

public class TouchingFloor : MonoBehaviour
{
    // count the collisions starting at -1 to get around class be initialized after the fact
    private int collisionCount = -1;

    // when entering a collider
    private void OnTriggerEnter2D(Collider2D col)
    {
        collisionCount++;
    }

    // when leaving a collider
    private void OnTriggerExit2D(Collider2D col)
    {
        collisionCount--;
    }

    // take into account move while colliding
    public bool isTouching()
    {
        return collisionCount != 0;
    }
}
