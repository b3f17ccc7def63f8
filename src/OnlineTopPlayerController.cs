/*
 * Shows the online leaderboard panel. On start it draws whatever ranking FOnTopPlayer returns,
 * then polls every 0.1 s of real time. Once the socket ranking list differs from the last shown
 * list, it rebuilds the arranger and animates the local player's move, and isUpdatedRanking limits
 * this to once per controller. The release action holds cleanup handed back by
 * requestTopPlayerInformation and runs when its callback fires or on destroy.
 */
using UnityEngine;
using System.Collections;
using System;

public class OnlineTopPlayerController : MonoBehaviour
{
    public Transform panel;

    public OnlineTopPlayerArranger arranger;

    private Animator anim;

    private bool isUpdatedRanking = false;

    private Action release = () => { };

    private FOnTopPlayer.PlayerList OldRanking;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        panel.gameObject.SetActive(true);

        StartCoroutine(checkRankingData());
        StartCoroutine(InitInfo());
    }
    IEnumerator checkRankingData()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        // The per-tick check requires the animated refresh not to have run yet, the socket list to
        // differ from the last snapshot, and that list to be non-empty.
        if (!isUpdatedRanking && isRankDataObsolete() && socketplugin.ShareNetWork.liranking != null && socketplugin.ShareNetWork.liranking.Count != 0)
        {
            isUpdatedRanking = true;
            StartCoroutine(updateContent(FOnTopPlayer.getRanking()));
        }

        // Restarting itself keeps the poll running for the object's whole life.
        StartCoroutine(checkRankingData());
    }

    IEnumerator CountTopPlayer()
    {
        yield return new WaitForSecondsRealtime(1f);

        StartCoroutine(CountTopPlayer());
    }

    IEnumerator InitInfo()
    {
        yield return new WaitForEndOfFrame();

        // release is passed by ref so the request can store its cleanup there. The callback runs
        // that cleanup and swaps in an empty action so OnDestroy does not run it twice.
        FOnTopPlayer.PlayerList currentRanking = FOnTopPlayer.requestTopPlayerInformation(this, info =>
        {
            release();
            release = () => { };
        }, ref release);

        if (currentRanking != null && currentRanking.playersInformation != null)
        {
            // This snapshot is what isRankDataObsolete compares against.
            OldRanking = FOnTopPlayer.getPlayerList();
            arranger.setView(currentRanking);
            anim.SetBool("show", true);
        }
    }

    /// <summary>
    /// Obsolete when there is no snapshot, the socket list is empty, the lengths differ, or any
    /// same-position entry differs in rank, name, country code or coin versus score.
    /// </summary>
    public bool isRankDataObsolete()
    {
        if (OldRanking == null)
            return true;

        if (socketplugin.ShareNetWork.liranking == null || socketplugin.ShareNetWork.liranking.Count == 0)
            return true;

        if (OldRanking.playersInformation.Length != socketplugin.ShareNetWork.liranking.Count)
            return true;

        for (int i = 0; i < socketplugin.ShareNetWork.liranking.Count; i++)
        {
            if (!isEqual(OldRanking.playersInformation[i], socketplugin.ShareNetWork.liranking[i]))
                return true;
        }

        return false;
    }

    private bool isEqual(FOnTopPlayer.PlayerInformation rank1, socketplugin.Ranking rank2)
    {
        return rank1.rank == rank2.i
           && rank1.name.Equals(rank2.name)
           && rank1.countryCode.Equals(rank2.countrycode)
           && rank1.coin == rank2.score;
    }

    IEnumerator updateContent(FOnTopPlayer.PlayerList info)
    {
        yield return new WaitForEndOfFrame();

        if (info.playersInformation.Length != 0)
        {
            FOnTopPlayer.setPlayerList(info);

            // The old index and rank are read before setView replaces playersInformation. Both are
            // -1 when nothing was shown yet, in which case the current rank is passed so no rank
            // change is animated.
            var oldIndex = arranger.playersInformation == null ? -1 : arranger.playersInformation.playerIndex;
            var playerOldRank = arranger.playersInformation == null ? -1 : arranger.playersInformation.playersInformation[Mathf.Min(arranger.playersInformation.playerIndex, arranger.playersInformation.playersInformation.Length - 1)].rank;
            arranger.setView(info);
            anim.SetBool("show", true);

            // A one-entry list skips the animation; otherwise rows move at 155 units per second
            // with no delay.
            if (info.playersInformation.Length > 1)
                arranger.AnimateArrange(info.playerIndex, playerOldRank < 0 ? info.playersInformation[info.playerIndex].rank : playerOldRank, oldIndex, 155f, 0f);
        }

        OldRanking = FOnTopPlayer.getPlayerList();
    }

    public void RenameButton()
    {
        OnlineCommunicateLoginController.i.LogOut();

        OnlineSelectNameController.forceRename = true;
        OnlineSceneManager.loadSelectMode();
    }

    void OnDestroy()
    {
        release();
    }
}
