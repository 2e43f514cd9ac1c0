using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base popup: a title, a message and accept/reject buttons. Empty title or message texts leave
/// what the scene put there. The buttons call Accept/Reject, which hide the popup and then run the
/// stored action.
/// </summary>
public class MessageScreen : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Button acceptButton;
    public Button rejectButton;
    public Scrollbar scrollbar;

    protected Action onAccept;
    protected Action onReject;

    public void Show(string title, string message, Action onAccept = null, Action onReject = null)
    {
        this.onAccept = onAccept;
        this.onReject = onReject;
        if (titleText != null && !string.IsNullOrEmpty(title))
            titleText.text = title;
        if (messageText != null && !string.IsNullOrEmpty(message))
            messageText.text = message;
        gameObject.SetActive(true);
    }

    public void ScrollPositionReset()
    {
        if (scrollbar != null)
            scrollbar.value = 1f;
    }

    public void Accept()
    {
        Action action = onAccept;
        gameObject.SetActive(false);
        if (action != null)
            action();
    }

    public void Reject()
    {
        Action action = onReject;
        gameObject.SetActive(false);
        if (action != null)
            action();
    }
}
