/*
 * Holds scene references that AdsManager.CallBack indexes at fixed positions to grant rewards.
 */
using UnityEngine;

public class CallBackManager : MonoBehaviour
{
    public ShopItemPackageController[] shopItemPackageController;
    public Transform[] coinsTransform;
    public ShopDiamondItemController[] shopDiamondItemController;
    public WeaponItemController[] weaponItemControllers;
}
