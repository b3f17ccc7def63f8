/*
 * Tags a GameObject with a public integer identifier.
 */
using UnityEngine;

public class WeaponIdentifier : MonoBehaviour
{

	public int identifier;

}
