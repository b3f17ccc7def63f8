/*
 * Holds the chat's message selection view, view panel and communicate component.
 * OnlineChatCommunicate reaches the view panel through this component.
 */
using UnityEngine;

public class OnlineChatController : MonoBehaviour
{
    public OnlineChatSelectMessageController selectMessage;
    public OnlineChatViewPanelController viewPanel;

    public OnlineChatCommunicate serverCommunicate;

    void Start()
    {
        
    }
}
