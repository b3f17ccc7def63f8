using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers for the scene's objects: parents, popups on the top canvas, delayed calls for
/// StartCoroutine, component copies. Also holds the getAllChildren extension.
/// </summary>
public static class UniGOFunc
{
    /// <summary>
    /// The nearest ancestor (not the transform itself) holding a component of that type, or null.
    /// </summary>
    public static Transform getParent(Transform transform, Type componentType)
    {
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            if (parent.GetComponent(componentType) != null)
            {
                return parent;
            }
        }
        return null;
    }

    /// <summary>
    /// The transform itself, then each of its ancestors up to the root.
    /// </summary>
    public static Transform[] getParents(Transform transform)
    {
        var parents = new System.Collections.Generic.List<Transform>();
        for (Transform parent = transform; parent != null; parent = parent.parent)
        {
            parents.Add(parent);
        }
        return parents.ToArray();
    }

    /// <summary>
    /// The root canvas with the highest sortingOrder, which draws above the others.
    /// </summary>
    public static Canvas uppderCanvas()
    {
        return UnityEngine.Object.FindObjectsOfType<Canvas>().Where(x => x.transform.parent == null)
            .OrderBy(x => x.sortingOrder)
            .LastOrDefault();
    }

    /// <summary>
    /// Makes a copy of the Resources prefab under the top canvas.
    /// </summary>
    public static T InstantiatePopup<T>(string resourceName) where T : UnityEngine.Object
    {
        return UnityEngine.Object.Instantiate<T>(Resources.Load<T>(resourceName), uppderCanvas().transform, false);
    }

    public static IEnumerator delayCoroutine(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    /// <summary>
    /// Waits in real time, so it runs out while the game is paused (time scale 0).
    /// </summary>
    public static IEnumerator delayCoroutineRealtime(Action action, float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        action();
    }

    public static IEnumerator endFrameCoroutine(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }

    public static IEnumerator JumpFrame(Action action, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// Adds a component of the original's type to target and copies the original's public fields
    /// into it (shared references, such as its events, stay shared).
    /// </summary>
    public static T CopyComponent<T>(T original, GameObject target) where T : Component
    {
        Type type = original.GetType();
        Component copy = target.AddComponent(type);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return (T)copy;
    }

    public static Vector2 collisionVelocity(Collision2D collision)
    {
        return collision.relativeVelocity;
    }

    /// <summary>
    /// Every GameObject below this one, at any depth, active or not.
    /// </summary>
    public static GameObject[] getAllChildren(this GameObject gameObject)
    {
        return gameObject.GetComponentsInChildren<Transform>(true)
            .Where(t => t != gameObject.transform)
            .Select(t => t.gameObject)
            .ToArray();
    }

    /// <summary>
    /// Like InstantiatePopup, and the popup keeps clear of the banner ad while one shows
    /// (RectTransformResizeByAds on its root).
    /// </summary>
    public static T InstantiatePopupAdsSize<T>(string resourceName) where T : Component
    {
        T popup = InstantiatePopup<T>(resourceName);
        if (popup.GetComponent<RectTransformResizeByAds>() == null)
        {
            popup.gameObject.AddComponent<RectTransformResizeByAds>();
        }
        return popup;
    }
}
