/*
 * Holds one grid cell's result: an icon index, a wild multiple, a grid position and a line index,
 * all set together by initItem. The icon index also fixes a selection group through setSelect:
 * icons 0, 2, 3, 5, 7 and 10 give 1, icons 1, 4, 6 and 8 give 2, and any other value, such as 9,
 * gives 0.
 */
using UnityEngine;

public class CItem {

    private int IConIndex;
    private int WildMultiple;
    private int GridIndex;
    private int iSelect;

    private int LineIndex;

    public void initItem(int index, int Multiple, int gIndex,int lIndex)
    {
        IConIndex = index;
        WildMultiple = Multiple;
        GridIndex = gIndex;
        LineIndex = lIndex;
        setSelect(IConIndex);
    }

    public int getIconIndex()
    {
        return IConIndex;
    }

    public int getWildMultiple()
    {
        return WildMultiple;
    }

    public int getGridIndex()
    {
        return GridIndex;
    }

    public int getLineIndex()
    {
        return LineIndex;
    }

    public int getSelect()
    {
        return iSelect;
    }

    void setSelect(int index)
    {
        switch(index)
        {
            case 0:
            case 2:
            case 3:
            case 5:
            case 7:
            case 10:
                iSelect = 1;
                break;

            case 1:
            case 4:
            case 6:
            case 8:
                iSelect = 2;
                break;

            default:
                iSelect = 0;
                break;
        }
    }
}
