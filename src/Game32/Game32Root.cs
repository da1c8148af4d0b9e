namespace Game32
{
using Public;
using UnityEngine;

// Game32's scene root ("Game32"): the test-mode switch, its pages (0 main game, 1 double-up) and the game panel
public class Game32Root : MonoBehaviour
{
	public static bool bTestMode = false;
	public static Game32Root GetInstance { get; private set; }

	public CGameControlMgr cGameControlMgr;
	public GameObject[] pages;
	[HideInInspector]
	public bool isReceiveResult;
	[HideInInspector]
	public int currentPage;

	void Awake ()
	{
		GetInstance = this;
	}

	void OnDestroy ()
	{
		if (GetInstance == this) {
			GetInstance = null;
		}
	}

	// shows page; bHideOthers turns the other pages off (a page that fades itself out passes false)
	public static void ChangePage (int page, bool bHideOthers)
	{
		Game32Root root = GetInstance;
		root.currentPage = page;
		for (int i = 0; i < root.pages.Length; i++) {
			if (i == page) {
				root.pages [i].SetActive (true);
			} else if (bHideOthers) {
				root.pages [i].SetActive (false);
			}
		}
	}
}

}
