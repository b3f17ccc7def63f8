/*
 * Joins a chat room through FOnChat.StartRoom, which assigns the send and release delegates
 * through ref. Incoming messages are shown as competitor messages. Sent messages are shown as the
 * player's own and then pushed. OnDestroy calls release.
 */
using UnityEngine;
using System;

public class OnlineChatCommunicate : MonoBehaviour
{
    public OnlineChatController controller;
    /// <summary>
    /// Both delegates start as no-ops, so calls made before StartRoom assigns them do nothing.
    /// </summary>
    Action<FOnChat.ChatMessage> pushMessage = (message) => { };
    Action release = () => { };

    private void Start()
    {
        FOnChat.ChatStartInformation chatStartInformation = new FOnChat.ChatStartInformation();

        Action<FOnChat.ChatMessage> onChat = (message)=> {
            controller.viewPanel.addCompetitorMessage(message.message);
        };
        FOnChat.StartRoom(controller, chatStartInformation, onChat, ref pushMessage, ref release);
    }

    private void OnDestroy()
    {
        release();
    }

    public void sendMessage(string str)
    {
        controller.viewPanel.addPlayerMessage(str);
        pushMessage(new FOnChat.ChatMessage()
        {
            message = str
        });
    }
}
