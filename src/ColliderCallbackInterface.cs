/*
 * Holds the filter settings that ComponentCallbackFunction.isInvokable reads to decide which
 * colliders trigger callbacks; affectToParent makes the check also cover the collider's parents.
 */
using System;
using UnityEngine;

public class ColliderCallbackInterface : MonoBehaviour {
    public String[] ignoreTags;
    public String[] acceptTags;

    public Transform[] ignoreTransforms;
    public Transform[] acceptTransforms;

    public bool affectToParent;
}
