/*
 * Draws line markers on a grid six cells wide. Show instantiates a horizontal or oblique prefab
 * under this object, then positions it, rotates it and picks its sprite from the line's position,
 * start cell and length. Hide destroys every marker drawn so far. initLineShower must run first,
 * because it creates the list that both Show and Hide use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game30
{
	public class LineShower : MonoBehaviour
	{
		private List<GameObject> aLineContent;
		public GameObject aHorizontal;
		public GameObject aOblique;

		private int m_iIndex;

		public void initLineShower()
		{
			aLineContent = new List<GameObject>( );
			Hide( );
		}

		public GameObject getHorizontal()
		{
			GameObject obj = (GameObject) Instantiate(aHorizontal);
			obj.transform.parent = gameObject.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.transform.localPosition = new Vector3(0,0,0);
			return obj;
		}	
		
		public GameObject getOblique()
		{
			GameObject obj=(GameObject) Instantiate(aOblique);
			obj.transform.parent = gameObject.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.transform.localPosition = new Vector3(0,0,0);
			return obj;
		}

		/// <summary>
		/// position must lie in 0..25, since only those values add a marker, and the new marker is
		/// then read back at m_iIndex, which equals the list's count before the add. Example:
		/// position 2 and start 8 give x = 42 + 2*87 = 216 and y = 45 + 2*87 = 219, so the marker
		/// is placed at (216, -219).
		/// </summary>
		public void Show(int position , int start , int length)
		{ 
			int iXPos = 0;
			int iYpos = 0;

            if ((0 <= position) && (position <= 11))                // Horizontal
			{
				aLineContent.Add ( getHorizontal() );
			}
			else if ((12 <= position) && (position <= 25))
			{
				aLineContent.Add ( getOblique() );
			}

			if ( (0 <= position) && (position <= 5) )               // Vertical
			{
				iXPos = 42 + (start%6)*87;
				iYpos = 45 + position*87 ;
			}
			else if ( (6 <= position) && (position <= 11) )         // Horizontal
			{
				iXPos = 65 + (position - 6)*87;
				iYpos = 46 + (start/6)*87 ;
				aLineContent[m_iIndex].transform.localRotation = Quaternion.Euler( 0, 0, -90);
			}
			else if ( (12 <= position) && (position <= 18) )        // Oblique (right)
			{
				iXPos = 65 + (start%6)*87 ;
				iYpos = 46 + (start/6)*87 ;
				aLineContent[m_iIndex].transform.localRotation = Quaternion.Euler( 0, 0, -90);
			}
			else if ( (19 <= position) && (position <= 25) )        // Oblique (left)
			{
				iXPos = 41 + (start%6)*87 ;
				iYpos = 46 + (start/6)*87 ;
			}
			
			aLineContent[m_iIndex].gameObject.SetActive(true);
            
            // Oblique markers use a sprite number four higher than horizontal ones: length 5 gives
            // "Line6" here and "Line2" below.
            if ( position >= 12 )
                aLineContent[m_iIndex].GetComponent<UISprite>().spriteName = "Line" + (length-3+4) ;
            else
			    aLineContent[m_iIndex].GetComponent<UISprite>().spriteName = "Line" + (length-3) ;

            aLineContent[m_iIndex].GetComponent<UISprite>().MakePixelPerfect();
			aLineContent[m_iIndex].GetComponent<UISprite>().depth = 5;
			// y is negated, so higher rows in the grid sit lower on screen.
			aLineContent[m_iIndex].transform.localPosition = new Vector3(iXPos,-iYpos,0);
			m_iIndex++;

		}

		/// <summary>
		/// Removes markers from the front until the list is empty, destroying each one, then resets
		/// m_iIndex so the next Show reads back the first new entry.
		/// </summary>
		public void Hide()
		{
			for (int i= aLineContent.Count; i>0; --i)
			{
				Destroy(aLineContent[0]);
				aLineContent.RemoveAt(0);
			}
			aLineContent.Clear( );
			m_iIndex = 0;
		} // Hide

	}
}
