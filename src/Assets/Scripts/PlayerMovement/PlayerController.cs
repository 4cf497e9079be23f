using UnityEngine;

public class PlayerController : MonoBehaviour {

    [HideInInspector]
    private Mover mover;
    public bool climb;

    // Player number {1,2,3,4}
    public int playerNum;

    private Activater machine;

    public GameObject ItemInHand;
    public GameObject itemTouching = null;

    bool pickUpItem = false;

    public RepairObjectController objectTouching = null;

    public HumanBodyController body_2d;

    void Awake()
    {
        mover = GetComponent<Mover>();
    }
 
    // Use this for initialization
    void Start () { }
	
    // Update is called once per frame
    void Update () {

        if (machine && Input.GetButtonDown("Use" + playerNum))
        {
            print("USe");
            machine.Enter(this);
        }

        //Pick up item
        if (itemTouching != null &&
            Input.GetButtonDown("Use" + playerNum) &&
            ItemInHand == null)
        {
            ItemInHand = Instantiate(itemTouching);
            itemTouching.GetComponent<ItemController>().pickUpItem.Invoke();
            itemTouching = null;
            ItemInHand.GetComponent<ItemController>().held = true;
            body_2d.animator.SetBool("CarryItem", true);
        }

        //Use item
        if(ItemInHand != null &&
            Input.GetButtonDown("Use" + playerNum) &&
            objectTouching != null &&
            ItemInHand != null &&
            objectTouching.RepairObject(ItemInHand.GetComponent<ItemController>().ItemId) == true
            )
        {
            Destroy(ItemInHand);
            ItemInHand = null;
            body_2d.animator.SetBool("CarryItem", false);
        }

        Movement();

        climb = false;

        if (ItemInHand != null)
        {
            ItemInHand.transform.position = body_2d.objectPosition.position;
        }

        if(transform.gameObject.transform.GetChild(1).GetComponent<TouchingFloor>().isTouching() == true)
        {
            body_2d.animator.SetBool("inAir", false);
        }

    }//end of Update

    //do the movement this player asks for
    private void Movement()
    {
        //Take in input 
        float moveX = Input.GetAxisRaw("Horizontal" + playerNum);
        float moveY = Input.GetAxisRaw("Vertical" + playerNum);

        if(moveX > 0)
        {
            transform.gameObject.transform.localScale = new Vector3(-1, 1);
        }
        else if (moveX < 0)
        {
            transform.gameObject.transform.localScale = new Vector3(1, 1);
        }

        //moving animations
        if (moveX != 0){
            body_2d.animator.SetBool("isMoving", true);
        }
        else
        {
            body_2d.animator.SetBool("isMoving", false);
        }

        //set the movement of the mover we assigned to this player
        mover.SetMovement(moveX);

        //if we are suppost to be climbing
        if (climb == true)
        {
            mover.Climb(moveY);
        }
        else
        {
            CheckJump();
        }

    }//end of Movement

    //checks to see if we are trying to jump
    private void CheckJump()
    {
        if (Input.GetButtonDown("Jump" + playerNum) &&
            transform.gameObject.transform.GetChild(1).GetComponent<TouchingFloor>().isTouching() == true)
        {
            mover.Jump();

            body_2d.animator.SetBool("inAir", true);

        }//end of if
    }

    //determine if the player hass  a collider
    public void OnTriggerStay2D(Collider2D collision)
    {
        //determine if the player has collided with a ladder
        if (collision.CompareTag("Ladder"))
        {
            climb = true;
        }

    }//end of OnTriggerStay2D

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Machine"))
        {
            machine = collision.GetComponent<Activater>();
        }

        if (collision.CompareTag("RepairableObject"))
        {
            objectTouching = collision.GetComponent<RepairObjectController>();
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Machine"))
        {
            machine = null;
        }

        if (collision.CompareTag("RepairableObject") && objectTouching != null)
        {
            if(objectTouching == collision.GetComponent<RepairObjectController>())
            {
                objectTouching = null;
            }
        }

    }//end of OnTriggerExit2D
}//end of script
