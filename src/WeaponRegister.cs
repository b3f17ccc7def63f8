/*
 * MonoBehaviour holding an integer Identity set in the Inspector; Start is empty.
 */
using UnityEngine;

public class WeaponRegister : MonoBehaviour
{
    #region stickman archer

    public int Identity;

    #endregion
    void Start()
    {
    }
}
