/*
 * Draws one history row: a round number, three sprites named after their values, a total and a
 * result label. Result codes 0, 1 and 2 each pick a message and one color that is shared by the
 * result and total labels.
 */
using UnityEngine;

namespace Game27
{
public class ResultUnit : MonoBehaviour
{
	public UILabel		m_txtRound;
	public UILabel		m_txtTotalPoint;
	public UILabel		m_txtResult;
	
	public UISprite[]	m_sprSi = new UISprite[3];
	
	public void Start()
	{
		if (m_txtResult != null)
		{
			m_txtResult.width = 85;
		}
	}
	
	public void setRound(int round)
	{
		// D2 pads to two digits, so 7 shows as 07.
		m_txtRound.text = round.ToString("D2");
	}
	
	/// <summary>
	/// Passes round 0, which leaves the round label as it is.
	/// </summary>
	public void setUI(int si1, int si2, int si3, int totalPoint, int result)
	{
		setUI(0, si1, si2, si3, totalPoint, result);
	}
		
	public void setUI(int round, int si1, int si2, int si3, int totalPoint, int result)
	{
		if (round > 0)
		{
			m_txtRound.text 		= round.ToString("D2");
		}
		
		// The sprite name is si followed by the value, so 4 becomes si4.
		m_sprSi[0].spriteName 	= "si" + si1;
		m_sprSi[1].spriteName 	= "si" + si2;
		m_sprSi[2].spriteName 	= "si" + si3;
		
		// A total of zero or less shows as blank.
		if (totalPoint <= 0)
		{
			m_txtTotalPoint.text 	= string.Empty;
		}
		else
		{
			m_txtTotalPoint.text 	= totalPoint.ToString();
		}
		
		// A negative code blanks the text and leaves the colors unchanged.
		if (result < 0)
		{
			m_txtResult.text 		= string.Empty;
		}
		
		if (result == 2)
		{
			// Message text comes from the system message lookup by fixed id.
			m_txtResult.text 		= Utility.RentetiaUtility.GetSystemMsg(994);
			m_txtResult.color 		= new Color32(255, 0, 0, 255);

			m_txtTotalPoint.color	= new Color32(255, 0, 0, 255);
		}
		else if (result == 1)
		{
			m_txtResult.text 		= Utility.RentetiaUtility.GetSystemMsg(995);
			m_txtResult.color 		= new Color32(  0, 255, 0, 255);
			
			m_txtTotalPoint.color	= new Color32(  0, 255, 0, 255);
		}
		else if (result == 0)
		{
			m_txtResult.text 		= Utility.RentetiaUtility.GetSystemMsg(996);
			m_txtResult.color 		= new Color32(255, 200, 0, 255);
			
			m_txtTotalPoint.color	= new Color32(255, 200, 0, 255);
		}
	}
}
}
