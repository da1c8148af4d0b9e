/*
 * Decodes a history of hands, one byte per hand, into five tallies and a RoadRecord, then paints
 * the bead, big, big-eye, small and cockroach road widgets from that record and sets six preview
 * sprites. Start must build m_RoadRecord from the five widgets before setAllRoadData runs, because
 * that method reads the record without a null check. parseAllRoadData clears everything, rebuilds
 * the record, then calls setAllRoadData, which ends in setAskRoadData. The loop counters i and j
 * are fields shared by these methods, so none of them may be called from inside another's loop.
 */
using UnityEngine;

namespace Solvovia
{
	public class RoadPanel : MonoBehaviour
	{
		/// <summary>
		/// Count labels matched by index to m_nCounts: 0 banker, 1 player, 2 draw, 3 banker pair, 4
		/// player pair. init and reset use this array's length to index m_nCounts, so it must hold
		/// no more than five entries.
		/// </summary>
		public UILabel[] m_txtCounts = new UILabel[5];
		public RoadRecord m_RoadRecord;
		public UIBeadRoad m_uiBeadRoad;
		public UIBigRoad m_uiBigRoad;
		public UIBigEyeRoad m_uiBigEyeRoad;
		public UISmallRoad m_uiSmallRoad;
		public UICockroachRoad m_uiCockroachRoad;

		/// <summary>
		/// Preview sprites: 0-2 show the big-eye, small and cockroach marks if the banker wins
		/// next, and 3-5 show the same for the player.
		/// </summary>
		public UISprite[] m_sprAskRoads = new UISprite[6];

		public UILabel remainCardNumber;

		[HideInInspector]
		public int tmpRemainCardNumber;
		
		public GameObject m_Panel;
		private int[] m_nCounts = new int[5];
		
		private int i, j;
		
		void Start()
		{
			m_RoadRecord = new RoadRecord( m_uiBeadRoad, m_uiBigRoad, m_uiBigEyeRoad, m_uiSmallRoad, m_uiCockroachRoad );
		}
		
		public void init()
		{
			for( i=0; i<m_txtCounts.Length; i++ )
			{
				m_nCounts[i] = 0;
				m_txtCounts[i].text = "0";
			}
			onHideRoadClick();
		}
		
		public void reset()
		{
			for( i=0; i<m_txtCounts.Length; i++ )
			{
				m_nCounts[i] = 0;
				m_txtCounts[i].text = "0";
			}
		}
		
		/// <summary>
		/// Rebuilds all road state from the full history. It does nothing in offline mode, when
		/// XMain.isDestroy is true, or for null data. An empty array leaves everything cleared with
		/// zero counts.
		/// </summary>
		public void parseAllRoadData( byte[] roadData )
		{
			if( GameCenter.instance.m_bOfflineMode ) //离线模式
			{
				return;
			}
			if( XMain.isDestroy )
			{
				return;
			}
			if( roadData == null )
			{
				return;
			}
			int nT, nP, nW;
			nT = nP = nW = 0;
			
			if( m_RoadRecord != null )
			{
				m_RoadRecord.reset();
			}
			if( m_uiBeadRoad != null )
			{
				m_uiBeadRoad.reset();
			}
			if( m_uiBigEyeRoad != null )
			{
				m_uiBigEyeRoad.reset();
			}
			if( m_uiBigRoad != null )
			{
				m_uiBigRoad.reset();
			}
			if( m_uiSmallRoad != null )
			{
				m_uiSmallRoad.reset();
			}
			if( m_uiCockroachRoad != null )
			{
				m_uiCockroachRoad.reset();
			}
			
			reset();
			
			// Each byte is packed in decimal: the hundreds digit is the result type, the tens
			// digit the pair type and the units digit the win point. For example, 213 gives nT 2,
			// nP 1 and nW 3. Values that match no case are still added to the record but are not
			// counted.
			for( i=0; i<roadData.Length; i++ )
			{
				nT = roadData[i] / 100;
				nP = (roadData[i] % 100) / 10;
				nW = roadData[i] % 10;
				switch( nT )
				{
				case ( (int)eResultType.eBanker ):
					m_nCounts[0] ++;
					break;
					
				case ( (int)eResultType.ePlayer ):
					m_nCounts[1] ++;
					break;
					
				case ( (int)eResultType.eDraw ):
					m_nCounts[2] ++;
					break;
				}
				switch( nP )
				{
				case ( (int)ePairType.eBankerPair ):
					m_nCounts[3] ++;
					break;
					
				case ( (int)ePairType.ePlayerPair ):
					m_nCounts[4] ++;
					break;
					
				// A hand with both pairs counts toward both pair tallies.
				case ( (int)ePairType.ePlayerAndBanker ):
					m_nCounts[3] ++;
					m_nCounts[4] ++;
					break;
				}
				if( m_RoadRecord != null )
				{
					m_RoadRecord.add( (eResultType)nT, (ePairType)nP, nW );
				}
			}
			setAllRoadData();
			
			
			m_txtCounts[0].text = m_nCounts[0].ToString();
			m_txtCounts[1].text = m_nCounts[1].ToString();
			m_txtCounts[2].text = m_nCounts[2].ToString();
			m_txtCounts[3].text = m_nCounts[3].ToString();
			m_txtCounts[4].text = m_nCounts[4].ToString();
		}
		
		/// <summary>
		/// Asks the record what each derived road would add for a banker result, then for a player
		/// result. A mark that is neither red nor blue leaves that sprite as it was until
		/// resetAskRoadData clears it.
		/// </summary>
		public void setAskRoadData()
		{
			eSmallRoadMark erm;
			
			erm = m_RoadRecord.getAskBigEyeRoad( eResultType.eBanker );
			if( erm == eSmallRoadMark.eRed )
			{
				m_sprAskRoads[0].spriteName = "s3";
			}
			else if( erm == eSmallRoadMark.eBlue )
			{
				m_sprAskRoads[0].spriteName = "s4";
			}
			erm = m_RoadRecord.getAskSmallRoad( eResultType.eBanker );
			if( erm == eSmallRoadMark.eRed )
			{
				m_sprAskRoads[1].spriteName = "s1";
			}
			else if( erm == eSmallRoadMark.eBlue )
			{
				m_sprAskRoads[1].spriteName = "s2";
			}
			erm = m_RoadRecord.getAskCockroachRoad( eResultType.eBanker );
			if( erm == eSmallRoadMark.eRed )
			{
				m_sprAskRoads[2].spriteName = "s5";
			}
			else if( erm == eSmallRoadMark.eBlue )
			{
				m_sprAskRoads[2].spriteName = "s6";
			}
			
			erm = m_RoadRecord.getAskBigEyeRoad( eResultType.ePlayer );
			if( erm == eSmallRoadMark.eRed )
			{
				m_sprAskRoads[3].spriteName = "s3";
			}
			else if( erm == eSmallRoadMark.eBlue )
			{
				m_sprAskRoads[3].spriteName = "s4";
			}
			erm = m_RoadRecord.getAskSmallRoad( eResultType.ePlayer );
			if( erm == eSmallRoadMark.eRed )
			{
				m_sprAskRoads[4].spriteName = "s1";
			}
			else if( erm == eSmallRoadMark.eBlue )
			{
				m_sprAskRoads[4].spriteName = "s2";
			}
			erm = m_RoadRecord.getAskCockroachRoad( eResultType.ePlayer );
			if( erm == eSmallRoadMark.eRed )
			{
				m_sprAskRoads[5].spriteName = "s5";
			}
			else if( erm == eSmallRoadMark.eBlue )
			{
				m_sprAskRoads[5].spriteName = "s6";
			}
		}
		
		public void resetAskRoadData()
		{
			m_sprAskRoads[0].spriteName = string.Empty;
			m_sprAskRoads[1].spriteName = string.Empty;
			m_sprAskRoads[2].spriteName = string.Empty;
			m_sprAskRoads[3].spriteName = string.Empty;
			m_sprAskRoads[4].spriteName = string.Empty;
			m_sprAskRoads[5].spriteName = string.Empty;
		}
		
		public void setAllRoadData()
		{
			BendRoadMark brm = null;
			BigRoadMark brmBig = null;
			
			for( i=0; i<m_uiBeadRoad.m_nWidth; i++ )
			{
				for( j=0; j<m_uiBeadRoad.m_nHeight; j++ )
				{
					// Bead cells are looked up by column and row, with the grid height passed
					// along. Null cells are skipped, not cleared.
					brm = m_RoadRecord.getBendRoadRecord( m_uiBeadRoad.m_nHeight, i, j );
					if( brm != null )
					{
						m_uiBeadRoad.draw( i, j, brm.ResultType, brm.PairType, brm.WinPoint );
					}
				}
			}

			// The big road uses only m_nWidth - 1 columns. When there are more columns, pos skips
			// the oldest ones and the widget is cleared first, because the loop below draws only
			// non-null cells and would otherwise leave old marks. Example: width 20 with 25
			// columns gives pos 6, so columns 6 to 24 fill display columns 0 to 18.
			int pos = 0;
			if( m_RoadRecord.getBigRoadPosRecordTotalRowCount() > m_uiBigRoad.m_nWidth - 1 )
			{
				pos = m_RoadRecord.getBigRoadPosRecordTotalRowCount() - m_uiBigRoad.m_nWidth + 1;
				m_uiBigRoad.reset();
			}
			
			for(i = 0; i < m_uiBigRoad.m_nWidth - 1; i++)
			{
				for(j = 0; j < m_uiBigRoad.m_nHeight; j++)
				{
					brmBig = m_RoadRecord.getBigRoadPosRecord(pos + i, j);
					if(brmBig != null)
						m_uiBigRoad.draw(i, j, brmBig.ResultType, brmBig.PairType, brmBig.WinPoint);
				}
			}
			
			// The derived roads show the newest m_nWidth columns. Width 12 with 15 recorded
			// columns gives pos 3 and draws columns 3 to 14. Every cell in the window is drawn
			// with whatever the record returns.
			if( m_RoadRecord.getBigEyeRoadTotalRowCount() > m_uiBigEyeRoad.m_nWidth )
			{
				pos = m_RoadRecord.getBigEyeRoadTotalRowCount() - m_uiBigEyeRoad.m_nWidth;
			}
			else
			{
				pos = 0;
			}
			for( i=0; i<m_uiBigEyeRoad.m_nWidth; i++ )
			{
				for( j=0; j<m_uiBigEyeRoad.m_nHeight; j++ )
				{
					m_uiBigEyeRoad.draw( i, j, m_RoadRecord.getBigEyeRoadRecord( pos + i, j ) );
				}
			}
			if( m_RoadRecord.getSmallRoadRowCount() > m_uiSmallRoad.m_nWidth )
			{
				pos = m_RoadRecord.getSmallRoadRowCount() - m_uiSmallRoad.m_nWidth;
			}
			else
			{
				pos = 0;
			}
			for( i=0; i<m_uiSmallRoad.m_nWidth; i++ )
			{
				for( j=0; j<m_uiSmallRoad.m_nHeight; j++ )
				{
					m_uiSmallRoad.draw( i, j, m_RoadRecord.getSmallRoadRecord( pos + i, j ) );
				}
			}
			if( m_RoadRecord.getCockroachRoadRowCount() > m_uiCockroachRoad.m_nWidth )
			{
				pos = m_RoadRecord.getCockroachRoadRowCount() - m_uiCockroachRoad.m_nWidth;
			}
			else
			{
				pos = 0;
			}
			for( i=0; i<m_uiCockroachRoad.m_nWidth; i++ )
			{
				for( j=0; j<m_uiCockroachRoad.m_nHeight; j++ )
				{
					m_uiCockroachRoad.draw( i, j, m_RoadRecord.getCockroachRoadRecord( pos + i, j ) );
				}
			}
			
			setAskRoadData();
		}
		
		/// <summary>
		/// Unlike reset, this also clears the record, every road widget and the preview sprites,
		/// and it does not check for null.
		/// </summary>
		public void resetAllRoadData()
		{
			for( int i=0; i<m_nCounts.Length; i++ )
			{
				m_nCounts[i] = 0;
			}
			for( int i=0; i<m_nCounts.Length; i++ )
			{
				m_txtCounts[i].text = m_nCounts[i].ToString();
			}
			
			m_RoadRecord.reset();
			m_uiBeadRoad.reset();
			m_uiBigEyeRoad.reset();
			m_uiBigRoad.reset();
			m_uiSmallRoad.reset();
			m_uiCockroachRoad.reset();
		
			resetAskRoadData();
		}
		
		public void onShowRoadClick()
		{
			m_Panel.SetActive( true );
			
			m_uiBeadRoad.show();
			m_uiBigRoad.show();
			m_uiBigEyeRoad.show();
			m_uiSmallRoad.show();
			m_uiCockroachRoad.show();
		}
		
		public void onHideRoadClick()
		{
			m_Panel.SetActive( false );
			
			m_uiBeadRoad.hide();
			m_uiBigRoad.hide();
			m_uiBigEyeRoad.hide();
			m_uiSmallRoad.hide();
			m_uiCockroachRoad.hide();
		}
	}
}
