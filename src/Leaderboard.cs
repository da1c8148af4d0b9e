/*
 * Builds a ranking panel from a string of tab-separated entries, where each entry holds
 * comma-separated fields, and makes the panel visible. ShowLeaderboard adds a header row under the
 * panel and one prefab row per entry under the grid. Rows stay in place across calls until
 * ClearLeaderboard destroys them. Start wires the close button so that it hides the panel.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour {
	public UILabel 				TitleLabel;
	public GameObject 			CloseObject;
	public UIBetterGrid			LeaderboardGrid;
	public GameObject 			LeaderboardPrefab;

	/// <summary>
	/// Holds the header row created by ShowLeaderboard, so that ClearLeaderboard can destroy it
	/// separately, because it is not a child of the grid.
	/// </summary>
	private GameObject			TitleOBject = null;

	// Use this for initialization
	void Start () {
		CloseObject.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = Utility.RentetiaUtility.GetSystemMsg(167);
		UIEventListener.Get(CloseObject).onClick = onActiveFalse;
	}

	void onActiveFalse(GameObject go)
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears the leaderboard.
	/// </summary>
	public void ClearLeaderboard()
	{
		// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
		// and indexing by i reaches every row.
		for (int i = 0 ; i < LeaderboardGrid.transform.childCount ; i++) {
			Destroy(LeaderboardGrid.transform.GetChild(i).gameObject);
		}
		Destroy(TitleOBject);
		TitleOBject = null;
	}
	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	/// <param name="sTitle">S title.</param>
	/// <param name="sList">S list.</param>
	public void ShowLeaderboard(string sTitle, string sList, string sTheirAchievements)
	{
		string systemtitle1 = string.Empty;
		string systemtitle2 = string.Empty;
		string systemtitle3 = string.Empty;

		systemtitle1 = Utility.RentetiaUtility.GetSystemMsg(25246);
		systemtitle2 = Utility.RentetiaUtility.GetSystemMsg(25247);
		systemtitle3 = Utility.RentetiaUtility.GetSystemMsg(25248);

		TitleOBject = addLeaderboardPrefab(gameObject.transform, new Vector3(640f, -85f, 0f), systemtitle1, systemtitle2, systemtitle3, Color.green);

		int Position = 1;
		const int iGap = -45;
		TitleLabel.text = sTitle;
		// For example, "Ann,120\tBob,95" gives two rows, ranked 1 and 2, at y positions -45 and
		// -90.
		string[] strSplit = sList.Split('\t');
		for (int i=0; i<strSplit.Length; i++)
		{
			string[] parameters = strSplit[i].Split(',');
			// Entries with fewer than two fields are skipped. The rank comes from i+1, so a
			// skipped entry leaves a gap in the numbering, while Position keeps the rows
			// contiguous.
			if (parameters.Length >= 2)
			{
				addLeaderboardPrefab(LeaderboardGrid.transform, new Vector3(0f, iGap * Position, 0f), (i+1).ToString()+string.Empty , parameters[0], parameters[1], Color.white);
				Position++;
			}
		}

		//Your Achievements
		if (!string.IsNullOrEmpty(sTheirAchievements))
			addLeaderboardPrefab(LeaderboardGrid.transform, new Vector3(0f, iGap * Position, 0f), string.Empty, Lobby.BasicInfo.playerName, sTheirAchievements, Color.yellow);

		gameObject.SetActive(true);

		XMain.instance.DestroyLoading();
	}

	private GameObject addLeaderboardPrefab(Transform transform,Vector3 v3,string Places,string Players, string Achievement, Color color)
	{
		GameObject go = Instantiate(LeaderboardPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = v3;
		go.transform.localScale = Vector3.one;
		UILabel label = null;
		GameObject goChild = null;
		// Labels are matched by child name. Other children are ignored, and if a name is missing,
		// that field is never set.
		for (int i=0; i<go.transform.childCount; i++) 
		{
			goChild = go.transform.GetChild(i).gameObject;
			switch(goChild.name)
			{
			case "Places":
				label = goChild.GetComponent<UILabel>();
				label.alignment = NGUIText.Alignment.Center;
				label.text = Places;
				label.color = color;
				break;
			case "Players":
				label = goChild.GetComponent<UILabel>();
				label.text = Players;
				label.color = color;
				break;
			case "Achievement":
				label = goChild.GetComponent<UILabel>();
				label.text = Achievement;
				label.color = color;
				break;
			}
		}
		return go;
	}
}
