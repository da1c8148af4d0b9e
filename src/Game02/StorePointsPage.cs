/*
 * A card-entry page whose getters return the typed password and serial for StorePointMgr to check.
 * setGash turns it into a password-only layout: it hides the serial input and retitles both labels
 * with other system message codes, refreshing each one.
 */
namespace Game02
{
	using UnityEngine;
	using Public;
	
	
	public class StorePointsPage : MonoBehaviour
	{
		public UIInput		m_PswInput;
		public UIInput		m_SerialNoInput;

		public SystemLabel m_PswInputTitle;
		public SystemLabel m_SerialNoTitle;

		public string GetSerialNo()
		{
			return this.m_SerialNoInput.value;
		}

		public string GetPsw()
		{
			return this.m_PswInput.value;
		}

		public void setGash()
		{
			if( this.m_SerialNoInput != null )
			{
				this.m_SerialNoInput.gameObject.SetActive(false);
			}
			
			if( this.m_SerialNoTitle != null )
			{
				m_SerialNoTitle.systemCode = 102159;
				m_SerialNoTitle.refreshText();
			}

			if( this.m_PswInputTitle != null )
			{
				m_PswInputTitle.systemCode = 102160;
				m_PswInputTitle.refreshText();
			}

		}
	}
}
