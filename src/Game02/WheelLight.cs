/*
 * Rings a parent with lightCount copies of lightPrefab, spaced angles degrees apart at radius
 * PosY, all built in Awake. With a maxColor of 2 or more, each light cycles through numbered
 * sprites; otherwise every other light is switched off. When isPlay is set, Update flips every
 * light's active state each aniSpeed seconds of real time. Colored lights therefore blink
 * together, while the alternating pattern swaps sides.
 */
using UnityEngine;

namespace Game02
{
	public class WheelLight : MonoBehaviour
	{
		public GameObject lightPrefab;
		public bool isPlay;
		public bool isAnticlockwise;//是否逆時針
		public float PosY;
		public float angles;
		public int lightCount;
		public int maxColor;
		public string spriteName;
		public float aniSpeed;
		public float imgAngles;
		
		bool isPlayAni;
		bool isShowColor;
		float lastChangeTime;
		GameObject[] lightItem;

		void Awake()
		{
			if (maxColor < 2) {
				isShowColor = false;
			} else {
				isShowColor = true;
			}

			lightItem = new GameObject[lightCount];
			BuildLightItem ();
		}

		// Use this for initialization
		void Start ()
		{
			lastChangeTime = Time.realtimeSinceStartup;
		}

		void Update()
		{
			if (isPlayAni) {
				SetAlternateColorAni ();
			}
		}


		void BuildLightItem()
		{
			for(int i = 0 ; i < lightCount ; i++)
			{
				GameObject lightClone = Instantiate(lightPrefab) as GameObject;
				lightClone.transform.parent = gameObject.transform;
				// imgAngles adds only to the sprite's own rotation, not to its position.
				lightClone.transform.localEulerAngles = new Vector3 (0, 0, angles * i + imgAngles);
				lightClone.transform.localScale = new Vector3 (1, 1, 1);
				lightClone.transform.localPosition = RotatePointAroundPivot (new Vector3(0f,PosY,0f),Vector3.zero,new Vector3(0f,0f,angles*i));
				lightClone.name = i.ToString();

				lightItem[i] = lightClone;

				if (isShowColor) {
					SetColor (i,lightClone);
				}

				if(isPlay)
				{
					// Set only inside the loop, so a lightCount of 0 means no animation.
					isPlayAni = true;
				}
			}
			if (!isShowColor) {
				CloseLight();
			}
		}

		void SetAlternateColorAni()
		{
			if ((Time.realtimeSinceStartup - lastChangeTime) > aniSpeed) {
				// Adding aniSpeed, rather than resetting to the current time, keeps the cadence
				// from drifting with frame timing.
				lastChangeTime += aniSpeed;
				
				for (int i = 0; i < lightCount; i++) {
					//諾為真則轉假
					if (lightItem [i].activeSelf) {
						lightItem [i].SetActive (false);
					}
					//諾為假則轉真
					else {
						lightItem [i].SetActive (true);
					}
				}
			}
		}

		void CloseLight()
		{
			for (int i = 0; i < lightCount; i++) {
				// isAnticlockwise picks which parity stays lit: false lights odd indices, true
				// lights even ones.
				if(!isAnticlockwise)
					lightItem [i].SetActive ((i%2 == 0)?false:true);
				else
					lightItem [i].SetActive ((i%2 == 0)?true:false);
			}
		}

		void SetColor(int Index, GameObject lightClone)
		{
			// A maxColor of 3 gives names ending 0, 1, 2, 0 and so on, so light 4 uses 1.
			int Remainder = Index%maxColor;
			
			lightClone.GetComponent<UISprite> ().spriteName = string.Format (spriteName + "{0}", Remainder);
		}

		Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot,Vector3 angles) {
			Vector3 dir = point - pivot; // get point direction relative to pivot
			dir = Quaternion.Euler(angles) * dir; // rotate it
			point = dir + pivot; // calculate rotated point
			return point; // return it
		}
	}
}
