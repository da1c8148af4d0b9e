/*
 * Covers each uncollected piece of a puzzle card with a mask sprite, checking the lobby's puzzle
 * data every frame.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
	public class PuzzleMask : MonoBehaviour
	{
		public UISprite[] Mask;
        private UISprite itemSprite;
		// Use this for initialization
		void Start ()
		{
            // The sibling at index 0 holds the card sprite whose name keys puzzleDatas.
            itemSprite = transform.parent.GetChild(0).gameObject.GetComponent<UISprite>();

            for (int i = 0; i < Mask.Length; i++)
            {
                Mask[i].gameObject.SetActive(true);
            }
		}
		
		// Update is called once per frame
		void Update ()
		{
            if (XMain.instance.lobby == null)
            {
                return;
            }

            if (!XMain.instance.lobby.puzzleDatas.ContainsKey(itemSprite.spriteName)) {
                return;
            }

            PuzzleData data = XMain.instance.lobby.puzzleDatas[itemSprite.spriteName];
            
            for(int ii =0; ii < Mask.Length; ii++)
            {
                // Mask i follows piece i, so there must be no more masks than the nine entries in
                // collected.
                Mask[ii].gameObject.SetActive(!data.collected[ii]);
            }
		}
	}
}
