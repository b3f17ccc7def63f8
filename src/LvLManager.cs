/*
 * Tracks one level run in static counters that other code can reach, and shows the kill goal for
 * the level chosen in LvLSelectManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LvLManager : MonoBehaviour
{
    public static int HeadShoot;
    public static int EnermyNumber;
    public static bool Win,WinComplete;
    public GameObject ScoreTxt;
    public Text GoalTxt;
    public Text LvLTxt;
    public static int CurLvL
    {
        get
        {
            return LvLSelectManager.SelectLvL;
        }
    }
    public static int CoinReward
    {
        get
        {
            // Example: level 3 with 2 headshots gives 10 + 15 + 2 = 27 coins.
            return 10 + 5 * CurLvL + HeadShoot;
        }
    }
    private void Start()
    {
        // Statics outlive scene loads, so Start resets them for each new run.
        WinComplete = false;
        Win = false;
        HeadShoot = 0;
        EnermyNumber = 0;
        ScoreTxt.SetActive(false);
        GoalTxt.gameObject.SetActive(true);
        LvLTxt.gameObject.SetActive(true);
        GoalTxt.text = "0" + " / " + LvLSelectManager.SelectGoal;
        LvLTxt.text = "关卡: " + LvLSelectManager.SelectLvL;
    }
    private void Update()
    {

        // Rewritten every frame, so the text follows EnermyNumber without any notification.
        GoalTxt.text = EnermyNumber + " / " + LvLSelectManager.SelectGoal;

    }
}
