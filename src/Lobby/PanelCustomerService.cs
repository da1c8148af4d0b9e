/*
 * Shows the customer-service chat. Server messages become label rows under a UITable, and the
 * player's typed question is sent as a byte packet. The panel's GameObject can be inactive or
 * destroyed, so incoming messages and displayed history live in the static queues msgsFromServer
 * and colorsFromServer, kept in step with one color per message. rcvMsgFromServer either adds a
 * row to an active panel, or queues the message and raises the unread count on the launch bar.
 * Start drains the queues into rows and zeroes that count, and OnDestroy moves every row back into
 * the queues so they reappear next time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lobby
{
	public class PanelCustomerService : MonoBehaviour
	{
		[SerializeField]
		UITable table;

		[SerializeField]
		GameObject prefabTextTime;

		[SerializeField]
		GameObject prefabTextPlayer;

		[SerializeField]
		GameObject prefabTextService;

		[SerializeField]
		UIInput input;

		[SerializeField]
		UIScrollBar scrollBar;

		[SerializeField]
		private GameObject btnBilkReport;

		/// <summary>
		/// Paired with colorsFromServer by position; each enqueue and dequeue in this class touches
		/// both, so the nth message keeps the nth color.
		/// </summary>
		static Queue<string> msgsFromServer = new Queue<string>();
		static Queue<Color> colorsFromServer = new Queue<Color>();
		/// <summary>
		/// Unread count shown on the launch bar; raised for each message queued while the panel is
		/// not showing, and zeroed when the panel starts or Clear runs.
		/// </summary>
		static int launchBarNum = 0;
		/// <summary>
		/// Running suffix used to name rows; see addServerMsg2UI.
		/// </summary>
		static int displayCount = 0;

		void Start()
		{
			while ( msgsFromServer.Count > 0 )
			{
				string msg = msgsFromServer.Dequeue();
				Color color = colorsFromServer.Dequeue();
				addServerMsg2UI(msg, color);
			}
			// The queued messages are now on screen, so the unread badge goes back to zero.
			launchBarNum = 0;
			updateNumbers();

			// 監聽表格更新事件
			table.onReposition += OnRespoition;

			// 第一次開啟服務時，清除啟動條夾帶的數字
			if( !PlayerPrefs.HasKey("AlreadyUseCustomerService") )
			{
				// Only the presence of this key is checked in this class; the stored value is not
				// read.
				PlayerPrefs.SetInt("AlreadyUseCustomerService",1);
				PlayerPrefs.Save();

				if( !XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null )
					XMain.instance.lobby.launchBar.stopCustomerServiceHint();
			}

			if( btnBilkReport )
				btnBilkReport.SetActive( false );

			UILabel _label = null;
			// 客服電話
			GameObject goPhoneAndFax = transform.FindChild("PhoneAndFax").gameObject;
			if( goPhoneAndFax != null )
			{
				_label = goPhoneAndFax.GetComponent<UILabel>();
				_label.text = Utility.RentetiaUtility.GetSystemMsg( 250008 );
			}
		}

		void OnRespoition()
		{
			if( table.transform.childCount > 0 )
			{
				Transform tran = table.transform.GetChild( table.transform.childCount-1 );
				if( tran == null )
					return ;
				
				UIWidget w = tran.GetComponent<UIWidget>();

				if( w == null )
					return ;

				// Bottom edge of the newest row below the table origin. For example, a row at y =
				// -300 with height 50 gives 350, which is past 340, so the view jumps to the end.
				float dy = Mathf.Abs( tran.localPosition.y ) + w.localSize.y;

				if( dy > 340f )
					scrollBar.value = 1f;
			}
		}

		void OnDestroy()
		{
			table.onReposition -= OnRespoition;

			// Messages still queued are turned into rows first, so the loop below saves them
			// together with the displayed ones, in display order.
			while ( msgsFromServer.Count > 0 )
			{
				string msg = msgsFromServer.Dequeue();
				Color color = colorsFromServer.Dequeue();
				addServerMsg2UI(msg, color);
			}

			while ( table.transform.childCount > 0 ) 
			{
				// Always takes the first child, oldest row first, so the queues refill in the
				// order Start will replay them.
				Transform tran = table.transform.GetChild(0);
				UILabel label = tran.GetComponent<UILabel>();
				string str = label.text;
				Color ccc = label.color;
				msgsFromServer.Enqueue(str);
				colorsFromServer.Enqueue(ccc);
				// DestroyImmediate removes the child at once and lowers childCount; a deferred
				// Destroy would leave the loop on the same child.
				GameObject.DestroyImmediate( tran.gameObject );
			}
		}

		public void addServerMsg2UI(string msg, Color a_color)
		{
			// Once XMain is destroyed or the lobby is gone, the message is dropped without a row.
			if(XMain.isDestroy || XMain.instance.lobby == null )
				return ;

			GameObject go = Instantiate(prefabTextService) as GameObject;
			// Zero-padded to eight digits so that name order matches arrival order; for example, 9
			// becomes 00000009 and sorts before 00000010.
			go.name = displayCount.ToString("D8");
			++displayCount;
			go.transform.parent = table.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.GetComponent<UILabel>().text = msg;
			go.GetComponent<UILabel>().color = a_color;

			updateTable();
		}

		public void SendQuestion()
		{
			if( string.IsNullOrEmpty( input.value ) )
				return ;
			
			if( XMain.isDestroy )
				return ;

			string question = input.value;
			Utility.RentetiaUtility.CheckStopTalk( ref question );
			
			// The packet is the two bytes 0 and 29 followed by the question as UTF-16
			// little-endian text. If send reports failure, the input is kept so it can be sent
			// again.
			if( !XMain.instance.send( Communication.ServiceHardSocket.mergeArray( new byte[][]{new byte[]{0,29}, System.Text.Encoding.Unicode.GetBytes(question)} ) ) )
				return ;

			input.value = string.Empty;

			updateTable();
		}

		public void onClickBilkReport()
		{
			PanelBilkReport.Open( string.Empty, null );
		}

		private void updateTable()
		{
			// Once more than 50 rows exist, the oldest row is removed; only one row goes per call.
			if(table.transform.childCount > 50)
			{
				GameObject.DestroyImmediate( table.transform.GetChild(0).gameObject );
			}
			
			table.repositionNow = true;
		}

		public void onClickBack()
		{
			if( XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null )
				XMain.instance.lobby.launchBar.switchCustomerService(null);
		}
		
		public static void updateNumbers()
		{
			if( !XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
			{
				int num = launchBarNum;
				XMain.instance.lobby.launchBar.setCustomerServiceNumber(num);
			}
		}
		
		public static void addLaunchBarNumber()
		{
			launchBarNum = launchBarNum+1;
			updateNumbers();
		}

		/// <summary>
		/// Bytes 2 to 4 are red, green and blue in 0–255, and UTF-16 text starts at byte 5; earlier
		/// bytes are not read. Returns false only when XMain is destroyed or the lobby is missing.
		/// </summary>
		public static bool rcvMsgFromServer( ref byte[] Data )
		{		
			if( XMain.isDestroy || XMain.instance.lobby == null )
				return false;

			// 解析客服訊息
			Color color = new Color( Data[2]/255f, Data[3]/255f, Data[4]/255f );
			string msg = Public.TextTool.safeGetUTF16String(Data,5,Data.Length-5);
			// The fixed service prefix is swapped for the localized system message 250011.
			if( msg.Contains("【線上客服】：") )
			{
				msg = msg.Replace( "【線上客服】：", Utility.RentetiaUtility.GetSystemMsg(250011) );
			}
			else if( msg.Contains("請於") && msg.Contains("秒後再使用") )
			{
				// Both fixed phrases are stripped, and the remaining text is inserted into the
				// format of system message 250012.
				msg = msg.Replace( "請於", string.Empty );
				msg = msg.Replace( "秒後再使用", string.Empty );
				msg = string.Format( Utility.RentetiaUtility.GetSystemMsg(250012), msg );
			}
			
			if(XMain.instance.lobby.panelCustomerService != null && XMain.instance.lobby.panelCustomerService.activeSelf)
			{
				PanelCustomerService panelCustom = XMain.instance.lobby.panelCustomerService.GetComponent<PanelCustomerService>();
				if( panelCustom == null )
					return true;
				
				panelCustom.addServerMsg2UI( msg, color );
				return true;
			}
			else
			{
				// When the panel is inactive or absent, the message is queued for the next Start
				// and the launch-bar count is bumped.
				msgsFromServer.Enqueue(msg);
				colorsFromServer.Enqueue(color);
				addLaunchBarNumber();
				return true;
			}
		}

		/// <summary>
		/// Resets history to two system messages (21171, 21172) in color (255, 215, 0) scaled to
		/// 0–1, and zeroes both counters; the launch bar display is not refreshed here.
		/// </summary>
		public static void Clear()
		{
			msgsFromServer.Clear();
			colorsFromServer.Clear();
			
			msgsFromServer.Enqueue( Utility.RentetiaUtility.GetSystemMsg(21171) );
			colorsFromServer.Enqueue( new Color(255f/255f, 215f/255f, 0) );
			msgsFromServer.Enqueue( Utility.RentetiaUtility.GetSystemMsg(21172) );
			colorsFromServer.Enqueue( new Color(255f/255f, 215f/255f, 0) );
			launchBarNum = 0;
			displayCount = 0;
		}
	}
}
