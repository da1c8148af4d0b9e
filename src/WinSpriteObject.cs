/*
 * Shows an integer as a row of digit sprites centred on this object. SetNumber grows a pool of
 * prefab instances as needed, places one per digit and hides the leftovers. Pooled objects are
 * kept for reuse and never destroyed here.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUGUITexNumber : MonoBehaviour
{
    public GameObject m_prefabNumber;
    /// <summary>
    /// Indexed by digit value, so entry n must be the sprite for digit n, 0 through 9.
    /// </summary>
    public List<Sprite> m_listSpriteRef = new List<Sprite>();

    List<CSrNumber> m_listNumber = new List<CSrNumber>();

    /// <summary>
    /// Distance between the centres of neighbouring digits.
    /// </summary>
    public float m_fWidth;

    public class CSrNumber
    {
        SpriteRenderer m_spriteRenderer;
        GameObject m_obj;
        Transform m_tm;
        Vector2 m_v2Pos;

        public CSrNumber(GameObject obj)
        {
            m_obj = obj;
            m_spriteRenderer = m_obj.GetComponent<SpriteRenderer>();
            m_tm = m_obj.transform;
            m_obj.SetActive(false);
        }

        /// <summary>
        /// 设定数字
        /// </summary>
        /// <param name="sp"></param>
        public void SetNumber(Sprite sp)
        {
            m_spriteRenderer.sprite = sp;
            SetActive(true);
        }

        /// <summary>
        /// 设定位置X
        /// </summary>
        /// <param name="fX"></param>
        public void SetPosX(float fX)
        {
            // Writing the Vector2 back keeps y but sets z to 0.
            m_v2Pos = m_tm.localPosition;
            m_v2Pos.x = fX;
            m_tm.localPosition = m_v2Pos;
        }

        /// <summary>
        /// 设定显示
        /// </summary>
        /// <param name="b"></param>
        public void SetActive(bool b)
        {
            m_obj.SetActive(b);
        }

    }

    public void SetNumber(int iNum)
    {
        string sNum = iNum.ToString();
        while (m_listNumber.Count < sNum.Length)
        {
            m_listNumber.Add(new CSrNumber(CreateNumber()));
        }
        // Centres the row on x = 0. For 345 with width 20, fMinX is -20, so the digits sit at -20,
        // 0 and 20.
        float fMinX = -(sNum.Length - 1) * m_fWidth / 2;
        for (int i = 0; i < sNum.Length; i++)
        {
            m_listNumber[i].SetPosX(fMinX + i * m_fWidth);
            m_listNumber[i].SetNumber(m_listSpriteRef[int.Parse(sNum.Substring(i, 1))]);
        }
        for (int i = sNum.Length; i < m_listNumber.Count; i++)
        {
            m_listNumber[i].SetActive(false);
        }
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    GameObject CreateNumber()
    {
        // The new digit is parented with its local transform reset and takes this object's layer,
        // so the same cameras render it.
        GameObject go = Instantiate(m_prefabNumber) as GameObject;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = gameObject.layer;
        return go;
    }
}
