/*
 * Declares shared enums: a data category, stages named after Unity's MonoBehaviour messages, click
 * types for shop, reward and trial actions, ad formats, and SDK kinds.
 */
using UnityEngine;

public enum DataType
{
    COIN,//用于统计coin消耗相关的数据 
}
public enum LifeType
{
    AWAKE,
    ONENABLE,
    START,
    UPDATE,
    ONDISABLE,
    ONDESTROY
}
/// <summary>
/// Values are implicit and run in order from 0, so inserting a member renumbers every member after
/// it.
/// </summary>
public enum ClickType
{
    Item_1,
    Item_2,
    Item_3,
    Item_4,
    Coins_3500,
    Coins_11000,
    Coins_19000,
    Dio_200,
    Dio_500,
    Dio_1000,
    Trial_Archer_2,
    Trial_Archer_3,
    Trial_Archer_4,
    Trial_Archer_5,
    Trial_Archer_6,
    Trial_Archer_7,
    Trial_Archer_8,
    Trial_Archer_9,
    Trial_Archer_10,
    Spin_withVedio,
    FreeAlive,
    DeathRewardMul,
    DailyRewardMul,

    ArchivementFree,

    CharacterTrilTry,
    CharacterBuy,
    CharacterBuyItem,
    NotificationBuyItem_1,
    NotificationBuyItem_2,
    NotificationBuyItem_3,
    CharacterTrilItem
}
[HideInInspector]
public enum ADType
{
    NORMAL_1,
    NORMAL_2,
    NATIVE_1,
    NATIVE_2,
    NATIVE_MUL,
    BANNER,
    BANNER_NATIVE,
    BANNER_TEMPLET,
}
public enum SDKType
{
    NORMAL,
    DEMO,
    AD,
    CHANNEL
}
