/*
 * Serves the game's display strings from one in-memory English table. A caller passes a key and
 * gets back the text; for some keys that text is a pattern that still has to be filled with
 * string.Format. A lookup never fails for an unknown key, because the key itself comes back, so a
 * missing entry appears on screen as its key instead of breaking the caller. The table is built
 * once and is never changed afterwards.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts, in English. Keys used with string.Format give format strings ({0}, {1}).
/// The table is a static field, so getText works from other classes' static initialisers too.
/// </summary>
public static class GameLanguage
{
    /// <summary>
    /// Keys use the default case-sensitive string comparison. A duplicate key in this initializer
    /// would throw while the class initializes, and every later getText call would then fail with
    /// TypeInitializationException. Placeholders follow string.Format numbering, not their order in
    /// the sentence: AchievementUseWeaponKillEnemy puts {1} first, so string.Format(text, "Axe",
    /// 10) gives "Kill 10 enemies with the Axe".
    /// </summary>
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>
    {
        { "SSBestScore", "Best score" },
        { "RateMeDescription", "Rate the game and get {0} coins" },
        { "VIPPopupButtonDescription", "Become VIP for {0}" },

        { "CharacterFreeTrialTitle", "Try {0} for free" },
        { "CharacterNotificationTitle", "Get {0}" },
        { "CharacterNotificationTitleEnough", "You can buy {0} now" },
        { "CharacterNormalName", "Normal" },
        { "CharacterNormalSkill", "No skill" },
        { "CharacterSantaName", "Santa" },
        { "CharacterSantaSkill", "Skill: the rival takes 50 damage and is knocked back" },
        { "CharacterXCapName", "X-Cap" },
        { "CharacterXCapSkill", "+12 health" },
        { "CharacterWitchName", "Witch" },
        { "CharacterWitchSkill", "+15 health" },
        { "CharacterChevalierName", "Chevalier" },
        { "CharacterChevalierSkill", "+20 health" },
        { "CharacterCowboyName", "Cowboy" },
        { "CharacterCowboySkill", "+30 health" },
        { "CharacterVikingName", "Viking" },
        { "CharacterVikingSkill", "+40 health" },
        { "CharacterZombieName", "Zombie" },
        { "CharacterZombieSkill", "+50 health" },
        { "CharacterSpidermanName", "Web Slinger" },
        { "CharacterSpidermanSkill", "Skill: a web freezes the rival for 3 seconds" },
        { "CharacterIronmanName", "Iron Suit" },
        { "CharacterIronmanSkill", "+70 health" },
        { "CharacterHulkName", "Green Giant" },
        { "CharacterHulkSkill", "+80 health" },

        { "ShopWeaponArcherName", "Bow" },
        { "ShopWeaponAxeName", "Axe" },
        { "ShopWeaponKnifeName", "Knife" },
        { "ShopWeaponTenisName", "Tennis ball" },
        { "ShopWeaponSpearName", "Spear" },
        { "ShopWeaponGrenadeName", "Grenade" },
        { "ShopWeaponMagicCardName", "Magic card" },
        { "ShopWeaponBrickName", "Brick" },
        { "ShopWeaponBottleName", "Bottle" },
        { "ShopWeaponShovelName", "Shovel" },
        { "ShopWeaponPropertyPowerTypeNumber", "shots" },
        { "ShopWeaponPropertyPowerTypeDamage", "damage" },

        { "PackageWeapon", "Weapon pack" },
        { "PackageItemAndCoin", "Items and coins pack" },
        { "ShopCoinItemName", "coins" },
        { "ShopChestRandomCharacter", "chance of a random character" },
        { "ShopDiamondItemName", "diamonds" },
        { "ShopDiamondFreeDiamond", "+{0} free" },

        { "OnlinePeopleCount", "Players online:" },
        { "OnlineNECDescription", "You need {0} coins to play" },
        { "OnlineSurvivalFinishNotificationWin", "You win" },
        { "OnlineSurvivalFinishNotificationDraw", "Draw" },
        { "OnlineSurvivalFinishNotificationLose", "You lose" },
        { "OnlineTopPlayerRewardText", "Top {0}:" },

        { "AchievementBuyCoins", "Buy coins in the shop" },
        { "AchievementKillEnemy", "Kill {0} enemies" },
        { "AchievementUseItem", "Use {0} items" },
        { "AchievementUseWeaponKillEnemy", "Kill {1} enemies with the {0}" },
        { "AchievementPlayTwoPlayerMode", "Play {0} two-player games" },
        { "AchievementOnlinePlayMultiplayer", "Play {0} online matches" },
        { "AchievementOnlineWinMultiplayer", "Win {0} online matches" },
        { "AchievementOnlineWinSurvival", "Win {0} online survival matches" },
        { "AchievementOnlineWinCountdown", "Win {0} online countdown matches" },
        { "AchievementOnlineTopRank", "Reach rank {0} in the online top list" },
    };

    /// <summary>
    /// An unknown key is shown as it is.
    /// </summary>
    public static string getText(string key)
    {
        // TryGetValue does the presence test and the fetch in one lookup; a null key makes it
        // throw ArgumentNullException instead of echoing the key back.
        string text;
        // For example, getText("Unknown") returns "Unknown", while getText("OnlineNECDescription")
        // returns "You need {0} coins to play", which still needs string.Format.
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
