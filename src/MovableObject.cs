/*
 * Uses iTween to move the object at speed to the first child of points. When that move completes,
 * the "oncomplete" message calls move, which runs along the whole child path with loopType. points
 * needs at least one child.
 */
using UnityEngine;

public class MovableObject : MonoBehaviour {
    public float speed;
    public iTween.LoopType loopType = iTween.LoopType.loop;
    public Transform points;
    private Transform[] childs;

    void Start()
    {
        childs = new Transform[points.childCount];
        for (int i = 0; i < points.childCount; i++)
        {
            childs[i] = points.GetChild(i);
        }

        iTween.MoveTo(gameObject, iTween.Hash("position", childs[0].position, "movetopath", false,"speed", speed, "easeType", "linear", "oncomplete", "move"));
    }

    void move()
    {
        
        // The time is set to the path length divided by speed, so the speed stays the same along
        // the path. For example, children at (0,0), (3,0) and (3,4) give a length of 7, which
        // takes 3.5 s at speed 2.
        float time = distance(childs) / speed;
        iTween.MoveTo(gameObject, iTween.Hash("path", childs, "movetopath", false, "time", time,"looptype", loopType, "easeType", "linear", "onupdate", "itweenupdate"));
    }

    float distance (Transform[] paths)
    {
        float distance = 0;
        for (int i = 1; i < paths.Length; i++)
        {
            distance += (paths[i].position - paths[i-1].position).magnitude;
        }
        return distance;
    }

    /// <summary>
    /// Removes every iTween component and then this script, so the motion stops and move is not
    /// called again.
    /// </summary>
    public void stopMove()
    {
        foreach (iTween item in GetComponents<iTween>())
        {
            Destroy(item);
        }
        Destroy(this);
    }
}
