using System;
using UnityEngine;

/// <summary>
/// The match's chat room on the game server.
/// </summary>
public static class FOnChat
{
    public class ChatStartInformation
    {
    }

    [Serializable]
    public class ChatMessage
    {
        /// <summary>
        /// Plain text, or an emoticon key such as "::emo1::".
        /// </summary>
        public string message;
    }

    /// <summary>
    /// pushMessage sends to the room; onChat gets each message of the opponent until release.
    /// </summary>
    public static void StartRoom(OnlineChatController controller, ChatStartInformation info, Action<ChatMessage> onChat,
        ref Action<ChatMessage> pushMessage, ref Action release)
    {
        OnlineCommunicateLoginController link = OnlineCommunicateLoginController.i;
        Action<string> listener = json => onChat(JsonUtility.FromJson<ChatMessage>(json));
        link.listen("chat", listener);
        pushMessage = message => link.send("chat", message);
        release = () => link.unlisten("chat", listener);
    }
}
