/*
 * Relays a click to MessageReceiver by calling SendMessage with "OnBoardButtonClicked" and this
 * button's type, which UIViewBoard.OnBoardButtonClicked handles on that object. Only the
 * play-message button is throttled, to one send per second.
 */
using System.Collections;
using GarviTor.UI;

public class UIViewBoardButton : UnityEngine.MonoBehaviour
{
    public UIViewBoard.ViewBoardButtonType buttonType = UIViewBoard.ViewBoardButtonType.Unknown;
    public UnityEngine.GameObject MessageReceiver;
    /// <summary>
    /// SendMessage calls this method on every MonoBehaviour of the receiver object that defines it.
    /// </summary>
    private readonly string RECEIVE_METHOD_NAME = "OnBoardButtonClicked";
    private bool isPress = false;

    void Start()
    {
        isPress = false;
    }

    void OnClick()
    {
        if (MessageReceiver != null)
        {
            if (buttonType == UIViewBoard.ViewBoardButtonType.VBBT_PlayMessage)
            {
                if (!isPress)
                {
                    MessageReceiver.SendMessage(RECEIVE_METHOD_NAME, buttonType);
                    // Set after sending, and cleared by the coroutine one scaled second later.
                    isPress = true;
                    StartCoroutine(Pressing());
                }
            }
            else
                MessageReceiver.SendMessage(RECEIVE_METHOD_NAME, buttonType);
        }
    }

    IEnumerator Pressing()
    {
        yield return new UnityEngine.WaitForSeconds(1);
        isPress = false;
    }



}
