/*
 * Mirrors the broken flag of a RepairObjectController on a parent object. Update compares that
 * flag with a local copy and acts only when it changes: breaking fires a UnityEvent whose listener
 * disables the collider and makes the body dynamic so it falls, then plays the break timeline;
 * repairing restores the collider, the static body and the start position, then plays the fix
 * timeline.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Events;
using UnityEngine.UI;

public class Bridge : MonoBehaviour
{
    /// <summary>
    /// Local copy of the parent's state, so each transition runs once rather than every frame.
    /// </summary>
    private bool broken = false;
    private PlayableDirector director;
    public PlayableAsset breakBridgeAni;
    public PlayableAsset fixBridgeAni;

    private Vector3 startPostion;

    private Rigidbody2D rigidbody2D;
    private BoxCollider2D boxCollider2D;

    RepairObjectController repairObjectController;

    UnityEvent brigdeBroken;

    void Start()
    {
        if (brigdeBroken == null)
        {
            brigdeBroken = new UnityEvent();
        }

        repairObjectController = gameObject.GetComponentInParent<RepairObjectController>();
        rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        director = gameObject.GetComponentInParent<PlayableDirector>();
        startPostion = gameObject.transform.position;

        broken = false;

        brigdeBroken.AddListener(() => { breakBridge();});
    }

    void Update()
    {

        if (repairObjectController.broken)
        {
            if (broken == false)
            {
                broken = true;
                brigdeBroken.Invoke();
                director.Play(breakBridgeAni);
            }
        }
        else
        {
            if (broken)
            {
                fixBridge();
                broken = false;
                director.Play(fixBridgeAni);
            }
        }
    }


	public void breakBridge()
	{
		boxCollider2D.enabled = false; 
		rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
	}
    public void fixBridge()
    {
        boxCollider2D.enabled = true;
        rigidbody2D.bodyType = RigidbodyType2D.Static;
        // Needed because the dynamic body may have fallen away while broken.
        this.gameObject.transform.position = startPostion;
    }
}
