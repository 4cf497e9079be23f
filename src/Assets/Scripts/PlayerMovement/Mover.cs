using UnityEngine;

public class Mover : MonoBehaviour {

    Rigidbody2D rigidbody2D;

    //some fun changeable variables altering the speed of each action
    public float speed;

    void Awake()
    {
        //get the rigidbody2D of the gameobject it is assigned to
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start () {}

    // Update is called once per frame
    void Update () {}

    //set the movement of the rb2d
    public void SetMovement(float move)
    {
        //This sets the velocity of the rigidbody component based off of the setmovement variable and the default 
        rigidbody2D.velocity = new Vector2(move * speed, rigidbody2D.velocity.y);
    }

    //set the movement of the rb2d
    public void Climb(float move)
    {
        //This sets the velocity of the rigidbody component based off of the setmovement variable and the default 
        rigidbody2D.velocity = new Vector2( rigidbody2D.velocity.x, move * speed);
    }

    //process jumping based off of the component given
    public void Jump()
    {
        rigidbody2D.velocity += Vector2.up * (speed * 3 / 2);
    }

}
