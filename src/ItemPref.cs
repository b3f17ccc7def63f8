/// <summary>
/// The player's stock of the four in-game items, kept by GamePref (never below 0).
/// </summary>
public static class ItemPref
{
    public static int getHealthItem()
    {
        return GamePref.getHealth();
    }

    /// <summary>
    /// number goes to GamePref unchanged, with no check here, so any limit, such as the floor of 0,
    /// is kept by GamePref.
    /// </summary>
    public static void addHealthItem(int number)
    {
        GamePref.addHealth(number);
    }

    /// <summary>
    /// The super damage stock is GamePref's SA counter.
    /// </summary>
    public static int getSuperDamageItem()
    {
        return GamePref.getSA();
    }

    public static void addSuperDamageItem(int number)
    {
        GamePref.addSA(number);
    }

    public static int getShieldItem()
    {
        return GamePref.getShield();
    }

    public static void addShieldItem(int number)
    {
        GamePref.addShield(number);
    }

    public static int getFreezeItem()
    {
        return GamePref.getFreeze();
    }

    public static void addFreezeItem(int number)
    {
        GamePref.addFreeze(number);
    }
}
