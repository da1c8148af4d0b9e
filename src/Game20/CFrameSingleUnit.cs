/*
 * Drives one animated cell of the game grid. It builds frame and icon sprites as children and
 * keeps a colour index and an item index, both split from one style number. The owning
 * CFrameMachina calls initFrameSingleUnit once, then sets m_iAnimateType and calls tick
 * repeatedly. Each type value selects a small step-counting sequence that sets the idle value 999
 * when it finishes. Several sequences report back through jobDone or MissionWork, which lets the
 * owner chain cells and phases. Sprite names are ten times the colour or item index plus a frame
 * offset, with a leading "0" for index 0.
 */
using UnityEngine;
using System.Collections;

namespace Game20
{
	public class CFrameSingleUnit : MonoBehaviour 
	{
		private float m_fDimandDegree;
		private float m_fCurrentRatial;
		private float m_fCurrentDegree;
		
		private int m_iCurrentColor;
		private int m_iCurrentItem;
		/// <summary>
		/// Frame offset 0..9 added to the sprite base number while spinning; tick wraps it to 0
		/// after 9.
		/// </summary>
		private int m_iRotatingState;
		private int m_iStep;
		/// <summary>
		/// Flipped on every tick so that animation types 0 and 4 advance only on every second call.
		/// </summary>
		private bool m_bHalfSpeed;
		private bool m_bQuardSpeed;
		/// <summary>
		/// When set, the spin takes its styles from m_aryScenes instead of random ones, and stops
		/// once that list is empty.
		/// </summary>
		public bool m_bAniStop;
		/// <summary>
		/// Styles are taken from the end of this list, one per spin cycle.
		/// </summary>
		public ArrayList m_aryScenes; 
		
		public GameObject m_FrameAni;
		public GameObject m_ItemAni;
		public GameObject m_ExplosionAni;
		public GameObject m_StarAni;
		public UISprite m_spriteFrame;
		public UISprite m_spriteIcon;
		public UISprite m_picDark;
		public int m_iAnimateType;
		public GameObject m_prefabFrame0;
		public GameObject m_prefabIcon ;
		public GameObject m_prefabExplosion;
		public GameObject m_prefabStar;
		private CFrameMachina m_mother;
		public int m_iFixWidth = 142;
		public int m_iFixHeight = 123;
		/// <summary>
		/// Sprites are placed at these half sizes minus half their scale, so at scale 1 they sit at
		/// (70.5, 61).
		/// </summary>
		public int m_iHfixWidth = 71;
		public float m_iHfixHeight = 61.5f;
		
		/// <summary>
		/// Must run before any other method, because the others use the sprites it creates. The
		/// name argument selects this cell's existing Dark child under Game20Main/Frame, which is
		/// reparented to this object and hidden.
		/// </summary>
		public void initFrameSingleUnit(string name, CFrameMachina mother)
		{

			m_mother = mother;
			m_ItemAni = (GameObject)Instantiate(m_prefabIcon);
			m_ItemAni.name="IconAni";
			m_ItemAni.transform.parent = gameObject.transform;
			m_ItemAni.transform.localPosition = new Vector3(0, 0, 0);
			m_ItemAni.transform.localScale = new Vector3(1, 1, 1);
			m_spriteIcon = m_ItemAni.GetComponent<UISprite>();
			// Starts on the atlas's first sprite until a style is applied.
			m_spriteIcon.spriteName = m_spriteIcon.atlas.spriteList[0].name;
			m_spriteIcon.depth =2;

			m_FrameAni=(GameObject)Instantiate(m_prefabFrame0);
			m_FrameAni.name="m_FrameAni";
			m_FrameAni.transform.parent = gameObject.transform;
			m_FrameAni.transform.localPosition = new Vector3(0,0,0);
			m_FrameAni.transform.localScale = new Vector3(1, 1, 1);
			m_spriteFrame = m_FrameAni.GetComponent<UISprite>();
			m_spriteFrame.depth=2;
			
			// get dark prefab
			m_picDark = transform.root.FindChild("Game20Main/Frame/" + name + "/Dark").GetComponent<UISprite>();
			m_picDark.transform.parent = gameObject.transform;
			m_picDark.transform.localPosition = new Vector3 (0, 0, 0);
			m_picDark.transform.localScale = new Vector3 (1, 1, 1);
			// Depth 4 draws the dark overlay above the frame and icon, which are at depth 2.
			m_picDark.depth=4;
			m_picDark.gameObject.SetActive(false);

			m_ExplosionAni = NGUITools.AddChild (gameObject, m_prefabExplosion);
			m_ExplosionAni.name = "m_ExplosionAni";
			m_ExplosionAni.transform.localScale = Vector3.one;
			Vector3 tempDynamicExplorsionVector = Vector3.zero;
			// Puts the explosion at the same anchor point as the sprites; with scale 1 this is
			// (70.5, 61).
			tempDynamicExplorsionVector.x = m_iHfixWidth - m_ExplosionAni.transform.localScale.x*0.5f;
			tempDynamicExplorsionVector.y = m_iHfixHeight - m_ExplosionAni.transform.localScale.y*0.5f;
			
			m_ExplosionAni.transform.localPosition = tempDynamicExplorsionVector;
		
			m_spriteFrame.spriteName = m_spriteFrame.atlas.spriteList[0].name;
			m_spriteIcon.spriteName = m_spriteIcon.atlas.spriteList[0].name;
			
			// Color, item and rotating state are still 0 here, so both sprites are named "00".
			setCurrentRotationStatus();

			m_StarAni = NGUITools.AddChild(gameObject,m_prefabStar);
			m_StarAni.transform.localPosition = new Vector2(70,64);
			
			// 999 matches no branch in tick, so the cell stays idle until a type is assigned.
			m_iAnimateType=999;
			m_fCurrentRatial = 1.0f;
			m_aryScenes=new ArrayList(4);
		}
		
		/// <summary>
		/// Returns the cell to its resting look: frame offset 0 of the current style, all overlays
		/// hidden and the step counter cleared. The last call leaves the sprites, and
		/// m_fCurrentRatial, at 0.76 rather than the 1.0 set just before.
		/// </summary>
		public void setToInitialStatus()
		{

			m_iAnimateType = 999;
			// Example: colour 2 gives "20", and colour 0 gives "00".
			m_spriteFrame.spriteName=((m_iCurrentColor==0)?"0":string.Empty)+(0+10*m_iCurrentColor).ToString();
			m_spriteIcon.spriteName=((m_iCurrentItem==0)?"0":string.Empty)+(0+10*m_iCurrentItem).ToString();
			brighten();
			m_StarAni.transform.localPosition = new Vector2(70,64);
			NGUITools.SetActive(m_StarAni,false);
			NGUITools.SetActive(m_picDark.gameObject,false);
			NGUITools.SetActive(m_ExplosionAni,false);
			m_fCurrentRatial = 1.0f;
			setCurrentSize(m_fCurrentRatial);
			m_iStep = 0;
			m_iAnimateType = 999;
			setCurrentSize(0.76f);	
		}
		
		/// <summary>
		/// Example: style 20 gives colour 2 and item 2, and style 8 gives colour 0 and item 8.
		/// Sprites are not refreshed here; setCurrentRotationStatus or setToInitialStatus applies
		/// the new values.
		/// </summary>
		public void setCurrentStyle(int style)
		{
			m_iCurrentColor = style/9;
			m_iCurrentItem = style%9;
		}
		
		/// <summary>
		/// Example: colour 1 at state 3 gives frame "13", and colour 0 at state 3 gives "03". It
		/// then repositions both sprites from their current scale and snaps them pixel-perfect.
		/// </summary>
		public void setCurrentRotationStatus()
		{
			if(m_iCurrentColor == 0 && m_iCurrentColor.ToString().Length!= 2)
			{
				m_spriteFrame.spriteName = "0"+(m_iRotatingState+10*m_iCurrentColor).ToString();
			}
			else
			{
				m_spriteFrame.spriteName = (m_iRotatingState+10*m_iCurrentColor).ToString();
			}
			m_spriteIcon.spriteName=((m_iCurrentItem==0)?"0":string.Empty)+(m_iRotatingState+10*m_iCurrentItem);
			
			m_spriteFrame.transform.localPosition = new Vector3(m_iHfixWidth-m_spriteFrame.transform.localScale.x/2,
			                                                m_iHfixHeight-m_spriteFrame.transform.localScale.y/2,0);
			m_spriteIcon.transform.localPosition = new Vector3(m_iHfixWidth-m_spriteIcon.transform.localScale.x/2,
			                                                   m_iHfixHeight-m_spriteIcon.transform.localScale.y/2,0);

			m_spriteFrame.MakePixelPerfect();
			m_spriteIcon.MakePixelPerfect();
		}
		/// <summary>
		/// Example: a ratial of 0.5 places both sprites at (70.75, 61.25).
		/// </summary>
		public void setCurrentSize(float ratial)
		{
			m_fCurrentRatial = ratial;
			m_spriteFrame.transform.localScale=new Vector3(ratial, ratial, 1);
			m_spriteIcon.transform.localScale=new Vector3(ratial,ratial,1);
			m_spriteFrame.transform.localPosition = new Vector3(m_iHfixWidth-m_spriteFrame.transform.localScale.x/2,
			                                                    m_iHfixHeight-m_spriteFrame.transform.localScale.y/2,0);
			m_spriteIcon.transform.localPosition = new Vector3(m_iHfixWidth-m_spriteIcon.transform.localScale.x/2,
			                                                   m_iHfixHeight-m_spriteIcon.transform.localScale.y/2,0);
		}
		
		/// <summary>
		/// Stores the raw angle so the spin-in sequence can keep adding to it, but applies the
		/// angle modulo 360 about Z; 405 is shown as 45.
		/// </summary>
		public void setCurrentDegree(float degree)
		{
			m_fCurrentDegree = degree;
			float tempTotalDegree = degree%360;
			m_spriteIcon.transform.localRotation = Quaternion.Euler(0.0f, 0.0f,tempTotalDegree);
			m_spriteFrame.transform.localRotation = Quaternion.Euler(0.0f, 0.0f,tempTotalDegree);
		}
		
		public void darken()
		{
			m_picDark.transform.localScale=Vector3.one;
			m_picDark.transform.localPosition=new Vector3(m_iHfixWidth-m_picDark.transform.localScale.x/2,
			                                              m_iHfixHeight-m_picDark.transform.localScale.y/2,0);
			m_picDark.alpha=0.5f;
			m_picDark.gameObject.SetActive(true);
		}
		public void brighten()
		{
			m_picDark.transform.localScale=Vector3.one;
			m_picDark.alpha=1;
			m_picDark.gameObject.SetActive(false);
		}
		public void setSprite(string str)
		{
			m_spriteFrame.spriteName=str;
		}
		
		/// <summary>
		/// m_ItemAni's transform is the icon sprite's own transform, so this also undoes
		/// setCurrentSize's scale on the icon, without moving it.
		/// </summary>
		public void reSet (){
			m_FrameAni.transform.localScale = Vector3.one;
			m_ItemAni.transform.localScale = Vector3.one;
		}
		/// <summary>
		/// Types: 0 spins through styles, 1 shrinks then calls MissionWork(2), 2 grows back, 3
		/// spins in from zero size, 4 explodes and vanishes and then moves on to 3, 5 shows the
		/// star for 60 steps.
		/// </summary>
		public void tick()
		{
			if(m_iAnimateType==0)
			{
				m_bHalfSpeed=!m_bHalfSpeed;
				if(m_bHalfSpeed)
				{
					m_iRotatingState++;
					if(m_iRotatingState>9)
					{
						m_iRotatingState=0;
					}
					// Halfway through each 10-state cycle the style changes, so the new symbol
					// appears mid-rotation.
					if(m_iRotatingState==5)
					{
						if(m_bAniStop )
						{
							setCurrentStyle(int.Parse(m_aryScenes[m_aryScenes.Count-1].ToString()));
							if(m_aryScenes.Count>0)
							{
								m_aryScenes.RemoveAt(m_aryScenes.Count-1);
							}
						}
						else
						{
							setCurrentStyle(NGUITools.RandomRange(0,26));
						}
					}
					setCurrentRotationStatus();
					// Ends only on state 0 after the queue empties. With one queued style it is
					// popped at state 5, states 6..9 follow, and the cell stops at offset 0 before
					// jobDone runs.
					if(m_bAniStop &&  m_aryScenes.Count==0 && m_iRotatingState == 0)
					{
						m_iStep=0;
						m_iAnimateType=999;
						m_mother.jobDone();
					}
				}
			}
			else if(m_iAnimateType==1)
			{
				m_iStep++;
				// Steps 1 to 6 give scale 0.96 down to 0.76.
				setCurrentSize(1.0f-m_iStep/25.0f);
				if(m_iStep==6)
				{
					m_iStep=0;
					m_mother.MissionWork(2);
					m_iAnimateType=999;

				}
			}
			else if(m_iAnimateType==2)
			{
				m_iStep++;
				// Grows from 0.84 to 1.04 over steps 1 to 6, then snaps to exactly 1.
				setCurrentSize(0.8f+m_iStep/25.0f);
				if(m_iStep==6)
				{
					setCurrentSize(1.0f);
					m_iStep=0;
					m_iAnimateType=999;
				}
			}
			else if(m_iAnimateType==3)
			{
				m_iStep++;
				// The first step shows frame offset 0 of the current style at scale 0 and angle 0.
				if(m_iStep==1)
				{
					m_spriteFrame.spriteName=((m_iCurrentColor==0)?"0":string.Empty)+(0+10*m_iCurrentColor).ToString();
					m_spriteIcon.spriteName=((m_iCurrentItem==0)?"0":string.Empty)+(0+10*m_iCurrentItem).ToString();

					setCurrentSize(0.0f);
					setCurrentDegree(0f);
				}
				else
				{
					// The growth speeds up with each step: 2/1024 after step 2 and 5/1024 after
					// step 3. The scale first passes 1 at step 45, when the sum 2 + 3 + ... + 45
					// reaches 1034, and each step also adds 45 degrees.
					m_fCurrentRatial+=m_iStep/1024.0f;

					m_fCurrentDegree+=45.0f;

					if(m_fCurrentRatial<=1.0f)
					{
						setCurrentSize(m_fCurrentRatial);
						setCurrentDegree(m_fCurrentDegree);
					}
					else 
					{
						m_fCurrentRatial=1.0f;
						setCurrentSize(m_fCurrentRatial);
						setCurrentDegree(0);
						m_iStep=0;
						m_iAnimateType=999;
						// Ends at full size and upright, then tells the owner through
						// MissionWork(11).
						m_mother.MissionWork(11);
						
					}
				}
			}
			else if(m_iAnimateType==4)
			{
				// Steps count only on every second tick. Step 1 brightens the cell and shows the
				// explosion, step 11 hides the sprites with scale 0, and step 12 calls
				// MissionWork(1) and hands over to type 3 with m_iStep at 0.
				m_bHalfSpeed=!m_bHalfSpeed;
				if(m_bHalfSpeed)
				{
					m_iStep++;
					if(m_iStep==1)
					{
						brighten();
						// Skipped while the explosion is already showing, so only one hide
						// coroutine is started for each showing.
						if(!m_ExplosionAni.activeSelf)
						{
							NGUITools.SetActive(m_ExplosionAni,true);
							StartCoroutine("closeExplosionEffect");
						}
						
					}
					else if(m_iStep==11)
					{
						 setCurrentSize(0.0f);
					}
					else if(m_iStep==12)
					{
						m_iStep=0;
						m_mother.MissionWork(1);
						m_iAnimateType=3;

					}
				}
			}
			else if(m_iAnimateType==5){
				// One step per tick, so the star stays visible from step 1 until step 60.
				m_iStep++;
				if(m_iStep == 1)
				{
					if(!m_StarAni.activeSelf)
					{
						NGUITools.SetActive(m_StarAni,true);
					}
				}
				else if(m_iStep == 60)
				{
					NGUITools.SetActive(m_StarAni,false);
					m_iStep=0;
					m_iAnimateType = 999;
				}
			}
		}

		/// <summary>
		/// Started by name from tick type 4; it hides the explosion two seconds later.
		/// </summary>
		public IEnumerator closeExplosionEffect()
		{
			yield return new WaitForSeconds (2f);
			m_ExplosionAni.SetActive(false);
		}
	}
}
