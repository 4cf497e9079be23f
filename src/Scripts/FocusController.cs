/*
 * Keeps the main camera framing every added target: each frame it eases 30% of the way toward the
 * targets' mean position, two units lower on z, and toward an orthographic size set by the
 * farthest target. With no targets the camera is left alone; AddTarget skips duplicates and
 * RemoveTarget skips targets it does not hold.
 */
using System.Collections.Generic;
using UnityEngine;

public class FocusController : MonoBehaviour {

    List<Transform> targets = new List<Transform>();

    public float borderSize;

    public float scale;

    Camera mainCamera;

    // Use this for initialization
    void Start () {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update () {

        if(targets.Count < 1)
        {
            return;
        }

        // Take the average for the new center
        Vector3 center = Vector3.zero;

        for(int i = 0; i < targets.Count; i++)
        {
            center += targets[i].transform.position;
        }

        center /= Mathf.Max(targets.Count, 1);
       
        // Scale based on furthers away point
        float newScale = 0;

        for(int i = 0; i< targets.Count; i++)
        {
            newScale = Mathf.Max(newScale, Vector3.Distance(targets[i].transform.position, center));
        }

        // E.g. farthest target 4 units away, borderSize 2 and scale 1.5 give a size of 9.
        newScale = (newScale + borderSize) * scale;

        // Slowly shift
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, center - Vector3.forward * 2, 0.3f);
        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, newScale, 0.3f);
    }

    public void AddTarget(Transform target)
    {
        if(targets.Contains(target))
        {
            return;
        }

        targets.Add(target);
    }

    public void RemoveTarget(Transform target)
    {
        if(targets.Contains(target))
        {
            targets.Remove(target);
        }
    }
}
