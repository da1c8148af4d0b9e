/*
 * Draws one pooled seat cell in the MachineSelector grid: a seat number, a state sprite and, when
 * the selector has front-labelled seats, a divider label. The selector calls basicSetup once, then
 * redrawSetup whenever the cell moves onto a seat. pressed forwards a click using the displayed
 * seat number.
 */
using UnityEngine;

public class MachineUnit : MonoBehaviour {
	public UISprite icon;
	public UILabel number;
	private UILabel txtInfo;

    private MachineSelector mother;
    private float lastPress;

    void Start()
    {
    }
	
	public void basicSetup(int itype, UIAtlas atlas, MachineSelector imother)
	{
		mother = imother;
		icon.atlas = atlas;
		icon.spriteName = getTextureName(0);

        // 分母 1000, 分子為本機專用 1
        if (mother.m_iDivideNum > 0)
        {
            // The divider label is cloned from the number label as a child, 47 pixels below it.
            txtInfo = NGUITools.AddChild(gameObject, number.gameObject).GetComponent<UILabel>();

            txtInfo.fontSize = 16;
            txtInfo.applyGradient = false;
            txtInfo.keepCrispWhenShrunk = UILabel.Crispness.Never;

            txtInfo.transform.localPosition = new Vector2(0, -47);
        }
    }
	
	public void setup(int machineNumber, int machineStatus)
	{
		
	}

    public void pressed()
    {
        // The seat comes from the label text set by redrawSetup.
        mother.clickEnter(int.Parse(number.text));
    }

    /// <summary>
    /// Last drawn seat and state; redrawSetup skips work when both match, unless forced.
    /// </summary>
    int recNumber = 0, recStatus = 0;
	public void redrawSetup(MachineSelector.SeatData data, bool forceDraw)
	{		
        if (!forceDraw && recNumber == data.seatNumber && recStatus == data.seatStatus) return;
        recNumber = data.seatNumber;
        recStatus = data.seatStatus;

            number.text = data.seatNumber + "";
            if (data.seatStatus == 0)
            {
                icon.spriteName = getTextureName(0);            
            }
            if (data.seatStatus == 1)
            {
                icon.spriteName = getTextureName(1);
            }
            else if (data.seatStatus == 2)
            {
                icon.spriteName = getTextureName(2);
            }
        setInfo();
	}


    public void setInfo()
    {
        if (txtInfo != null)
        {
            // With m_iDivideNum 1, seat 1 gets the front text in yellow and seat 2 the back text
            // in white.
            if (recNumber <= mother.m_iDivideNum)
            {
                txtInfo.text = mother.m_sFront;
                txtInfo.color = Color.yellow;
            }
            else
            {
                txtInfo.text = mother.m_sBack;
                txtInfo.color = Color.white;
            }
        }
    }

	private string getTextureName(int code)
	{
		switch(code)
		{
			case 0:
				return "r0";
			case 1:
				return "r1";
			case 2:
				return "r2";
		}
		// Unknown codes give an empty sprite name.
		return string.Empty;
	}
	
}
