using System;
using UnityEngine;

/// <summary>
/// The match being set up: the chosen mode and stake, the opponent the server paired, and the coins
/// paid out at the end.
/// </summary>
public static class OnlineLoadingCommunicate
{
    [Serializable]
    public class PairedInformation
    {
        public string name;
    }

    [Serializable]
    public class PairRequest
    {
        public int mode;
        public long bet;
    }

    public static long betCoin;
    /// <summary>
    /// 0 survival, 1 countdown.
    /// </summary>
    public static int mode;
    public static PairedInformation pairedInformation;

    /// <summary>
    /// Asks the server for an opponent. Once paired the stake is taken and, unless the player is a VIP
    /// member, one key is spent.
    /// </summary>
    public static void requestPair(Action onPaired)
    {
        pairedInformation = null;
        OnlineCommunicateLoginController.i.listenOnce("paired", (string json) =>
        {
            pairedInformation = JsonUtility.FromJson<PairedInformation>(json);
            GamePref.addCoin(-betCoin);
            if (!GamePref.isVipMember.getValue())
                PlayLifePref.AddFullKey(-1);
            onPaired();
        });
        OnlineCommunicateLoginController.i.send("pair", new PairRequest() { mode = mode, bet = betCoin });
    }

    /// <summary>
    /// The house keeps a tenth of every payout.
    /// </summary>
    public static long taxedCoin(long coin)
    {
        return coin - coin / 10;
    }

    /// <summary>
    /// The winner takes both stakes.
    /// </summary>
    public static void rewardCoin()
    {
        GamePref.addCoin(taxedCoin(betCoin * 2));
    }

    /// <summary>
    /// A draw gives the stake back.
    /// </summary>
    public static void refundCoin()
    {
        GamePref.addCoin(taxedCoin(betCoin));
    }
}
