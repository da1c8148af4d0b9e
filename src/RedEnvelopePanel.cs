/*
 * Switches a panel between three states by toggling the exchange button, the exchange page and the
 * back button, so only one of them is active at a time. Back clicks are forwarded to the lobby's
 * basic info.
 */
using UnityEngine; 
using Utility;

public class RedEnvelopePanel : MonoBehaviour {

	public GameObject exchangeBtn;
	public GameObject exchangePage;
	public GameObject backBtn;

	public UILabel currentPoint;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(backBtn).onClick = onClickBack;
		// Starts with only the exchange button shown.
		onClickExchangeCancel();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void onClickBack(GameObject go ){
		// Each check drops the click quietly while XMain is flagged destroyed or when the lobby or
		// its basicInfo is null.
		if(XMain.isDestroy){
			return;
		}
		if(XMain.instance.lobby == null){
			return;
		}
		if(XMain.instance.lobby.basicInfo == null){
			return;
		}
		XMain.instance.lobby.basicInfo.onClickBack(go);
	}

	public void onClickExchangeBtn(){
		exchangeBtn.SetActive(false);
		exchangePage.SetActive(true);
		backBtn.SetActive(false);
	}

	public void onClickExchangeCancel(){
		exchangeBtn.SetActive(true);
		exchangePage.SetActive(false);
		backBtn.SetActive(false);
	}

	public void ShowBack(){
		exchangeBtn.SetActive(false);
		exchangePage.SetActive(false);
		backBtn.SetActive(true);
	}
}
