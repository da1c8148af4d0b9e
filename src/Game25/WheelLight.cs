/*
 * Builds a ring of lightCount sprite copies around this object and can blink them. Each light sits
 * at radius PosY and angle angles*i. With maxColor of 2 or more, each light takes one of maxColor
 * numbered sprites; otherwise odd and even lights are set to opposite states. When isPlay is set,
 * Update flips every light's active state each aniSpeed seconds of real time.
 */
using UnityEngine;

namespace Game25
{
	public class WheelLight: MonoBehaviour
	{
		public GameObject lightPrefab;
		public bool isPlay = false;
		public bool isAnticlockwise;
		public float PosY;
		public float angles;
		public int lightCount;
		public int maxColor;
		public string spriteName;
		public float aniSpeed;
		public float imgAngles;

		private GameObject[] lightItem;
		private bool isPlayAni = false;
		private bool isShowColor = false;
		private float lastChangeTime;

		void Awake ()
		{
			if (maxColor < 2)
				isShowColor = false;
			else
				isShowColor = true;

			lightItem = new GameObject[lightCount];
			BuildLightItem ();
		}

		void Start ()
		{
			lastChangeTime = Time.realtimeSinceStartup;
		}

		void Update ()
		{
			if (isPlayAni) {
				SetAlternateColorAni ();
			}
		}

		/// <summary>
		///创建灯光
		/// </summary>
		private void BuildLightItem ()
		{
			for (int i = 0; i < lightCount; i++) {
				GameObject lightClone = Instantiate (lightPrefab) as GameObject;
				lightClone.transform.parent = gameObject.transform;
				// imgAngles only turns the sprite itself; the position uses angles*i alone.
				lightClone.transform.localEulerAngles = new Vector3 (0, 0, angles * i + imgAngles);
				lightClone.transform.localScale = new Vector3 (1, 1, 1);				
				lightClone.transform.localPosition = RotatePointAroundPivot (new Vector3 (0, PosY, 0), Vector3.zero, new Vector3 (0, 0, angles * i));
				lightClone.name = i.ToString ();
				lightItem [i] = lightClone;
				if (isShowColor)
					SetColor (i, lightClone);
				// isPlay is read inside the loop, so with lightCount 0 the animation never starts.
				if (isPlay)
					isPlayAni = true;
			}
			if (!isShowColor)
				CloseLight ();
		}

		/// <summary>
		///设置交替变亮（一个是单数，一个是双数）
		/// </summary>
		private void SetAlternateColorAni ()
		{
			if (Time.realtimeSinceStartup - lastChangeTime > aniSpeed) {
				// Adding aniSpeed rather than resetting to the current time keeps a fixed cadence;
				// after a stall the lights flip once per frame until the schedule catches up.
				lastChangeTime += aniSpeed;
				// Every light flips, so the odd/even pattern from CloseLight swaps on each tick,
				// while coloured lights all blink together.
				for (int indexSprite = 0; indexSprite < lightCount; indexSprite++) {
					if (lightItem [indexSprite].activeSelf) {
						lightItem [indexSprite].SetActive (false);
					} else {
						lightItem [indexSprite].SetActive (true);
					}
				}
			}
		}

		/// <summary>
		///闪一个关一个
		/// </summary>
		private void CloseLight ()
		{
			for (int i = 0; i < lightCount; i++) {
				// isAnticlockwise picks which parity starts lit: odd lights by default, even
				// lights when it is set.
				if (!isAnticlockwise)
					lightItem [i].SetActive (i % 2 == 0 ? false : true);
				else
					lightItem [i].SetActive (i % 2 == 0 ? true : false);

			}
		}

		/// <summary>
		///交替闪烁灯光
		/// </summary>
		/// <param name="Index">灯光索引</param>
		private void SetColor (int Index, GameObject lightClone)
		{
			// Cycles through the numbered sprites; with maxColor 3, light 4 uses suffix 1.
			int index = Index % maxColor;
			lightClone.GetComponent<UISprite> ().spriteName = string.Format (spriteName + "{0}", index);
		}

		/// <summary>
		///Vector3指定围绕旋转
		/// </summary>
		/// <returns>The point around pivot.</returns>
		/// <param name="point">Point.</param>
		/// <param name="pivot">Pivot.</param>
		/// <param name="angles">Angles.</param>
		private Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
		{
			Vector3 dir = point - pivot;
			dir = Quaternion.Euler (angles) * dir;
			point = dir + pivot;
			return point;
		}
	}
}
