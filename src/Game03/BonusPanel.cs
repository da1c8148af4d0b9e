/*
 * Shows a bonus amount in one of three styles (x, w or logo). It fades the panel out and then
 * deactivates it. init centers each style's "Word_1" sprite and hides the panel. show picks the
 * style, sets the number and restarts the animation and effect objects. hide only starts the alpha
 * tween and stops the effects, and the panel is deactivated later in onTweenAlphaFinish.
 */
using UnityEngine;

namespace Game03{
	public class BonusPanel : MonoBehaviour {

		public ImageNumber m_imgNumber;
		
		public GameObject m_goX;
		public GameObject m_goW;
		public GameObject m_goLogo;
		
		public UIWidget m_widBonusPanel;
		
		public TweenAlpha m_taBonusPanel;
		public Animation m_aniBonusLayer;
		
		public GameObject m_goPsLight;
		public GameObject m_goPsCoin;

		public void init(){
			Transform xWord = m_goX.transform.FindChild("Word_1").gameObject.transform;
			// Only x is zeroed, centering the word horizontally while keeping its vertical offset.
			xWord.localPosition = new Vector3(0, xWord.localPosition.y, 0);
			xWord.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			
			Transform wWord = m_goW.transform.FindChild("Word_1").gameObject.transform;
			wWord.localPosition = new Vector3(0, wWord.localPosition.y, 0);
			wWord.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			
			Transform logoWord = m_goLogo.transform.FindChild("Word_1").gameObject.transform;
			logoWord.localPosition = new Vector3(0, logoWord.localPosition.y, 0);
			logoWord.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			
			this.gameObject.SetActive(false);
		}
		
		public void show(int style,int num){
			setStyle(style,num);
			
			this.gameObject.SetActive(true);
			// Alpha is reset to 1 because an earlier hide tween leaves it at 0.
			m_widBonusPanel.alpha = 1.0f;
			m_aniBonusLayer.Play();
			m_goPsLight.SetActive(true);
			m_goPsCoin.SetActive(true);
		}
		
		public void hide(){
			// The tween restarts from its beginning with 1 to 0 set each time, so repeated hides
			// fade from full opacity.
			m_taBonusPanel.ResetToBeginning();
			m_taBonusPanel.from = 1.0f;
			m_taBonusPanel.to = 0.0f;
			m_taBonusPanel.PlayForward ();
			
			m_aniBonusLayer.Stop();
			
			m_goPsLight.SetActive(false);
			m_goPsCoin.SetActive(false);
		}
		
		/// <summary>
		/// This is the only place the panel is deactivated after a fade, so it must run when the
		/// alpha tween ends.
		/// </summary>
		public void onTweenAlphaFinish(){
			this.gameObject.SetActive(false);
		}

		//1.x 2.w 3.logo
		public void setStyle(int style,int num){
			// A style other than 1, 2 or 3 leaves the current style objects as they were, but the
			// number is still updated.
			if(style==1){
				m_goX.SetActive(true);
				m_goW.SetActive(false);
				m_goLogo.SetActive(false);
			}else if(style==2){
				m_goW.SetActive(true);
				m_goX.SetActive(false);
				m_goLogo.SetActive(false);
			}else if(style==3){
				m_goLogo.SetActive(true);
				m_goX.SetActive(false);
				m_goW.SetActive(false);
			}
			m_imgNumber.setNumber( num );
		}
	}
}
