/*
 * Wraps PlayerPrefs with one getter and one setter per online counter, each tied to its own fixed
 * key, so callers never handle key strings. SurvivalScore holds the survival totals, and the outer
 * class holds streak values under separate keys. Because the keys differ, the outer getMultiWin
 * and SurvivalScore.getMultiWin never share storage, and neither do the two getBestMultiWin
 * methods. Every getter returns 0 for a key that was never written, and every setter overwrites
 * without comparing against the old value.
 */
using UnityEngine;

/// <summary>
/// The player's online counters, kept in PlayerPrefs.
/// </summary>
public static class FOnUserPref
{
    public static class SurvivalScore
    {
        public static int getWin()
        {
            return PlayerPrefs.GetInt("OSWin");
        }

        public static void setWin(int value)
        {
            // Setters only hand the value to PlayerPrefs; nothing here calls PlayerPrefs.Save, so
            // the value is written to disk whenever PlayerPrefs itself saves.
            PlayerPrefs.SetInt("OSWin", value);
        }

        public static int getDraw()
        {
            return PlayerPrefs.GetInt("OSDraw");
        }

        public static void setDraw(int value)
        {
            PlayerPrefs.SetInt("OSDraw", value);
        }

        public static int getLose()
        {
            return PlayerPrefs.GetInt("OSLose");
        }

        public static void setLose(int value)
        {
            PlayerPrefs.SetInt("OSLose", value);
        }

        public static int getKills()
        {
            return PlayerPrefs.GetInt("OSKills");
        }

        public static void setKills(int value)
        {
            PlayerPrefs.SetInt("OSKills", value);
        }

        public static int getHeadshots()
        {
            return PlayerPrefs.GetInt("OSHeadshots");
        }

        public static void setHeadshots(int value)
        {
            PlayerPrefs.SetInt("OSHeadshots", value);
        }

        public static float getBestTime()
        {
            // The best time is the one float in this class, so it must be read with GetFloat and
            // written with SetFloat, as these two methods do, to meet the same stored value.
            return PlayerPrefs.GetFloat("OSBestTime");
        }

        public static void setBestTime(float value)
        {
            PlayerPrefs.SetFloat("OSBestTime", value);
        }

        /// <summary>
        /// Wins in a row.
        /// </summary>
        public static int getMultiWin()
        {
            // This reads OSMultiWin, which is separate from the outer class's OMultiWin, so
            // updating one streak leaves the other untouched.
            return PlayerPrefs.GetInt("OSMultiWin");
        }

        public static void setMultiWin(int value)
        {
            PlayerPrefs.SetInt("OSMultiWin", value);
        }

        /// <summary>
        /// FOnPlayerRecord reads and writes the outer getBestMultiWin, so this survival-only best
        /// is not part of the record synced with the server.
        /// </summary>
        public static int getBestMultiWin()
        {
            return PlayerPrefs.GetInt("OSBestMultiWin");
        }

        public static void setBestMultiWin(int value)
        {
            PlayerPrefs.SetInt("OSBestMultiWin", value);
        }
    }

    /// <summary>
    /// Wins in a row, in any mode.
    /// </summary>
    public static int getMultiWin()
    {
        return PlayerPrefs.GetInt("OMultiWin");
    }

    public static void setMultiWin(int value)
    {
        PlayerPrefs.SetInt("OMultiWin", value);
    }

    public static int getBestMultiWin()
    {
        return PlayerPrefs.GetInt("OBestMultiWin");
    }

    public static void setBestMultiWin(int value)
    {
        PlayerPrefs.SetInt("OBestMultiWin", value);
    }
}
