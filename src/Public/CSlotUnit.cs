/*
 * One reel cell that shows a sprite from a shared atlas by index into a name list. init must run
 * first, since setIcon ignores calls while the sprite is unset.
 */
using UnityEngine;

namespace Public
{
	public class CSlotUnit : MonoBehaviour 
	{
		public Transform _Trans;

		protected UISprite m_sprite;
		protected int m_iIconIndex;
		protected string[] m_arySName;

		public void init(int iWidth, int iHeight, UIAtlas atlas, string[] arySName)
		{
			m_sprite = GetComponent<UISprite>();
			_Trans = transform;

			m_sprite.atlas = atlas;
			m_arySName = arySName;
			m_sprite.width = iWidth;
			m_sprite.height = iHeight;

			setIcon(2);
		}

		public virtual void setIcon(int index)
		{
			if(m_sprite == null)
			{
    			return;
			}

			m_iIconIndex = index;

			// Re-shows a sprite hidden by setEnable; an out-of-range index is stored but leaves
			// the sprite name unchanged.
			if(!m_sprite.enabled) m_sprite.enabled = true;

			if(m_iIconIndex >= 0 && m_iIconIndex < m_arySName.Length )
				m_sprite.spriteName = m_arySName[m_iIconIndex];
		}

		public int getIconIndex()
		{
			return m_iIconIndex;
		}

		public void setEnable(bool b)
		{
			m_sprite.enabled = b;
		}

		public virtual void setLineIcon(int index)
		{}
	}
}
