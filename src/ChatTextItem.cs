/*
 * Makes one chat line clickable. SetText cleans the text and the speaker name, shows the text on
 * the label with emoticon processing, and names the GameObject after the speaker. A click on the
 * label returns the name between the pair of character-26 marks around the touched character and
 * opens that player's info. A click on the photo opens info for the name of the first child under
 * the photo's parent. Both paths also pass whether that name equals the local player's name.
 */
using UnityEngine;

public class ChatTextItem : MonoBehaviour
{
	Camera m_Cam;
	UILabel m_Label;
    bool m_bHover = false;
    public Public.UITextureWithUserPhoto photo;

    void Awake()
    {
        // Keeps a label assigned before Awake; otherwise uses the UILabel on this object.
        if (this.m_Label == null)
        {
            m_Label = this.transform.GetComponent<UILabel>();
        }

        UIEventListener.Get(this.gameObject).onClick = OnItemClick;
        if (photo != null)
            UIEventListener.Get(photo.gameObject).onClick = delegate(GameObject go)
                {
                    if (go == null) return;
                    if (go.transform != null && go.transform.parent!=null && go.transform.parent.GetChild(0)!=null)
                    {
                        string nam = go.transform.parent.GetChild(0).name;
                        if (!string.IsNullOrEmpty(nam))
                        {
                            XMain.instance.lobby.OpenPlayerInfo(nam, Lobby.BasicInfo.playerName.Equals(nam));
                        }
                    }
                };

    }

    public void SetText(string Text,string SpeakName)
    {
        Text = Public.TextTool.replaceInvalidChar(Text, '?');
        SpeakName = Public.TextTool.replaceInvalidChar(SpeakName, '?');
        this.m_Label.text = Text;
        EmoticonHelper.SetLabel(this.m_Label);
        EmoticonHelper.UpdateText();

        this.name = SpeakName;

        if (m_Cam == null)
        {
            // The camera for this layer is looked up only on the first SetText.
            m_Cam = NGUITools.FindCameraForLayer(gameObject.layer);
        }
    }

    /// <summary>
    /// GetNameAtCharacterIndex
    /// </summary>
    /// <param name="WorldPosition"></param>
    /// <returns></returns>
    string GetNameAtCharacterIndex(Vector3 WorldPosition)
    {
        int CharacterIndex = m_Label.GetCharacterIndexAtPosition(WorldPosition,false);
        // Example: text (26)Amy(26) says hi, clicked at index 2. LastIndexOf searches back from 2
        // and finds 0, so StartIndex becomes 1. IndexOf then finds the closing mark at 4, and
        // Substring(1, 3) returns Amy. A click after the closing mark finds that mark going back
        // but no later one, so the result is empty.
        if(CharacterIndex != -1 && CharacterIndex < this.m_Label.text.Length)
        {
            int StartIndex = this.m_Label.text.LastIndexOf(System.Convert.ToChar(26), CharacterIndex);
            if (StartIndex != -1)
            {
                StartIndex++;
                int EndIndex = this.m_Label.text.IndexOf(System.Convert.ToChar(26), StartIndex);
                if (EndIndex != -1)
                {
                    return this.m_Label.text.Substring(StartIndex, EndIndex - StartIndex);
                    
                }

            }
        }
        return string.Empty;
    }

	void OnItemClick(GameObject Sender)
	{
        string ClickedName = GetNameAtCharacterIndex(UICamera.lastWorldPosition);
        if (!string.IsNullOrEmpty(ClickedName))
        {
            XMain.instance.lobby.OpenPlayerInfo(ClickedName, Lobby.BasicInfo.playerName.Equals(ClickedName));
        }
    }
}
