using System;

/// <summary>
/// Ad slots for the multiple native interstitial ad, set in the scene: each item holds the slot's
/// ad ids and its app id (OPENID).
/// </summary>
[Serializable]
public class AD_Data
{
    public Item[] m_Data;

    [Serializable]
    public class Item
    {
        public string[] ADID;
        public string OPENID;
    }
}
