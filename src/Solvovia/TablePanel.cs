/*
 * Keeps one Table tile per table index under the grid, naming each child by its index so later
 * calls can find it by scanning the children. addTable reuses a matching child or instantiates a
 * new one, then sets its index, type and occupancy. The increase and decrease methods change
 * occupancy by one and do nothing when no child matches.
 */
using UnityEngine;

namespace Solvovia
{
	public class TablePanel : MonoBehaviour
	{
		public UIGrid grid;
		public UILabel m_txtTitleName;

		public GameObject tablePrefab;

		private int m_nMaxShowNum = 4;

		public void setTitle(string igameName, int color)
		{
			m_txtTitleName.text = igameName;
		}

		public void addTable( int index, bool fixedType, int number)
		{
			GameObject table = null;

			for (int i = 0; i < grid.transform.childCount; i++ )
			{
				Transform t = grid.transform.GetChild(i);

				if (t.name.Equals(index.ToString()))
				{
					table = t.gameObject;
					break;
				}				
			}

			if (table == null)
			{
				table = Instantiate(tablePrefab) as GameObject;
				table.transform.parent = grid.transform;
				table.transform.localScale = new Vector3(1f, 1f, 1f);
				table.transform.localPosition = new Vector3(0f, 0f, 0f);
				table.name = index.ToString();
				// Icons are hidden before number is set, so updateUI sees alpha 0 and assigns
				// sprites to the occupied slots.
				table.GetComponent<Table>().hidePlayerIcon();
			}

			table.GetComponent<Table>().index = index;
			table.GetComponent<Table>().fixedType = fixedType;
			table.GetComponent<Table>().number = number;
		}

		public void increaseTableNumber( int index )
		{
			for (int i = 0; i < grid.transform.childCount; i++ )
			{
				if ( grid.transform.GetChild(i).name.Equals(index.ToString()) )
				{
					Table t = grid.transform.GetChild(i).GetComponent<Table>();
					t.number = t.number + 1;
					return;
				}
			}
		}

		public void decreaseTableNumber(int index)
		{
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				if (grid.transform.GetChild(i).name.Equals(index.ToString()))
				{
					Table t = grid.transform.GetChild(i).GetComponent<Table>();
					t.number = t.number - 1;
					return;
				}
			}
		}

		public bool isTableFixedType(int index)
		{
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Transform t = grid.transform.GetChild(i);
				if (t.name.Equals(index.ToString()))
				{
					return t.gameObject.GetComponent<Table>().fixedType;
				}
			}
			// An index with no tile reports fixed type.
			return true;
		}
	}
}
