/*
 * Holds the url that the bulletin panel sets on each listed entry.
 */
using UnityEngine;

namespace Lobby
{
public class BulletinPromotionClick : MonoBehaviour {

	public string url;
	void onBack()
	{

	}
	void OnClick()
	{
	}
}
}
