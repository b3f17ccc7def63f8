/*
 * A MonoBehaviour with empty Start and Update; it adds no behavior.
 */
using UnityEngine;

public class WeaponInterface : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
