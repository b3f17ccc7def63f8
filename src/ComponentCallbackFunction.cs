/*
 * Decides whether a collider passes a callback component's filters. It collects the collider's
 * transform, or the transforms UniGOFunc.getParents returns when affectToParent is set, along with
 * their tags. Any non-empty ignore list switches the check to ignore mode, where a match rejects
 * the collider. Otherwise a match on any filled accept list admits the collider, and with no lists
 * at all everything passes. The remaining helpers do the transform identity and tag comparisons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ComponentCallbackFunction {
    public static bool isInvokable(ColliderCallbackInterface callbackComponent, Collider2D coll) {
        Transform[] ignoreTransforms = callbackComponent.ignoreTransforms;
        Transform[] acceptTransforms = callbackComponent.acceptTransforms;

        String[] ignoreTags = callbackComponent.ignoreTags;
        String[] acceptTags = callbackComponent.acceptTags;

        Transform[] allTransforms = callbackComponent.affectToParent
            ? UniGOFunc.getParents(coll.transform)
            : new Transform[] { coll.transform };
        String[] allTags = getTags(allTransforms);

        // In ignore mode the accept lists are skipped entirely, even when they are filled.
        if (
            (ignoreTransforms != null && ignoreTransforms.Length > 0) ||
            (ignoreTags != null && ignoreTags.Length > 0)
        ) {
            // Every filled ignore list must have no match; for example, ignoreTags {"Wall"}
            // rejects a collider tagged Wall.
            return (
                (ignoreTransforms == null || ignoreTransforms.Length == 0 || !isCollide(ignoreTransforms, allTransforms)) &&
                (ignoreTags == null || ignoreTags.Length == 0 || !isExist(allTags, ignoreTags))
           );
        } else {
            bool acceptTransformsAvailable = acceptTransforms != null && acceptTransforms.Length > 0;
            bool acceptTagsAvailable = acceptTags != null && acceptTags.Length > 0;

            // For example, acceptTags {"Player"} with no acceptTransforms admits only colliders
            // whose collected tags include Player.
            return (
                (acceptTransformsAvailable && isCollide(acceptTransforms, allTransforms)) ||
                (acceptTagsAvailable && isExist(allTags, acceptTags)) ||
                (!acceptTransformsAvailable && !acceptTagsAvailable)
            );
        }
    }

    /// <summary>
    /// Compares references; a null array on either side gives false.
    /// </summary>
    public static bool isCollide(Transform[] list1, Transform[] list2) {
        if (list1 == null || list2 == null) {
            return false;
        }
        foreach (Transform t1 in list1) {
            foreach (Transform t2 in list2) {
                if (t1 == t2) {
                    return true;
                }
            }
        }
        return false;
    }

    public static String[] getTags(Transform[] transforms) {
        List<String> tags = new List<String>();
        foreach (Transform t in transforms) {
            // Transforms with an empty tag add nothing to the list.
            if (t.tag != null && t.tag.Length > 0) {
                tags.Add(t.tag);
            }
        }
        return tags.ToArray();
    }

    public static bool isExist(String tag, Transform[] list) {
        // A blank or whitespace-only tag never matches.
        if (list == null || tag == null || tag.Trim().Length == 0) {
            return false;
        }
        foreach (Transform t in list) {
            if (t.tag.Equals(tag)) {
                return true;
            }
        }
        return false;
    }

    public static bool isExist(String tag, String[] list) {
        if (list == null || tag == null || tag.Trim().Length == 0) {
            return false;
        }
        foreach (String t in list) {
            if (t.Equals(tag)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any tag in tags1 is found in list; tags1 must not be null.
    /// </summary>
    public static bool isExist(String[] tags1, String[] list) {
        foreach (String tag in tags1) {
            if (isExist(tag, list)) {
                return true;
            }
        }
        return false;
    }
}
