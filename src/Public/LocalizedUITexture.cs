/*
 * Sets the sibling UITexture's texture from textures, indexed by the current language code, on
 * Start or when refresh is called. Codes past the array's end leave the texture unchanged.
 */
using UnityEngine;


namespace Public
{
    public class LocalizedUITexture : MonoBehaviour {
        public Texture[] textures;

	    // Use this for initialization
	    void Start () {
		    refresh ();
	    }
	
	    // Update is called once per frame
	    void Update () {
	    }
	
	    public void refresh(){
		    UITexture l_tex;
		    l_tex = GetComponent<UITexture>();
            if (l_tex && Utility.RentetiaUtility.languageCode < textures.Length)
            {
                l_tex.mainTexture = textures[Utility.RentetiaUtility.languageCode];
		    }
	    }
    }
}
