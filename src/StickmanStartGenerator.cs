using System;
using UnityEngine;

/// <summary>
/// Collects the archer body's parts when it is built and sets their hinge joints from the saved
/// settings, one JSON object per line as JointUtility writes them.
/// </summary>
public class StickmanStartGenerator : MonoBehaviour
{
	public string joints;
	[NonSerialized]
	public GameObject[] childs;

	void Awake()
	{
		childs = gameObject.getAllChildren();
		if (!string.IsNullOrEmpty(joints))
		{
			JointUtility.fromJson(gameObject, joints);
		}
	}
}
