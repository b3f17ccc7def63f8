/*
 * Picks at most one start-screen pop-up per call from a fixed table of six promotion entries, in
 * an order kept in PlayerPrefs. The order is an int array wrapped in JSON under one key.
 * InitNotification asks GlobalFunction for a fresh order once per run and saves it through
 * SetNotificationQueue whenever that callback runs. GetNotificationQueue reads the saved order and
 * falls back to 0..5. ShowNotification maps each queue value to a table entry, asks each entry for
 * its count, and shows the first entry with a positive count, going round-robin from the last
 * entry shown.
 */
using System;
using System.Linq;
using UnityEngine;

public static class StartScreenNotificationController
{
    /// <summary>
    /// Static, so the server request in InitNotification goes out once per run however many times
    /// the queue is read.
    /// </summary>
    static bool initialized = false;
    static string StartScreenNotificationKey = "SSN";
    public static void InitNotification()
    {
        if (!initialized)
        {
            initialized = true;
            GlobalFunction.requestStartScreenNotificationQueue(delegate (int[] queue)
            {
                SetNotificationQueue(queue);
            });
        }
    }
    public static int[] GetNotificationQueue()
    {
        InitNotification();
        // Until the server callback has saved an order, this returns the built-in default with
        // every entry in table order.
        string queueJson = PlayerPrefs.GetString(StartScreenNotificationKey + "queue", "{\"value\":[0,1,2,3,4,5]}");
        return JsonUtility.FromJson<QueueArray>(queueJson).value;
    }
    public static void SetNotificationQueue(int[] queue)
    {
        PlayerPrefs.SetString(StartScreenNotificationKey + "queue", JsonUtility.ToJson(new QueueArray { value = queue }));
        PlayerPrefs.Save();
    }
    /// <summary>
    /// One pop-up source. NotificationCount says how many items it has now, and zero means skip it.
    /// ShowNotification receives a random index below that count. The pref key stores a separate
    /// per-entry int through getCount and setCount.
    /// </summary>
    public class NotificationInfo
    {
        public string NotificationPrefKey;
        public Action<int> ShowNotification;
        public Func<int> NotificationCount;
        public int getCount()
        {
            return PlayerPrefs.GetInt(NotificationPrefKey, 0);
        }
        public void setCount(int Count)
        {
            PlayerPrefs.SetInt(NotificationPrefKey, Count);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// JsonUtility cannot serialize a bare array, so the queue is wrapped in this serializable
    /// class with a public field.
    /// </summary>
    [Serializable]
    public class QueueArray
    {
        public int[] value;
    }

    /// <summary>
    /// The position in this array is the id that the stored queue refers to, so reordering entries
    /// changes what each saved queue value means.
    /// </summary>
    public static NotificationInfo[] Notifications = new NotificationInfo[]
    {
        new NotificationInfo { NotificationPrefKey = "N_SP", ShowNotification = delegate (int count){ SalePopupController.showSalePopup(false); }, NotificationCount = delegate(){ if (SalePopupController.isHasSale()) return 1; return 0; }},
        new NotificationInfo { NotificationPrefKey = "N_RA", ShowNotification = delegate (int count){ RemoveAdsPopupController.ShowPopup();}, NotificationCount = delegate(){ if (RemoveAdsPref.IsAdRemoved()) return 0; return 1; }},
        new NotificationInfo { NotificationPrefKey = "N_BC", ShowNotification = delegate (int count){ BuyArmorNotificationController.ShowNotification();}, NotificationCount = BuyArmorNotificationController.GetNotificationLength},
        new NotificationInfo { NotificationPrefKey = "N_FP", ShowNotification = delegate (int count){ FreeVideoBenefitController.ShowNotification();}, NotificationCount = delegate(){ if (FreeVideoBenefitController.isAvailable()) return 1; return 0; }},
        new NotificationInfo { NotificationPrefKey = "N_NC", ShowNotification = delegate (int count){ CharacterFreeTrialController.ShowNotification();}, NotificationCount = CharacterFreeTrialController.getNotificationCount},
        new NotificationInfo { NotificationPrefKey = "N_DC", ShowNotification = delegate (int count){ DuplicateCoinNotificationController.ShowNotification();}, NotificationCount = delegate(){ if (DuplicateCoinNotificationController.isNotificationAvailable()) return 1; return 0; }}
    };

    /// <summary>
    /// An index into the queue-ordered array built in ShowNotification, not into Notifications. -1
    /// means nothing has been shown yet this run.
    /// </summary>
    static int lastShownIndex = -1;

    public static void ShowNotification(bool OldShow = false)
    {
        // Range on ints excludes the upper bound, giving 1..10, so values 6..10 return early and a
        // pop-up is attempted about half the time.
        int RandomInt = UnityEngine.Random.Range(1, 11);
        if (RandomInt > 5)
        {
            Debug.Log("ShowNotification  Failed++++++++++++++++++++");
            return;
        }
        int[] notificationQueue = GetNotificationQueue();
        // Each queue value indexes Notifications directly. A queue of [3,0] yields two slots, the
        // free-video entry first.
        NotificationInfo[] notifications = notificationQueue.Select(index => Notifications[index]).ToArray();
        
        // Starting at 1 steps past the last shown slot, so the same pop-up is not shown twice in a
        // row. Example: with 6 entries and lastShownIndex 2, it checks 3, 4, 5, 0, 1. With -1 the
        // first pass checks every slot, 0..5.
        for (int i = 1; i < notifications.Length + (lastShownIndex < 0 ? 1 : 0); i++)
        {
            int notificationIndex = (lastShownIndex + i) % notifications.Length;
            int notificationCount = notifications[notificationIndex].NotificationCount();
            Debug.Log("Show notification" + lastShownIndex + "_" + notificationCount);
            if (notificationCount > 0)
            {
                // With a count of 3 the pop-up receives 0, 1 or 2.
                notifications[notificationIndex].ShowNotification(UnityEngine.Random.Range(0, notificationCount));
                // Only a shown pop-up moves lastShownIndex; if none is available, the next call starts
                // from the same place.
                lastShownIndex = notificationIndex;
                return;
            }
        }
        Debug.Log("Show nothing");
    }
}
