/*
 * Fills a notice list and an event list from downloaded web pages. LoadBulletin starts a coroutine
 * that, on a reload, clears earlier entries and then shows the loading indicator. It downloads the
 * notice page and turns each matching fragment into a systemPrefab item in systemGrid. It then
 * waits on a second coroutine that fills promotionGrid from the event page and, for language codes
 * other than 0, from leaderboard codes. The loading indicator is removed at the end or on a failed
 * download, and leaderboard items send a request to the server when clicked.
 */
using UnityEngine;
using System.Collections;

using Utility;
using Communication;

namespace Lobby
{
public class PanelBulletin : MonoBehaviour {

    public UIBetterGrid promotionGrid;
    public GameObject  promotionPrefab;

    public UIBetterGrid systemGrid;
    public GameObject systemPrefab;

    /// <summary>
    /// Caps the items per list only on the language code 0 path; the other path adds one item per
    /// fragment.
    /// </summary>
    private int maxBulletin = 6;
    
    
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Set after the first full load so that later loads remove the old items first.
    /// </summary>
    private bool isBulletinLoaded = false;
    public void LoadBulletin()
    {
        StartCoroutine(loadBulletin());
    }
    IEnumerator loadBulletin()
    {
        if (true == isBulletinLoaded)
        {
            // Object.Destroy is deferred to the end of the frame, so childCount stays the same
            // while this loop runs and the forward index still reaches every child.
            for ( int i = 0; i < systemGrid.transform.childCount; i++ )
            {
                Object.Destroy(systemGrid.transform.GetChild(i).gameObject);
            }

            for (int i = promotionGrid.transform.childCount-1; 0 <= i; i--)
            {
                Object.Destroy(promotionGrid.transform.GetChild(i).gameObject);
            }
        }
        XMain.instance.ShowLoading(true, 0, true);

        // The page address, the split marker and the address stored on each item all come from
        // system messages.
        string srcUrl   = Utility.RentetiaUtility.GetSystemMsg(25902);
        string parseUrl = Utility.RentetiaUtility.GetSystemMsg(25903);
        string destUrl  = Utility.RentetiaUtility.GetSystemMsg(25910);
        
        WWW download = new WWW(srcUrl);
        
        // Yielding the WWW object suspends the coroutine until the download finishes.
        while(!download.isDone)
        { 
            yield return download;
        }
        
        // A download error shows a message and ends the coroutine, so isBulletinLoaded is not set
        // and the event list is not loaded.
        if (string.IsNullOrEmpty(download.error) == false )
        {
            XMain.instance.DestroyLoading();
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12053), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            download.Dispose();
            download = null;
            yield break;
        }
		// For language code 0, the text before the first marker is ignored. Each later fragment is
		// split on double quotes, and the part between the first two quotes is cut at </a> with
		// its first character dropped. Example: abc">Notice</a> x" gives >Notice</a> x, then
		// >Notice, then Notice. Fragments with no quote are skipped.
		if (Utility.RentetiaUtility.languageCode == 0) {
			string[] parse1 = download.text.Split(new string[] { parseUrl }, System.StringSplitOptions.None);
			// A page with no marker ends the load without a message.
			if(parse1.Length < 2) {
				XMain.instance.DestroyLoading();
				download.Dispose();
				download = null;
				yield break;
			}
			
			int count = 0;
			for(int i=1;i<parse1.Length;i++) {
				string[] parse2 = parse1[i].Split('"');
				if(parse2.Length >= 2) {
					if(count < maxBulletin) {
						GameObject go = Instantiate(systemPrefab) as GameObject;
						go.transform.parent = systemGrid.transform;
						go.transform.localPosition  = new Vector3(0, 0, 0);
						go.transform.localScale     = new Vector3(1, 1, 1);
						go.GetComponentInChildren<UILabel>().text = parse2[1].Split(new string[] { "</a>" }, System.StringSplitOptions.None)[0].Substring(1);
						go.GetComponent<BulletinPromotionClick>().url = destUrl;
						count++;
					}
				}
			}
		} else {
			// Other languages decode the raw bytes as UTF-8 and take the text after each
			// news_title class up to the next </div>, trimmed.
			string downloadString = System.Text.Encoding.UTF8.GetString(download.bytes);	// 바이너리 ==> 문자열
			string[] parse1 = downloadString.Split(new string[] { "class=\"news_title\">" }, System.StringSplitOptions.None);
			int count = 0;
			for(int i=1;i<parse1.Length;i++) {
				GameObject go = Instantiate(systemPrefab) as GameObject;
				go.transform.parent = systemGrid.transform;
				go.transform.localPosition  = new Vector3(0, 0, 0);
				go.transform.localScale     = new Vector3(1, 1, 1);

				go.GetComponentInChildren<UILabel>().text = parse1[i].Split(new string[] { "</div>" }, System.StringSplitOptions.None)[0].Trim();
				go.GetComponent<BulletinPromotionClick>().url = destUrl;
				count++;
			}
		}
		systemGrid.SortBasedOnScrollMovement();
		systemGrid.WrapContent();
		download.Dispose();
		download = null;

        // The event list is filled before the grids are laid out and the flag is set; if that
        // coroutine stops on an error, this one still continues.
        yield return StartCoroutine(loadBulletin_EventText());
        // The promotion grid gets a fixed item size of 126 before it is laid out.
        promotionGrid.itemSize = 126;
        promotionGrid.SortBasedOnScrollMovement();
        promotionGrid.WrapContent();

        isBulletinLoaded = true;
        XMain.instance.DestroyLoading();

		// The NewAnnouncement preset is applied only for language code 18, and only if that
		// component is on this object.
		if (Utility.RentetiaUtility.languageCode == 18)
		{
			NewAnnouncement ann = gameObject.GetComponent<NewAnnouncement>();
			if(null != ann)
				ann.setNewsPreset();
		}
    }
    /// <summary>
    /// Uses the same download and language code 0 parsing as loadBulletin, but puts items into
    /// promotionGrid with green labels and takes the item address from a different system message.
    /// </summary>
    IEnumerator loadBulletin_EventText()
    {
        string srcUrl   = Utility.RentetiaUtility.GetSystemMsg(25904);
        string parseUrl = Utility.RentetiaUtility.GetSystemMsg(25903);
        string destUrl  = Utility.RentetiaUtility.GetSystemMsg(25911);
        
        WWW download = new WWW(srcUrl);
        
        while( !download.isDone )
        { 
            yield return download;
        }
        
        if (string.IsNullOrEmpty(download.error) == false )
        {
            XMain.instance.DestroyLoading();
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12053), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            download.Dispose();
            download = null;
            yield break;
        }

		if (Utility.RentetiaUtility.languageCode == 0) {
			string[] parse1 = download.text.Split(new string[] { parseUrl }, System.StringSplitOptions.None);

			if(parse1.Length < 2)
			{
				XMain.instance.DestroyLoading();
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12053), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				download.Dispose();
				download = null;
				yield break;
			}
			
			int count = 0;
			for(int i=1;i<parse1.Length;i++) {
				string[] parse2 = parse1[i].Split('"');
				if(parse2.Length >= 2) 
				{
					if(count < maxBulletin) 
					{
						GameObject go = Instantiate(systemPrefab) as GameObject;
						go.transform.parent = promotionGrid.transform;
						go.transform.localPosition  = new Vector3(0, 0, 0);
						go.transform.localScale     = new Vector3(1, 1, 1);
						UILabel label= go.GetComponentInChildren<UILabel>();
						label.text = parse2[1].Split(new string[] { "</a>" }, System.StringSplitOptions.None)[0].Substring(1);
						label.color = Color.green;
						go.GetComponent<BulletinPromotionClick>().url = destUrl;
						count++;
					}
				}
			}
		} 
		else 
		{
			// Each comma-separated code becomes a clickable item, added before the news items. A
			// code that parses as yyyyMMdd fills the title template with that day and the day
			// seven days later, both as yyyy/MM/dd; any other code leaves the template unchanged.
			string[] sArrLeaderboard = Utility.RentetiaUtility.EscapeURLGetString("10Leaderboard").Split(new char[]{','});
			for(int i=0 ; i < sArrLeaderboard.Length ; ++i)
			{
				//리더보드 코드 들어옴
				GameObject go = Instantiate(systemPrefab) as GameObject;
				go.transform.parent = promotionGrid.transform;
				go.transform.localPosition  = new Vector3(0, 0, 0);
				go.transform.localScale     = new Vector3(1, 1, 1);
				UILabel label = go.GetComponentInChildren<UILabel>();

				//리더보드 제목 셋팅

				const string form = "yyyyMMdd";
				string sLeaderboard = Utility.RentetiaUtility.GetSystemMsg(25312);
				System.DateTime dtLeaderboard;
				if(System.DateTime.TryParseExact(sArrLeaderboard[i], form, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtLeaderboard))
				{
					sLeaderboard = string.Format(sLeaderboard,
						dtLeaderboard.ToString("yyyy/MM/dd"),
						dtLeaderboard.AddDays(7).ToString("yyyy/MM/dd"));
				}

				label.text = sLeaderboard;
				label.color = Color.green;

				//리더보드 클릭할 때, 뛰워줄 정보
				go.name = sArrLeaderboard[i];
				//리더보드 클릭할 때 Sound 출력을 위한 설정 Start
				Destroy(go.GetComponent<BulletinPromotionClick>());
				// The click component is replaced by a UIButton with the item as its tween target.
				// The code stays in go.name so that ClickBackOpenLeaderboard can read it back.
				go.AddComponent("UIButton");
				go.GetComponent<UIButton>().tweenTarget = go;
				UIEventListener.Get(go).onClick = ClickBackOpenLeaderboard;
				//리더보드 클릭할 때 Sound 출력을 위한 설정 End
			}

			string downloadString = System.Text.Encoding.UTF8.GetString(download.bytes);	// 바이너리 ==> 문자열
			string[] parse1 = downloadString.Split(new string[] { "class=\"news_title\">" }, System.StringSplitOptions.None);
			int count = 0;
			for(int i=1;i<parse1.Length;i++) 
			{
				GameObject go = Instantiate(systemPrefab) as GameObject;
				go.transform.parent = promotionGrid.transform;
				go.transform.localPosition  = new Vector3(0, 0, 0);
				go.transform.localScale     = new Vector3(1, 1, 1);
				UILabel label = go.GetComponentInChildren<UILabel>();
				label.text = parse1[i].Split(new string[] { "</div>" }, System.StringSplitOptions.None)[0].Trim();
				label.color = Color.green;
				go.GetComponent<BulletinPromotionClick>().url = destUrl;
				count++;
			}
		}
    }
    /// <summary>
    /// Hands control back to the launch bar's bulletin handler, passing null.
    /// </summary>
    public void onClickBack()
    {
        XMain.instance.lobby.launchBar.onClickBulletin(null);
    }
	/// <summary>
	/// Clears the leaderboard panel, then sends the request only if the clicked item's name parses
	/// as an int; the loading indicator is shown in either case.
	/// </summary>
	public void ClickBackOpenLeaderboard(GameObject gameObject)
	{
		Debug.Log("ClickBackOpenLeaderboard " + gameObject.name);
		Leaderboard objLeaderboard = XMain.instance.lobby.launchBar.root.panelLeaderboard.GetComponent<Leaderboard>();
		objLeaderboard.ClearLeaderboard();

		int nLeaderboardCode = 0;
		if(int.TryParse(gameObject.name, out nLeaderboardCode))
		{
			XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] {
					new byte[] { (byte)0, (byte)15, (byte)16 },
					ServiceHardSocket.intto4BytesR(nLeaderboardCode)
			}));
		}
		XMain.instance.ShowLoading(true, 0, true);
	}
}
}
