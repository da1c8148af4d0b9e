/*
 * Holds one group's id in int and byte form, its name, and a player Hashtable that the constructor
 * creates empty.
 */
using System.Collections;
using Utility;

public class CGroup
{
    public byte[] 編號bt;   //識別Id
    public int 編號;        //識別Id
    public string 名稱;     //顯示暱稱
    public Hashtable c玩家;
    public object L_Sync = new object();

    //建構涵數----------------------------
    public CGroup()
    {
        c玩家 = new Hashtable();
    }
}
