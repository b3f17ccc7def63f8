using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartMenuGuideController : MonoBehaviour
{
    public PlayButtonGuideController playButtonGuide;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(startGuide());
    }

    /// <summary>
    /// Waits one frame so layout settles, then shows the play button guide until it is done once.
    /// </summary>
    IEnumerator startGuide()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0f);
        if (GuidePref.isStartGuided.getValue() == false) startPlayButtonGuide(() => { });
    }

    void startPlayButtonGuide(System.Action onComplete)
    {
        playButtonGuide.onGuideCompleted.RemoveAllListeners();
        playButtonGuide.onGuideCompleted.AddListener(() =>
        {
            GuidePref.isStartGuided.setValue(true);
            onComplete();
            Debug.Log("Completed start guide");
        });

        SingleActive(playButtonGuide.transform);
    }

    /// <summary>
    /// Shows only the given child by hiding its siblings under the same parent.
    /// </summary>
    void SingleActive(Transform transform)
    {
        foreach (Transform tr in transform.parent)
        {
            if (tr != transform)
                tr.gameObject.SetActive(false);
        }
        transform.gameObject.SetActive(true);
    }
}
