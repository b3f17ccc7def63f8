/*
 * Drives a paged level-select screen of 300 levels, ten to a page. The number of cleared levels is
 * stored in PlayerPrefs through CurrentLvL. Awake clamps that number to 300 and builds the kill
 * goal for each level, then Start gathers Content's child buttons and labels the opening page.
 * GetCurrentValue renames and relabels those same buttons for the current page, locks levels past
 * the next playable one and sets the page arrows; PreNext and PreLast step the page and redraw. A
 * click reads the level from the button's name, publishes SelectLvL and SelectGoal statically and
 * loads the level scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class LvLSelectManager : MonoBehaviour
{
    private const string LvLKey = "LvLKey";
    [HideInInspector]
    public Transform Content;
    public static int SelectLvL;
    public static int SelectGoal;
    public static int isLvL;
    public Text HeaderState;
    /// <summary>
    /// 判断是否为Lvl模式
    /// 0为非Lvl模式
    /// 1为Lvl模式
    /// </summary>
    /// <returns></returns>
    public static bool IsLvLMode()
    {
        // Any value other than 1, not only 0, counts as non-level mode.
        return isLvL == 1 ? true : false;
    }
    int CurState;
    int[] LvLCompleteNumber;
    List<Button> lvlBtns;
    public static int CurrentLvL
    {
        get
        {
            return PlayerPrefs.GetInt(LvLKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(LvLKey, value);
            PlayerPrefs.Save();
        }
    }
    public GameObject PreNextObj;
    public GameObject PreLastObj;
    void Awake()
    {
        // Keeps the saved count within the 300 levels that the goal table covers.
        if (CurrentLvL >= 300)//当前模式达到最高难度
        {
            CurrentLvL = 300;
       
        }
        LvLEnermyNumberSet();

    }
    private void Start()
    {
        GetValue();
        GetCurrentValue();
       
    }
    public void OnButtonClick(GameObject button)
    {
            // The button's name was set to its level number by GetCurrentValue, so this parse
            // depends on that renaming having run.
            SelectLvL = int.Parse(button.name);
            // Goals are stored zero-based: level 1 reads index 0.
            SelectGoal = LvLCompleteNumber[SelectLvL - 1];
            print("当前关卡: " + SelectLvL);
            SceneManager.LoadScene("LvLScence");
    }
    void GetValue()
    {
        // Opens on the page holding the next playable level: 25 cleared gives page 3 (21 to 30).
        // All 300 cleared stays on the last page, 30.
        CurState = Mathf.Min(CurrentLvL / 10 + 1, 30);
        if (CurState == 0)
        {
            CurState = 1;
        }
        print(CurrentLvL + "  " + CurState);
        lvlBtns = new List<Button>();
        // Content must be assigned before Start. Its children are read here once and then reused
        // for every page.
        for (int i = 0; i < Content.childCount; i++)
        {
           lvlBtns.Add(Content.GetChild(i).GetComponent<Button>());
        }
    }
    void GetCurrentValue()
    {
        HeaderState.text = "阶段 " + CurState;
        for (int i = 0; i < lvlBtns.Count; i++)
        {
            // Page 1 is labeled 1 to 10 directly. On later pages the last button takes the page
            // number plus a trailing zero, and the others prefix the previous page number: page 3
            // gives 21 to 29 and then 30.
            if (CurState == 1)
            {
                lvlBtns[i].gameObject.name = (i + 1).ToString();
                lvlBtns[i].transform.GetChild(0).
                    GetComponent<Text>().
                    text = (i + 1).ToString();
               
            }
            else
            {
                if (i == 9)
                {
                    lvlBtns[i].gameObject.name  = (CurState ) + "0";
                    lvlBtns[i].transform.GetChild(0).
                    GetComponent<Text>().
                    text = (CurState ) + "0";
                    
                }
                else
                {
                    lvlBtns[i].gameObject.name  = (CurState - 1).
                    ToString() + (i + 1).ToString();
                    lvlBtns[i].transform.GetChild(0).
                    GetComponent<Text>().
                    text = (CurState - 1).ToString() + (i + 1).ToString();
                }
               
               
                
            }
        }
        for (int i = 0; i < lvlBtns.Count; i++)
        {
            Button btn = lvlBtns[i];
            int LvLInt = int.Parse(btn.name);
            // Unlocks every level up to one past the cleared count. With 25 cleared, levels 1 to
            // 26 are open, while 27 onward show child 1 instead of the label and are disabled.
            if (LvLInt > CurrentLvL + 1)
            {
                btn.transform.GetChild(1).gameObject.SetActive(true);

                btn.transform.GetChild(0).gameObject.SetActive(false);
                btn.enabled = false;
            }
            else
            {
                btn.transform.GetChild(1).gameObject.SetActive(false);
                btn.transform.GetChild(0).gameObject.SetActive(true);
                btn.enabled = true;
            }
        }
        //判断上一步和下一步
        if (CurState == 1)
        {   
            // The arrows bound paging to pages 1 to 30; PreNext and PreLast do no range check of
            // their own.
            PreLastObj.SetActive(false);
            PreNextObj.SetActive(true);
        }
        else if(CurState == 30)
        {
            PreLastObj.SetActive(true);
            PreNextObj.SetActive(false);
        }
        else
        {
            PreLastObj.SetActive(true);
            PreNextObj.SetActive(true);
        }
    }
    public void PreNext()
    {
        CurState++;
        GetCurrentValue();
    }
    public void PreLast()
    {
        CurState--;
        GetCurrentValue();
    }
    public void LvLEnermyNumberSet()
    {
        LvLCompleteNumber = new int[300];

        // Index i is level i + 1. Levels 1 to 5 need 5 kills, 6 to 10 need 10, 11 to 20 need 15,
        // 21 to 30 need 20, 31 to 40 need 22, 41 to 100 need 23, 101 to 200 need 25 and 201 to 300
        // need 30.
        for (int i = 0; i < LvLCompleteNumber.Length; i++)
        {
            if (i < 5)
            {
                LvLCompleteNumber[i] = 5;
            }
            else if (i < 10)
            {
                LvLCompleteNumber[i] = 10;
            }
            else if (i < 20)
            {
                LvLCompleteNumber[i] = 15;
            }
            else if (i < 30)
            {
                LvLCompleteNumber[i] = 20;
            }
            else if (i < 40)
            {
                LvLCompleteNumber[i] = 22;
            }
            else if (i < 100)
            {
                LvLCompleteNumber[i] = 23;
            }
            else if (i < 200)
            {
                LvLCompleteNumber[i] = 25;
            }
            else if (i < 300)
            {
                LvLCompleteNumber[i] = 30;
            }
            else
            {
                LvLCompleteNumber[i] = 12;
            }
        }
    }
}
