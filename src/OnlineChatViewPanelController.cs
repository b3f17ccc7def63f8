using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the chat: each message becomes a row from the player's or the opponent's template, an
/// emoticon key as its picture.
/// </summary>
public class OnlineChatViewPanelController : MonoBehaviour
{
    public Transform content;
    public Text playerMessage;
    public Text competitorMessage;
    public Image playerEmoticon;
    public Image competitorEmoticon;

    public void addPlayerMessage(string message)
    {
        addMessage(message, playerMessage, playerEmoticon);
    }

    public void addCompetitorMessage(string message)
    {
        addMessage(message, competitorMessage, competitorEmoticon);
    }

    private void addMessage(string message, Text textTemplate, Image emoticonTemplate)
    {
        ChatEmoticonList.Emo emo = ChatEmoticonList.getEmoticon(message);
        Component row;
        if (emo != null)
        {
            Image image = Instantiate(emoticonTemplate, content, false);
            image.sprite = emo.getImage();
            row = image;
        }
        else
        {
            Text text = Instantiate(textTemplate, content, false);
            text.text = message;
            row = text;
        }
        row.gameObject.SetActive(true);
    }
}
