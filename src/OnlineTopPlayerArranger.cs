/*
 * Lays out a vertical leaderboard by cloning one of two hidden template rows per player, sizes the
 * content and scrolls so the local player's row sits at the viewport centre. setView must run
 * before AnimateArrange, which reuses the stored items and playersInformation. AnimateArrange
 * slides the local row from its old slot to its new one while the rows in between shift one slot
 * the other way, with all tweens running on unscaled time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OnlineTopPlayerArranger : MonoBehaviour
{
    public float paddingTop;
    public float paddingBottom;

    /// <summary>
    /// Height of one row; row i is centred at -(paddingTop + space/2 + space*i).
    /// </summary>
    public float space;

    public AnimationCurve playerMoveCurve;
    public AnimationCurve anotherPlayerMoveDownCurve;
    public AnimationCurve anotherPlayerMoveUpCurve;

    private RectTransform _rectTransform;

    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

    public OnlineTopPlayerItemController player;
    public OnlineTopPlayerItemController anotherPlayer;

    private OnlineTopPlayerItemController[] items;

    [System.NonSerialized]
    public FOnTopPlayer.PlayerList playersInformation;

    private ScrollRect scrollRect;
    private RectTransform scrollRectTransform;
    void Awake()
    {
        player.gameObject.SetActive(false);
        anotherPlayer.gameObject.SetActive(false);

        scrollRect = GetComponentInParent<ScrollRect>();
        scrollRectTransform = scrollRect.GetComponent<RectTransform>();
    }

    public void setView(FOnTopPlayer.PlayerList playersInformation)
    {
        this.playersInformation = playersInformation;

        // Removes clones from earlier calls and keeps the two templates.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (transform.GetChild(i) != player.transform && transform.GetChild(i) != anotherPlayer.transform)
                Destroy(transform.GetChild(i).gameObject);
        }

        float playerY = 0;
        FOnTopPlayer.PlayerInformation[] players = playersInformation.playersInformation;
        items = new OnlineTopPlayerItemController[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            // The local player's row is cloned from the player template and every other row from
            // anotherPlayer.
            OnlineTopPlayerItemController defaultItem = i == playersInformation.playerIndex ? player : anotherPlayer;
            var item = Instantiate(defaultItem, defaultItem.transform.parent, false);
            // For example, with paddingTop 10 and space 100, row 2 sits at -(10+50+200) = -260.
            item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, -(paddingTop + (space / 2) + (space * i)));
            item.setValue(players[i], players[i].rank);
            item.gameObject.SetActive(true);

            items[i] = item;

            if (i == playersInformation.playerIndex)
            {
                playerY = item.rectTransform.anchoredPosition.y;
            }
        }

        // Content height is rows times space plus both paddings, so 5 rows of 100 with paddings 10
        // and 20 give 530.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, players.Length * space + paddingTop + paddingBottom);

        updateScrollRectCenter(playerY);
    }

    /// <summary>
    /// Turns a row's y into the normalized scroll position that centres it, clamped at both ends.
    /// For example, with a 400 viewport and 1000 content, extendY is 600 and a row at 500 gives
    /// (500-200)/600 = 0.5. When extendY is 0, the first two branches cover every value, so the
    /// division is never reached.
    /// </summary>
    private void updateScrollRectCenter(float value)
    {
        float contentY = Mathf.Abs(value);
        float extendY = Mathf.Max(scrollRect.content.rect.height - scrollRectTransform.rect.height, 0);

        float verticalPosition;

        if (contentY <= scrollRectTransform.rect.height / 2)
            verticalPosition = 0;
        else if (contentY >= (scrollRectTransform.rect.height / 2) + extendY)
            verticalPosition = 1;
        else
            verticalPosition = ((contentY - (scrollRectTransform.rect.height / 2)) / extendY);


        // ScrollRect uses 1 for the top, so the value is inverted.
        scrollRect.verticalNormalizedPosition = 1 - verticalPosition;
    }

    /// <summary>
    /// Both indices are clamped to the last entry. startIndex is where the local player would sit
    /// if sorted by oldRank, unless the entry at oldIndex still carries oldRank, in which case
    /// oldIndex is used.
    /// </summary>
    public void AnimateArrange(int _playerIndex, int oldRank, int _oldIndex, float speed, float delay)
    {
        int playerIndex = Mathf.Min(_playerIndex, playersInformation.playersInformation.Length - 1);
        int oldIndex = Mathf.Min(_oldIndex,playersInformation.playersInformation.Length - 1);

        FOnTopPlayer.PlayerInformation player = playersInformation.playersInformation[playerIndex];
        int startIndex = playersInformation.playersInformation.OrderBy(
            info => info == player ? oldRank : info.rank).ToList().IndexOf(player);

        if(oldIndex >= 0 && playersInformation.playersInformation[oldIndex].rank == oldRank)
        {
            startIndex = oldIndex;
        }

        OnlineTopPlayerItemController playerItem = items[playerIndex];

        float playerY = playerItem.rectTransform.anchoredPosition.y;
        float startY = items[startIndex].rectTransform.anchoredPosition.y;
        // Duration is distance over speed; three rows of 100 at speed 155 take 300/155, about 1.94
        // s.
        float duration = Mathf.Abs(playerY - startY) / speed;


        // The player's row and the scroll are snapped to the start position before the delayed
        // tween begins.
        playerItem.rectTransform.anchoredPosition = new Vector2(playerItem.rectTransform.anchoredPosition.x, startY);
        updateScrollRectCenter(startY);
        playerItem.StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            TweenAction.addTweenAction(playerItem.gameObject, value =>
            {
                playerItem.rectTransform.anchoredPosition = new Vector2(playerItem.rectTransform.anchoredPosition.x, value);
                updateScrollRectCenter(value);
            }, new Vector2(startY, playerY), duration, playerMoveCurve).ignoreTimeScale(true);

        }, delay));


        // Each row between the new and old slots is pre-shifted up by one space, then tweened back
        // down over 80% of a per-row slice. Delay is (jumpSpace-j)*slice - 0.8*slice. With
        // jumpSpace 3 and slice 0.5, j=0,1,2 start at 1.1, 0.6 and 0.1 s, so each row moves as the
        // player passes it.
        if(playerIndex < startIndex) // go up
        {
            for (int i = playerIndex + 1, j = 0; i <= startIndex; i++,j++)
            {
                OnlineTopPlayerItemController item = items[i];
                float jumpSpace = Mathf.Abs(playerIndex - startIndex);
                float _duration = duration / jumpSpace;

                item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, item.rectTransform.anchoredPosition.y + space);
                item.StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
                {
                    TweenAction.addTweenAction(item.gameObject, value =>
                    {
                        item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, value);
                    }, new Vector2(item.rectTransform.anchoredPosition.y, item.rectTransform.anchoredPosition.y - space), _duration * 0.8f, anotherPlayerMoveUpCurve).ignoreTimeScale(true);

                }, Mathf.Max((((jumpSpace - j) * _duration) - (_duration * 0.8f)),0) + delay));
            }
        }
        else if(playerIndex > startIndex) // go down
        {
            // Mirror of the upward case: rows are pre-shifted down and tween back up, using the
            // same per-row delays.
            for (int i = playerIndex - 1,j=0; i >= startIndex; i--,j++)
            {
                OnlineTopPlayerItemController item = items[i];
                float jumpSpace = Mathf.Abs(playerIndex - startIndex);
                float _duration = duration / jumpSpace;

                item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, item.rectTransform.anchoredPosition.y - space);
                item.StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
                {
                    TweenAction.addTweenAction(item.gameObject, value =>
                    {
                        item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, value);
                    }, new Vector2(item.rectTransform.anchoredPosition.y, item.rectTransform.anchoredPosition.y + space), _duration * 0.8f, anotherPlayerMoveDownCurve).ignoreTimeScale(true);

                }, Mathf.Max((((jumpSpace - j) * _duration) - (_duration * 0.8f)), 0) + delay));
            }
        }

        // The rank counter animates over the same duration and delay as the row.
        items[playerIndex].animateRank(oldRank, duration, delay);
    }
}
