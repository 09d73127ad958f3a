/*
 * Confirmation box showing a header; OnDone destroys the box and, when both a receiver and a
 * function name were given to Init, sends that name to the receiver.
 */
using UnityEngine;

public class UIConfirmBox : MonoBehaviour
{
    public UILabel label_header;

    private GameObject recieverGo = null;
    string okFunction = string.Empty;

    public void Init(string header, GameObject reciever = null, string okFunctionVal = "")
    {
        label_header.text = header;
        recieverGo = reciever;
        okFunction = okFunctionVal;
    }

    public void OnDone()
    {
        Object.Destroy(gameObject);
        if (recieverGo != null && !string.IsNullOrEmpty(okFunction))
        {
            recieverGo.SendMessage(okFunction);
        }
    }
}
