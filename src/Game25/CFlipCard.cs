/*
 * Drives one card's per-frame animations: a fade-in slide when dealt, a flip made by squashing the
 * sprite's X scale to zero, swapping its face and growing it back, and a fade-out slide. m_eStep
 * moves Idle → FadeIn → Ready → FlipFront → FlipBack → Show → FadeOut, and Reset returns it to
 * Idle. Each public setter acts only from one step and ignores calls in any other. When a phase
 * ends, the card reports to its page through OnDealFinish, OnFlipFinish or OnFadeOutFinish.
 * m_Mother must be assigned before Start, because Reset reads its atlas.
 */
using UnityEngine;

namespace Game25
{
	public class CFlipCard : MonoBehaviour
	{
		public enum enuStep
		{
			Idle,
			Ready,
			FlipFront,
			FlipBack,
			Show,
			FadeIn,
			FadeOut,
		}
		
		public UISprite m_Sprite;
        public UISprite m_SpFrame;
        public CFlipCardPage m_Mother;
		
		private	enuStep		m_eStep;
		/// <summary>
		/// X scale of the sprite during a flip: 1 is full width and 0 is edge-on.
		/// </summary>
		private	Vector2		m_v2Scale		= Vector2.one;
		private	Vector2		m_v2BasePos		= Vector2.zero;
		/// <summary>
		/// Working position for the slides, stepped 2 units per frame from m_v2BasePos.
		/// </summary>
		private	Vector2		m_v2TempPos;
		/// <summary>
		/// Value shown when the card lands face up; ChangeTarget turns it into an atlas and sprite
		/// name.
		/// </summary>
		private	int			m_iTarget;
		private	UIWidget	m_Widget;
		
		public bool isCollider	{ set { this.collider.enabled = value; } }
		public float _alpha
		{
			get 
			{ 
				if(m_Widget == null)m_Widget = this.GetComponent<UIWidget>();
				return m_Widget.alpha;
			}
			set
			{
				if(m_Widget == null)m_Widget = this.GetComponent<UIWidget>();
				m_Widget.alpha = value;
			}
		}
		
		void Start()
		{
			// Records the layout position set by the page so the slides can start and end relative
			// to it.
			m_v2BasePos = this.transform.localPosition;
			Reset();
		}
	    void Update()
		{
			switch(m_eStep)
			{
			case enuStep.FlipFront: // 正面
				// From 1 the scale reaches zero in about five frames; clamping makes the exact
				// equality below fire.
				m_v2Scale.x -= 0.2f;
				if(m_v2Scale.x <= 0)m_v2Scale.x = 0;
				m_Sprite.transform.localScale = m_v2Scale;
			    if(m_v2Scale.x == 0)
            	{
					// The face is swapped while the card is edge-on, so the change is not visible.
					ChangeTarget();
					m_eStep = enuStep.FlipBack;
				}
				break;
			case enuStep.FlipBack: // 背面
				m_v2Scale.x += 0.2f;
				if(m_v2Scale.x >= 1)m_v2Scale.x = 1;
				m_Sprite.transform.localScale = m_v2Scale;
			    if(m_v2Scale.x == 1)
            	{
					m_eStep = enuStep.Show;
					m_Mother.OnFlipFinish();
				}
				break;
			case enuStep.FadeIn:
				// Starts 10 units left of base and reaches it after 5 frames, while alpha needs
				// about 10 frames to reach 1.
				if(m_v2TempPos.x < m_v2BasePos.x) 
				{
					m_v2TempPos.x += 2;
					this.transform.localPosition = m_v2TempPos;
				}
				_alpha += 0.1f;
				if(_alpha >= 1)
				{
					_alpha = 1;
					m_eStep = enuStep.Ready;
					m_Mother.OnDealFinish();
				}
				break;
			case enuStep.FadeOut:
				// Slides 10 units right of base over 5 frames while alpha falls over about 10.
				if( m_v2TempPos.x < m_v2BasePos.x + 10)
				{
					m_v2TempPos.x += 2;
					this.transform.localPosition = m_v2TempPos;
				}
				_alpha -= 0.1f;
				if(_alpha <= 0)
				{
					Reset();
					m_Mother.OnFadeOutFinish();
				}
				break;
			}
		}
		
		public void Reset()
		{
			isCollider = false;
			
			m_Sprite.atlas = m_Mother.m_AtlasFlipCard;
			m_Sprite.spriteName = "card_back";
			
			_alpha = 0;
			m_SpFrame.alpha = 0;
			m_eStep = enuStep.Idle;
		}
		
		public void SetFlip(int iTarget, bool bFrame = false)
		{
			// Only a dealt card that has not flipped can flip, so repeated calls on a shown card
			// are ignored.
			if(m_eStep != enuStep.Ready)return;
			
			m_iTarget = iTarget;
			if(bFrame)m_SpFrame.alpha = 1;
			m_eStep = enuStep.FlipFront;
		}
		
		public void SetFadeIn()
		{
			if(m_eStep != enuStep.Idle)return;
			m_v2TempPos = new Vector2(m_v2BasePos.x - 10, m_v2BasePos.y);
			this.transform.localPosition = m_v2TempPos;
			m_eStep = enuStep.FadeIn;
		}
		
		public void SetFadeOut()
		{
			if(m_eStep != enuStep.Show)return;
			m_v2TempPos = m_v2BasePos;
			m_eStep = enuStep.FadeOut;
		}
		
		#region private function
		void ChangeTarget()
		{
			// Targets strictly between 50000 and 70000 take their sprite from item info, and an
			// unknown item gives an empty sprite name. Any other value is used as a sprite name on
			// the flip-card atlas, so 1000 becomes "1000".
			if(50000 < m_iTarget && m_iTarget < 70000)
			{
				if(XMain.instance != null)m_Sprite.atlas = m_Mother.m_AtlasCardItem;
				Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo(m_iTarget);
				if(itemInfo != null)
				{
					m_Sprite.spriteName = itemInfo.code;
				}
				else
				{
					m_Sprite.spriteName = string.Empty;
				}
			}
			else
			{
				m_Sprite.atlas = m_Mother.m_AtlasFlipCard;
				m_Sprite.spriteName = m_iTarget.ToString();
			}
		}
		#endregion
	}
}
