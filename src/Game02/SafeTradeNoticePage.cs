/*
 * Fills a notice panel's body, title and confirm-button caption from system messages when it
 * starts. Pressing the button hides the panel and calls CheckTransactionCondition on
 * m_TransRoomPage, so that field must be assigned before the first click.
 */
using UnityEngine;
using Utility;


namespace Game02
{
	public class SafeTradeNoticePage : MonoBehaviour {
		
		#region 远程交易保险
		
		
		[HideInInspector]
		public TransactionRoomPage	m_TransRoomPage;
		
		
		private void Start()
		{

			// The stored message holds literal backslash-n pairs, and these become real line
			// breaks here so the label wraps where the text intends.
			string Msg = RentetiaUtility.GetSystemMsg (102049).Replace( "\\n", "\n" );
			
			UILabel UILab = ((UILabel)base.transform.FindChild("Content").GetComponent<UILabel>());
			UILab.text = Msg;

			UILab = ((UILabel)base.transform.FindChild("TtileBG/Title").GetComponent<UILabel>());
			UILab.text = RentetiaUtility.GetSystemMsg (102050); // 安全交易須知
			
			
			Transform UIBtn = base.transform.FindChild( "SureBtn" );
			UIEventListener.Get( UIBtn.gameObject ).onClick = OnSureBtnClick;
			
			UILab = (UILabel)UIBtn.FindChild( "Caption" ).GetComponent<UILabel>();
			UILab.text = RentetiaUtility.GetSystemMsg (167); // 確定
			
			return;
		}
		
		private void OnSureBtnClick( GameObject Sender )
		{
			NGUITools.SetActive( this.gameObject, false );
			m_TransRoomPage.CheckTransactionCondition();
		}
		#endregion 
	}
}
