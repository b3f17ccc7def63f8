/*
 * Persists a life count that refills over time, keeping a stored whole count and a timestamp in
 * seconds in PlayerPrefs. Reads add the lives regenerated since the timestamp. Writes store a new
 * count and shift the timestamp.
 */
using System;
using UnityEngine;

public static class PlayLifePref
{
    static string playLifeKey = "Life";
    static string playKeyKey = "zo";

    public static int maximumLife = 5;

    public static float lifeFillTime = 300;

    public static int GetFullKey()
    {
        // A missing count defaults to maximumLife, so a first run starts full.
        int playKey = PlayerPrefs.GetInt(playKeyKey, maximumLife);
        if (playKey >= maximumLife)
            return playKey;
        double lifeDouble = getLifeDouble();
        // Regenerated lives count only for this read and are saved only when they reach the cap.
        // For example, stored 2 plus 2.5 regenerated returns 4.
        playKey += (int)lifeDouble;
        if (playKey >= maximumLife)
        {
            setLife(0);
            PlayerPrefs.SetInt(playKeyKey, maximumLife);
            PlayerPrefs.Save();
            return maximumLife;
        }
        return playKey;
    }

    public static void AddFullKey(int add)
    {
        int key = GetFullKey();
        int newKey = key + add;
        if (newKey < 0)
        {
            SetSingleKey(0);
            setLife(0);
        }
        else if (UniversalFunc.isBeetween(maximumLife, key, newKey))
        {
            SetSingleKey(newKey);
            setLife(0);
        }
        else
        {
            SetSingleKey(newKey);
            // Keeps partial progress: with 2.5 regenerated the timestamp is backdated by 0.5 of a
            // life, so the next life is 150 s away.
            setLife(getLifeDouble() % 1);
        }
    }

    public static void SetSingleKey(int key)
    {
        PlayerPrefs.SetInt(playKeyKey, key);
        PlayerPrefs.Save();
    }

    public static double getLifeDouble()
    {
        // Ticks are 100 ns units, so this is seconds. 750 s elapsed gives 2.5, and the result is
        // clamped to 0..maximumLife. With no saved time the result is maximumLife.
        double currentTime = System.DateTime.Now.Ticks / 10000000.0;
        double lastTime = getLastTime();
        var coutingTime = currentTime - lastTime;
        double numberOfLife = (coutingTime / lifeFillTime);
        if (numberOfLife < 0)
            return 0;
        if (numberOfLife > maximumLife)
            return maximumLife;
        return numberOfLife;
    }

    public static void setLife(double numberOfLife)
    {
        var time = System.DateTime.Now.Ticks / 10000000.0;
        // Backdates the timestamp so getLifeDouble at once returns numberOfLife. For example, 0.5
        // means 150 s earlier.
        time -= numberOfLife * lifeFillTime;

        setLastTime(time);
    }

    static double getLastTime()
    {
        var str = PlayerPrefs.GetString(playLifeKey, string.Empty);
        double time = 0;
        double.TryParse(str, out time);
        return time;
    }

    static void setLastTime(double time)
    {
        PlayerPrefs.SetString(playLifeKey, time.ToString());
        PlayerPrefs.Save();
    }

    public class PlayLifeInfo
    {
        public float leftTime;
        public int numberOfLife;
    }
}
