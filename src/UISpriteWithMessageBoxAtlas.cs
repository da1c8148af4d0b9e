/*
 * On start, moves the sibling UISprite to XMain's message box atlas and sets the sprite named in
 * spriteName, when both exist.
 */
using UnityEngine;

public class UISpriteWithMessageBoxAtlas : MonoBehaviour
{
	private void Start()
	{
		UISprite component = base.GetComponent<UISprite>();
		if (component != null && !XMain.isDestroy && XMain.instance.MessageBoxAtlas != null)
		{
			component.atlas = XMain.instance.MessageBoxAtlas;
			component.spriteName = this.spriteName;
		}
	}

	public string spriteName;
}
