using System.Collections.Generic;
using UnityEngine;

namespace Solvovia
{
	// one squeezed card: its frames (mainFlag) and the frames where the squeeze pauses (scenarioIndex)
	// scenarioIndex codes: 100 rotate the card, 99 fade both cards, 98 fade this card (the peep anims read them)
	public class PeepCard : MonoBehaviour
	{
		/// <summary>
		/// The face of a third card; it is shown only for points above 10.
		/// </summary>
		public UISprite main;
		public UISprite publicCard;
		[HideInInspector]
		public int mainFlag = 1;
		[HideInInspector]
		public int flipFlag = 0;
		[HideInInspector]
		public List<int> scenarioIndex = new List<int>();
		public Vector3 startPos;

		// the frame each reveal stage stops at
		public static int[] stageFrames = { 0, 6, 9, 12, 15 };

		/// <summary>
		/// This is the prefix of the sprite name. setFace replaces it and init does not reset it,
		/// so init shows frame 1 of the last face set.
		/// </summary>
		private string m_strFace = "logo_";
		private float m_fScale = 1.0f;

		public Vector3 curPos
		{
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}

		public float scale
		{
			get { return m_fScale; }
			set
			{
				m_fScale = value;
				transform.localScale = new Vector3(value, value, 1f);
			}
		}

		public void init()
		{
			gameObject.SetActive(true);
			mainFlag = 1;
			flipFlag = 0;
			scenarioIndex.Clear();
			main.alpha = 0.0f;
			publicCard.alpha = 0.0f;
			publicCard.enabled = false;
			curPos = startPos;
			setFrame(mainFlag);
		}

		public void stop()
		{
			scenarioIndex.Clear();
		}

		public void hideAll()
		{
			main.alpha = 0.0f;
			publicCard.alpha = 0.0f;
			publicCard.enabled = false;
		}

		public void setFrame(int frame)
		{
			// The frame is padded to two digits. For example, face "p12_3_0_" and frame 6 give
			// "p12_3_0_06".
			main.spriteName = m_strFace + frame.ToString("D2");
		}

		// the squeeze of a first-two card as AnimPeepCard decided it
		public void setResult(AnimPeepCardData.cardData card)
		{
			setResult(card.point, card.flower, card.stage, card.flipFlag, card.openType, card.rotate);
		}

		// the squeeze of a third card: point, flower, stage reached, flip side, how it ends
		public void setResult(int point, int flower, int stage, int flipFlag, int openType)
		{
			setResult(point, flower, stage, flipFlag, openType, false);
		}

		// the card's face (code 1..52) drawn on the side that flipFlag holds (the caller sets it first); index: the card's place in the record
		public void setResult(int card, int index)
		{
			// Card codes run four to a point. Card 13 gives point 4, flower 1, and card 4 gives
			// point 1, flower 0, so within a point the flower runs 1, 2, 3, 0.
			setFace(1 + (card - 1) / 4, card % 4, flipFlag);
			setFrame(mainFlag);
		}

		private void setResult(int point, int flower, int stage, int flipFlag, int openType, bool rotate)
		{
			// This is stored because setResult(card, index) later draws on this.flipFlag.
			this.flipFlag = flipFlag;
			setFace(point, flower, flipFlag);
			publicCard.alpha = point > 10 ? 1.0f : 0.0f;
			scenarioIndex.Clear();
			// Stage 0 or below adds no frames, and stages above 4 stop at frame 15. For example,
			// stage 2 gives [6, 9].
			for (int i = 1; i <= stage && i < stageFrames.Length; i++)
			{
				// The rotate code goes just before frame 15, so it is only added when stage
				// reaches 4.
				if (rotate && i == 4)
				{
					scenarioIndex.Add(100);
				}
				scenarioIndex.Add(stageFrames[i]);
			}
			// The end code is appended after all the frames. openType values other than 3 and 4
			// add nothing.
			if (openType == 4)
			{
				scenarioIndex.Add(99);
			}
			else if (openType == 3)
			{
				scenarioIndex.Add(98);
			}
		}

		private void setFace(int point, int flower, int side)
		{
			m_strFace = "p" + point + "_" + flower + "_" + side + "_";
		}
	}
}
