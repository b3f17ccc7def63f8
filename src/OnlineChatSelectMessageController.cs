using UnityEngine;

/// <summary>
/// The chat's picker: each phrase or emoticon button sends its message (an emoticon as its key,
/// "::emo1::"...) and closes the picker.
/// </summary>
public class OnlineChatSelectMessageController : MonoBehaviour
{
    public OnlineChatController controller;

    public void sendMessage(string message)
    {
        controller.serverCommunicate.sendMessage(message);
        gameObject.SetActive(false);
    }
}
