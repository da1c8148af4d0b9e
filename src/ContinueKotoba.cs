/*
 * Builds a two-digit round counter with a word picture beside it under the ContinueKotoba sprite.
 * Awake makes three hidden copies of one prefab and lays them out by language. setRound, which
 * needs Awake to have run, then picks the digit sprites and shows them.
 */
using UnityEngine;

public class CContinueKotoba : MonoBehaviour
{
	public GameObject m_perFabWord;
	public GameObject m_digit1;
	public GameObject m_digit2;
	public GameObject m_picWord;

	public UISprite m_spriteDigit1;
	public UISprite m_spriteDigit2;
	public UISprite m_spriteWord;

	void Awake()
	{
		//papa父类
		UISprite parent = transform.root.FindChild("Game20Main/ContinueKotoba/spriteContinueKotoba").gameObject.GetComponent<UISprite>();

		/////////////第一位/////////////
		m_digit1 = GameObject.Instantiate(m_perFabWord) as GameObject;

		//设定父亲
		m_digit1.transform.parent = parent.gameObject.transform;
		// Scale is reset to one after reparenting so each copy is sized in the parent's space.
		m_digit1.transform.localScale = Vector3.one;

		m_spriteDigit1 = m_digit1.GetComponentInChildren<UISprite>();
		m_spriteDigit1.name = "spriteDigit1";

		//图片
		m_spriteDigit1.spriteName = "00";
		m_spriteDigit1.depth = 5;

		m_spriteDigit1.width = 136;
		m_spriteDigit1.height = 174;

		// All three parts stay hidden until setRound turns them on.
		m_digit1.SetActive(false);

		/////////////第二位/////////////
		m_digit2 = GameObject.Instantiate(m_perFabWord) as GameObject;

		//设定父亲
		m_digit2.transform.parent = parent.gameObject.transform;
		m_digit2.transform.localScale = Vector3.one;

		m_spriteDigit2 = m_digit2.GetComponentInChildren<UISprite>();
		m_spriteDigit2.name = "spriteDigit2";

		//图片
		m_spriteDigit2.spriteName = "01";
		m_spriteDigit2.depth = 5;

		m_spriteDigit2.width = 136;
		m_spriteDigit2.height = 174;

		m_digit2.SetActive(false);

		/////////////目/////////////
		m_picWord = GameObject.Instantiate(m_perFabWord) as GameObject;

		//设定父亲
		m_picWord.transform.parent = parent.gameObject.transform;
		m_picWord.transform.localScale = Vector3.one;
		m_picWord.transform.localPosition = new Vector3(-93, 158, 0);

		m_spriteWord = m_picWord.GetComponentInChildren<UISprite>();
		m_spriteWord.name = "spriteWord";
		m_spriteWord.depth = 5;

		m_picWord.SetActive(false);
		
		// Language code 0 and every other code get different digit positions and a different word
		// sprite and size. The word's own position is the same for both.
		if (Utility.RentetiaUtility.languageCode == 0)
		{
			m_digit1.transform.localPosition = new Vector3(-369, 158, 0);
			m_digit2.transform.localPosition = new Vector3(-274, 158, 0);

			m_spriteWord.spriteName = "10";

			m_spriteWord.width = 238;
			m_spriteWord.height = 162;
		}
		else
		{
			m_digit1.transform.localPosition = new Vector3(-377, 158, 0);
			m_digit2.transform.localPosition = new Vector3(-285, 158, 0);

			m_spriteWord.spriteName = "11";

			m_spriteWord.width = 290;
			m_spriteWord.height = 125;
		}
	}

	public void setRound(int round)
	{
		// Below 10 only the right-hand digit shows, e.g. 7 gives sprite "07". From 10 up, 23 gives
		// "02" on the left and "03" on the right. The word picture is shown in both cases.
		if (round < 10)
		{
			m_digit1.SetActive(false);
			m_digit2.SetActive(true);
			m_spriteDigit2.spriteName = "0" + round.ToString();
			m_picWord.SetActive(true);
		}
		else
		{
			m_digit1.SetActive(true);
			m_digit2.SetActive(true);

			m_spriteDigit1.spriteName = "0" + (round / 10).ToString();
			m_spriteDigit2.spriteName = "0" + (round % 10).ToString();
			m_picWord.SetActive(true);
		}
	}
}
