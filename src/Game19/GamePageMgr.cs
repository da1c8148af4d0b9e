/*
 * Runs the scratch-card page of Game19: choosing a scratch size, scratching, sending an exchange,
 * showing the result and resetting. Size buttons set the cursor and the static scratch state
 * shared through Scratch, and a press on this object starts or stops scratching. The exchange
 * button plays a sound, and Update sends the exchange once that sound ends. ExchangeSuccess
 * reveals every card and starts the message tween, after which Update blinks the message for three
 * seconds and OnExchangeFinished restores the cards and switches the page back. The active one of
 * the fruit and WuKong card sets decides which items are touched.
 */
using UnityEngine;
using Game19;
using Utility;
using Lobby;

namespace Game19
{
public class GamePageMgr : MonoBehaviour
{
	const float m_PinPongTm = 0.5f;
	const float m_MsgDurationTm = 3f;
	public Game19 m_Game19;
	public UILabel m_Message;
	public GameObject m_FruitGame;
	public GameObject m_WuKongGame;
	public GameItemMgr[] m_AllFruitItem;
	public GameItemMgr[] m_AllWuKongItem;
	public UIButton m_ExchangeBtn;
	public UISprite m_Cursor;
	public UISprite[] m_AllSizeBtn;
	public TweenPosition m_MessagePosition;
	/// <summary>
	/// Start lowers m_To's alpha, and the message colour fades back and forth between these two.
	/// </summary>
	Color m_To = Color.white, m_From = Color.white;
	bool m_bPlayMsgAni = false;
    bool m_bPlayExchangeSound = false;
    /// <summary>
    /// m_Factor is +1 or -1 and sets whether the blink timer counts up or down.
    /// </summary>
    float m_Factor, m_MsgElapseTm, m_PingPongElapseTm;

	// Use this for initialization
	void Start ()
	{
		m_To.a = 0.376f;
		m_Factor = 1;
		for (int i = 0; i < m_AllSizeBtn.Length; ++i)
			UIEventListener.Get( m_AllSizeBtn[i].gameObject ).onClick = OnSizeBtnClick;
		UIEventListener.Get( m_ExchangeBtn.gameObject ).onClick = OnExchangeBtnClick;
		UIEventListener.Get( gameObject ).onPress = OnItemPress;
		// Scratch keeps its game reference in a static field, so every card shares this one.
		Scratch.m_Game19 = m_Game19;
	}

	// Update is called once per frame
	void Update ()
	{
		// Records the cursor each frame while scratching, so the next frame can draw a line from
		// it.
		if ( Scratch.GetScratchStatus() )
			Scratch.SetPrePos( UICursor.instance.transform.localPosition );
		// UICursor.Clear in ExchangeSuccess leaves the cursor without an atlas; once the message
		// is over, this reselects the first size button.
		if ( null == m_Cursor.atlas && !m_bPlayMsgAni )
			OnSizeBtnClick( m_AllSizeBtn[0].gameObject );

		// Blinking begins only after the position tween has finished and disabled itself, and the
		// 3-second timer counts only from then.
		if ( m_bPlayMsgAni && !m_MessagePosition.enabled )
		{
			UIWidget widget = m_Message.GetComponent<UIWidget>();
			m_MsgElapseTm += Time.deltaTime;
			m_PingPongElapseTm += Time.deltaTime * m_Factor;
			if ( m_PingPongElapseTm > m_PinPongTm ||
				m_PingPongElapseTm <= 0 )
			{
				// The timer is reflected back into range and its direction flips. For example,
				// 0.52 becomes 0.48 counting down, and a negative value becomes its absolute value
				// counting up.
				m_Factor *= -1;
				if ( m_PingPongElapseTm > m_PinPongTm )
					m_PingPongElapseTm = m_PinPongTm - ( m_PingPongElapseTm % m_PinPongTm );
				else if ( m_PingPongElapseTm < 0 )
					m_PingPongElapseTm = Mathf.Abs( ( m_PingPongElapseTm % m_PinPongTm ) );
				else
					m_PingPongElapseTm = 0.1f;
			}
			widget.color = Color.Lerp( m_From, m_To, m_PingPongElapseTm / m_PinPongTm );

			if ( m_MsgElapseTm >= m_MsgDurationTm )
				OnExchangeFinished();
		}

        if (m_bPlayExchangeSound)
        {
            // Waits for the rasp sound to end before sending; 0 stands for the fruit game and 1
            // for the other one.
            if (!m_Game19.m_SoundPlayer.isPlaying)
            {
                m_bPlayExchangeSound = false;
                m_Game19.SendExchange(m_FruitGame.gameObject.activeSelf ? 0 : 1);
            }
        }
	}

	void OnItemPress( GameObject Sender, bool bPress )
	{
		Scratch.SetScratchStatus( bPress );
		if ( !bPress )
			Scratch.ResetPrePos();
		else
			Scratch.SetPrePos( UICursor.instance.transform.localPosition );
	}

	void OnSizeBtnClick( GameObject Sender )
	{
		for ( int i = 0; i < m_AllSizeBtn.Length; ++i )
		{
			if ( m_AllSizeBtn[i].name.Equals( Sender.name ) )
			{
				// The chosen button gets its name plus "2" and the rest get their name plus "1".
				// The cursor uses the name plus "3", and the scratch radius is half the button
				// width, e.g. a width of 40 gives 20.
				m_AllSizeBtn[i].spriteName = Sender.name + "2";
				Scratch.SetScratchStatus( true );
				UICursor.Set( m_AllSizeBtn[i].atlas, Sender.name + "3" );
				Scratch.SetScratchSize( m_AllSizeBtn[i].width / 2 );
			}
			else
			{
				m_AllSizeBtn[i].spriteName = m_AllSizeBtn[i].name + "1";
			}
		}
		m_Game19.PlayerSound( SoundName.CoinSize );
	}

	void OnExchangeBtnClick( GameObject Sender )
	{
		Scratch.SetScratchStatus( false );
		Scratch.SetDefaultSize();
		m_Game19.PlayerSound( SoundName.Rasp );
        m_bPlayExchangeSound = true;
        SetButtonStatus( false );
	}

	void ScratchAllItem( GameObject Sender )
	{
		if ( m_FruitGame.gameObject.activeSelf )
		{
			for ( int i = 0; i < m_AllFruitItem.Length; ++i )
				m_AllFruitItem[i].m_Scratch.AutoScratch();
		}
		else if ( m_WuKongGame.gameObject.activeSelf )
		{
			for ( int i = 0; i < m_AllWuKongItem.Length; ++i )
				m_AllWuKongItem[i].m_Scratch.AutoScratch();
		}
	}

	public void OpenLotteryGame( int Type )
	{
		// Any other Type is ignored.
		if ( 0 == Type || 1 == Type )
		{
			m_Game19.SwitchGamePage();
			m_FruitGame.SetActive( 0 == Type ? true : false );
			m_WuKongGame.SetActive( 0 == Type ? false : true );
		}
	}

	public void SetFruitData( int Index, int Prize, string ItemName )
	{
		if ( Index >= 0 && Index < m_AllFruitItem.Length )
			m_AllFruitItem[ Index ].SetFruitItemData( Prize, ItemName );
	}

	public void SetWuKongLuckyNum( int LuckyNumA, int LuckyNumB )
	{
		m_AllWuKongItem[0].SetWuKongLuckyNumData( LuckyNumA, LuckyNumB );
	}

	public void SetWuKongPlayerData( int Index, WuKongData Data )
	{
		// Index 0 is not accepted here; SetWuKongLuckyNum writes that slot.
		if (Index > 0 && Index < m_AllWuKongItem.Length )
			m_AllWuKongItem[ Index ].SetWuKongPlayerNumData( Data );
	}

	public void ExchangeSuccess( int Prize, int ItemIndex )
	{
		UICursor.Clear();
		m_Message.text = string.Empty;
		m_Game19.StopPlayBGSound();
		// Every card of the active set is cleared so the result shows in full.
		ScratchAllItem( null );
		// Both zero means nothing was won. Otherwise the prize amount, formatted with group
		// separators, and the item name, looked up as 60000 plus the index, are each added when
		// positive and joined by a space.
		if ( 0==Prize && 0 == ItemIndex )
		{
			m_Message.text = RentetiaUtility.GetSystemMsg( 558 );
			m_Game19.PlayerSound( SoundName.NoAward );
		}
		else
		{
			if ( Prize > 0 ) 
                m_Message.text = RentetiaUtility.GetSystemMsg(119001) + " " + string.Format("{0:N0}", Prize) + " " + RentetiaUtility.GetSystemMsg( 252 );
			if ( ItemIndex > 0 )
			{
				if ( Prize > 0 ) m_Message.text += " ";
                m_Message.text += RentetiaUtility.GetSystemMsg(119001) + " " + ItemInfo.getItemInfo(60000 + ItemIndex).itemName + " " + RentetiaUtility.GetSystemMsg(134);
			}
			m_Game19.PlayerSound( SoundName.Award );
		}
		NGUITools.SetActive( m_MessagePosition.gameObject, true );
		m_bPlayMsgAni = true;
		m_MessagePosition.ResetToBeginning();
		m_MessagePosition.PlayForward();
	}

	void OnExchangeFinished()
	{
		m_MsgElapseTm = 0;
		m_PingPongElapseTm = 0;
		NGUITools.SetActive( m_MessagePosition.gameObject, false );
		m_bPlayMsgAni = false;
		m_Message.text = string.Empty;
		// Puts the message back at the tween's start for the next run.
		m_MessagePosition.transform.localPosition = m_MessagePosition.from;
        m_ExchangeBtn.SetState(UIButtonColor.State.Disabled, true);
        m_ExchangeBtn.GetComponent<BoxCollider>().enabled = false;

		// Cards are restored from their saved original textures so the page can be scratched
		// again.
		if ( m_FruitGame.gameObject.activeSelf )
		{
			for ( int i = 0; i < m_AllFruitItem.Length; ++i )
                m_AllFruitItem[i].m_Scratch.Restore();
		}
		else if ( m_WuKongGame.gameObject.activeSelf )
		{
			for ( int i = 0; i < m_AllWuKongItem.Length; ++i )
                m_AllWuKongItem[i].m_Scratch.Restore();
		}
        m_ExchangeBtn.SetState(UIButtonColor.State.Normal, true);
        m_ExchangeBtn.GetComponent<BoxCollider>().enabled = true;
		m_Game19.SwitchGamePage();
		m_Game19.PlayBGSound();
        SetButtonStatus( true );
	}

   void SetButtonStatus( bool bEnable )
   {
      m_ExchangeBtn.SetState( bEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true );
      m_ExchangeBtn.GetComponent<BoxCollider>().enabled = bEnable;
      for ( int i = 0; i < m_AllSizeBtn.Length; ++i )
         m_AllSizeBtn[ i ].GetComponent<BoxCollider>().enabled = bEnable;
   }
}
}
