/*
 * Waits WaitTime seconds of scaled game time after Start, then loads the scene named by
 * ScenceName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScence : MonoBehaviour {
    [SerializeField]
    private float WaitTime;
    [SerializeField]
    private string ScenceName;
	// Use this for initialization
	void Start () {
        StartCoroutine(Load());
	}
	IEnumerator Load()
    {
        yield return new WaitForSeconds(WaitTime);
        SceneManager.LoadScene(ScenceName);
    }
	
}
