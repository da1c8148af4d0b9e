// Stand-in for NGUI's UIInput (NGUI, the UI kit, can't be had): a text field. Its value is what the
// player typed (scripts and tests set it); the field only keeps what it accepts (characterLimit,
// and Integer validation keeps a whole number). A change runs onChange. Its label shows the value,
// in activeTextColor, or defaultText in mDefaultColor when empty. Selected means UICamera's
// selected object is this field. Nothing is drawn and there is no keyboard.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum Validation
    {
        None,
        Integer,
    }

    public UILabel label;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public Color activeTextColor = Color.white;
    public Color mDefaultColor = new Color(0.7f, 0.7f, 0.7f, 1f);
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    string mDefaultText;

    // The label's text at the start, shown while the value is empty.
    public string defaultText
    {
        get
        {
            Init();
            return mDefaultText;
        }
        set
        {
            Init();
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            string v = Validate(value ?? "");
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            if (v == mValue)
            {
                UpdateLabel();
                return;
            }
            mValue = v;
            UpdateLabel();
            // UIInput.current is not set while onChange runs here, unlike NGUI, which sets it to
            // this field for the callbacks.
            EventDelegate.Execute(onChange);
        }
    }

    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
            {
                UICamera.selectedObject = gameObject;
            }
            else if (UICamera.selectedObject == gameObject)
            {
                UICamera.selectedObject = null;
            }
        }
    }

    void Init()
    {
        if (mDefaultText != null)
        {
            return;
        }
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
        mDefaultText = label != null ? label.text : "";
    }

    string Validate(string text)
    {
        if (validation != Validation.Integer)
        {
            return text;
        }
        StringBuilder sb = new StringBuilder();
        foreach (char c in text)
        {
            if ((c >= '0' && c <= '9') || (c == '-' && sb.Length == 0))
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        bool empty = string.IsNullOrEmpty(mValue);
        label.text = empty ? mDefaultText : mValue;
        label.color = empty ? mDefaultColor : activeTextColor;
    }
}
