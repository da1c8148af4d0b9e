using UnityEngine;

#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game27
{
public class TablePanel : MonoBehaviour
{
	public Game27				m_root;
	
	public UILabel				m_txtTitleName;
	
	public GameObject 			m_prefabTable;
	public UIGrid				m_Grid;
	
	public int					m_nMaxTable = 16;
	public Table[]				m_Tables = new Table[16];
	
	public void init()
	{
		int nMaxTable = int.Parse("127999");
		m_nMaxTable = int.Parse(Utility.RentetiaUtility.GetSystemMsg(nMaxTable));
		
		GameObject obj = null;
		for (int i = 0; i < m_nMaxTable; i++)
		{
			obj						= Instantiate(m_prefabTable) as GameObject;
			
			obj.name 				= "table" + i;
			
			obj.transform.parent 		= m_Grid.transform;
			obj.transform.localScale 	= new Vector3(1f, 1f, 1f);
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			m_Tables[i] = obj.GetComponent<Table>();
			m_Tables[i].init(this, i);
		}
	}
	
	public void setTitle(string igameName, int color)
	{
		m_txtTitleName.text = igameName;
	}

	public bool recvPlayerOutTable(ref byte[] data)
	{
		m_Tables[data[1]].playerExit();

		return true;
	}
	
	public bool recvPlayerInTable(ref byte[] data)
	{
		m_Tables[data[1]].playerEnter();
		return true;
	}
	
	public void recvTablePlayerNumber(byte[] data)
	{
		Debug.Log(data.Length);
		ByteArray pack = new ByteArray(data);
		pack.position = 1;
		int nCount = 0;

		for (int i = 0; i < m_nMaxTable; i++)
		{
			nCount = pack.readUnsignedByte();
			m_Tables[i].setNumber(nCount);
		}
	}
	
	public void enterOneTable(int tableNo)
	{
		if (m_root.m_Service == null)
		{
			return;
		}
		byte[] data = null;
		data = new byte[] {11, (byte)tableNo};
		m_root.m_Service.send(data);
		
		m_root.m_Main.setTableNo(tableNo);
	}
}
}
