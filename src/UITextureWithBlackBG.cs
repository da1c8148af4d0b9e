/*
 * On start, gives the sibling UITexture XMain's black texture, tinted white with alphaValue as its
 * opacity (default 100 of 255). Any error is ignored.
 */
using UnityEngine;

public class UITextureWithBlackBG : MonoBehaviour
{
	private void Start()
	{
		try
		{
			UITexture component = base.GetComponent<UITexture>();
			if (component != null && XMain.instance.blackTexture != null)
			{
				component.mainTexture = XMain.instance.blackTexture;
				component.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, this.alphaValue);
			}
		}
		catch
		{
		}
	}

	public byte alphaValue = 100;
}
