/*
 * Shows one game's name and its active ratio as a bar up to 104 units wide.
 */
using UnityEngine;

namespace Lobby
{
	public class UIActiveRatioItem : MonoBehaviour
	{
		public UISprite m_Ratio;

		public UILabel m_GameName;

		public void SetActRatio(string GameName, int Value)
		{
			this.m_GameName.text = GameName;
			this.SetRatioImage(Value);
		}

		private void SetRatioImage(int ActValue)
		{
			float num = 0f;
			// Piecewise map to a 0..1 fill: up to 10000 covers half the bar, then bands add 0.2,
			// 0.2, 0.05 and 0.05, and above 65535 the bar is full; e.g. 15000 gives
			// 4999/9999*0.2+0.5 ≈ 0.6, width 62.
			if (ActValue <= 10000)
			{
				num = (float)ActValue / 10000f * 0.5f;
			}
			else if (ActValue <= 20000)
			{
				num = (float)(ActValue - 10000 - 1) / 9999f * 0.2f + 0.5f;
			}
			else if (ActValue <= 40000)
			{
				num = (float)(ActValue - 20000 - 1) / 19999f * 0.2f + 0.7f;
			}
			else if (ActValue <= 60000)
			{
				num = (float)(ActValue - 40000 - 1) / 19999f * 0.05f + 0.9f;
			}
			else if (ActValue <= 65535)
			{
				num = (float)(ActValue - 60000 - 1) / 5534f * 0.05f + 0.95f;
			}
			else
			{
				num = 1f;
			}
			this.m_Ratio.width = (int)(104f * num);
		}
	}
}
