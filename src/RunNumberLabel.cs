/*
 * Shows an integer on a UILabel and animates it from a start value to an end value. The number
 * setter writes the value with thousands grouping to the label, and the tween drives that property
 * by name, so each tween step rewrites the text. The overloads without a start value read it back
 * from the label's current text.
 */
using UnityEngine;

public class RunNumberLabel : MonoBehaviour
{

    //===============================
    // Number Label
    public UILabel label {
        get {
            // Looked up on every access; the setter does nothing.
            return GetComponent<UILabel>();
        }
        set {}
    }
    int _number;
    public int number
    {
        get
        {
            return _number;
        }
        set
        {
            _number = value;
            // N0 groups thousands with no decimals in the current culture, so 12345 shows as
            // 12,345 where comma is the group separator.
            label.text = number.ToString("N0");
        }
    }

    //===============================
    // Tween

    public void StartRunNumber(int beginNumber, int endNumber, float time, GoEaseType goEaseType=GoEaseType.QuadIn)
    {
        number = beginNumber;
        // The tween finds the property by the string number, so renaming the property breaks the
        // animation.
        Go.to(this, time, new GoTweenConfig().intProp("number", endNumber).setEaseType(goEaseType));
    }

    public void StartRunNumber(int endNumber, float time, GoEaseType goEaseType = GoEaseType.QuadIn)
    {
        int startPoint = 0;
        // NumberStyles.Number accepts the group separators N0 wrote, so 12,345 parses back to
        // 12345; text that does not parse leaves startPoint at 0.
        int.TryParse(label.text, System.Globalization.NumberStyles.Number, null, out startPoint);
        number = startPoint;
        Go.to(this, time, new GoTweenConfig().intProp("number", endNumber).setEaseType(goEaseType));
    }

    public void StartRunNumberWithCallBack(GameObject requestGo, string callBackFunc, int endNumber, float time, GoEaseType goEaseType = GoEaseType.QuadIn)
    {
        int startPoint = 0;
        int.TryParse(label.text, System.Globalization.NumberStyles.Number, null, out startPoint);
        number = startPoint;
        // When the tween finishes, the named method is called on requestGo through SendMessage.
        Go.to(this, time, new GoTweenConfig().intProp("number", endNumber).setEaseType(goEaseType)).setOnCompleteHandler((x) =>
        {
            requestGo.SendMessage(callBackFunc);
        });
    }
}
