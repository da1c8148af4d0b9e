using System.Collections.Generic; //need for dictionary
using UnityEngine;

#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game28{
public class CAnimate : MonoBehaviour
{
	
	public delegate void FUNDEF_FunFinish(GameObject obj);
	
	int m_iCurrentIndex;

	List<string> m_aryPictures;
	List<int> m_aryChangePoint = new List<int>();
	

	bool m_bLoop;		

	public bool m_bPlaying;

	int m_iTickCount;
	
	public UISprite m_Sprite;

	public int m_iAniKind;
	
	public  bool m_bSize;

	public  float m_fSize;
	public  float m_fAngle;

	public event FUNDEF_FunFinish m_funFinish;
	
	public void setInitAnimate(UISprite sprite, List<string> bitmapDateSet, bool iloop, List<int> ichangePoint)
	{
		this.m_Sprite = sprite;
		this.m_iCurrentIndex = 0;
		this.m_aryPictures = bitmapDateSet;
		this.setStatus(0);
		this.m_bLoop = iloop;
		this.m_aryChangePoint = ichangePoint;
		this.m_bPlaying = false;
		m_iTickCount = 0;
		m_fAngle = 0;	


	}

	public void setPicStr(List<string> bitmapDateSet)
	{

		this.m_iCurrentIndex = 0;
		this.m_aryPictures = bitmapDateSet;
		this.setStatus(0);
		m_iTickCount = 0;
		m_fAngle = 0;	

	}



	public void setSize(float size)
	{

		m_fSize	= size;
		m_bSize = true;

	}
	
	public void setStatus(int newStatus)
	{
		
		if(newStatus < this.m_aryPictures.Count)
		{
			m_Sprite.spriteName = m_aryPictures[newStatus] ;
			m_Sprite.MakePixelPerfect();
			this.m_iCurrentIndex = newStatus;
			
		}
		
	}

	public void setStatusSize(int newStatus)
	{
		
		if(newStatus < this.m_aryPictures.Count)
		{
			m_Sprite.spriteName = m_aryPictures[newStatus] ;

			m_Sprite.MakePixelPerfect();
			m_Sprite.width = (int)( m_Sprite.width *m_fSize);
			m_Sprite.height = (int)(m_Sprite.height *m_fSize );
			
			this.m_iCurrentIndex = newStatus;
			
		}
		
	}
	
	public void tick()
	{

		if(this.m_bPlaying)
		{

			 m_iTickCount = m_iTickCount + 1 ;
			
			if( m_iTickCount >= this.m_aryChangePoint[this.m_iCurrentIndex]  )
			{

				m_iCurrentIndex = this.m_iCurrentIndex + 1;
				m_fAngle -=3;

				if(m_iCurrentIndex == this.m_aryPictures.Count )
				{

					if(this.m_bLoop)
					{

						this.m_iTickCount = 0;
						this.m_iCurrentIndex = 0;

						if(!m_bSize){
							this.setStatus(m_iCurrentIndex);

						}else{

							this.setStatusSize(m_iCurrentIndex);


						}
					}else{


						if(this.m_funFinish != null)
						{
							m_funFinish(base.gameObject);
						}

						this.stop();

					}
							

				}else{

					if(!m_bSize){
						this.setStatus(m_iCurrentIndex);

					}else{

						this.setStatusSize(m_iCurrentIndex);


					}

				}


			
			}
		}

		
	}
	
	public void play()
	{
		this.m_bPlaying = true;
		m_iTickCount = 0;
		m_iCurrentIndex = 0;
	}

	public void stop()
	{
		this.m_bPlaying = false;
		m_iTickCount = 0;	
		m_fAngle = 0;
	}
	
	public int getCurrentIndex()
	{
		return m_iCurrentIndex;
	}
	
}
}
