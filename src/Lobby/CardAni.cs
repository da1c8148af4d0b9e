using UnityEngine;
using System.Collections;

namespace Lobby
{
[ExecuteInEditMode]
public class CardAni : MonoBehaviour {

    public bool AutoFindAll = false;
    public Texture2D[] AllTextures;
    public UILabel text;

    public int loopTimes = 1;
    private int currentLoopTimes = 0;

    UITexture uiTexture;

    ParticleSystem[] particles;
 
    public delegate void OnComplete();
    public OnComplete onComplete;

    public AudioClip sound;
    public bool showTextFirst;

	void Start () 
    {
        uiTexture = gameObject.GetComponent<UITexture>();
        
        CancelInvoke("GraphicUpdate");
        
        InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
        
    }
    
    private int waitTick = 0;
    private bool isPlay= false;
    
    private int currentIndex = 0;

    private AudioSource audioSource;

    private void OnDestroy()
    {
        Public.BundleLoader.Delete(gameObject);
        if (null != audioSource)
        {
            audioSource.clip = null;
            Destroy(audioSource);
            audioSource = null;
        }

        if (onComplete != null)
        {
            onComplete();
            onComplete = null;
        }
    }


    void GraphicUpdate() 
    {
        if(uiTexture == null)
            return;

        if (isPlay == false)
            return;

        // 텍스쳐 순환하면서 출력.
        if (currentIndex >= AllTextures.Length)
        {
            currentLoopTimes++;
            if (currentLoopTimes < loopTimes)
            {
                currentIndex = 0;
            }
            else
            {
                waitTick++;
                text.gameObject.SetActive(true);

                if (waitTick == 1)
                {
                    foreach (ParticleSystem ps in particles)
                        ps.loop = false;
                }
                else if (waitTick > 30)
                {
                    isPlay = false;
                    currentIndex = 0;

                    gameObject.SetActive(false);
                    uiTexture.mainTexture = AllTextures[currentIndex];

                    Public.BundleLoader.Delete(gameObject);
                    if (null != audioSource)
                    {
                        audioSource.clip = null;
                        Destroy(audioSource);
                        audioSource = null;
                    }

                    DestroyImmediate(gameObject);

                    if (onComplete != null)
                    {
                        onComplete();
                        onComplete = null;
                    }
                }
                else
                {
                    if (uiTexture != null && waitTick > 20)
                    {
                        float alpha = 1 - ((waitTick - 20) / 10f);
                        uiTexture.alpha = alpha;
                    }
                }
            }
            return;
        }


        uiTexture.mainTexture = AllTextures[currentIndex];
		uiTexture.MakePixelPerfect();
        currentIndex++;
    }
    
	void LateUpdate () 
    {
#if UNITY_EDITOR
        if (isPlay == false)
        {
            if (AutoFindAll)
            {
                ArrayList allTextures = new ArrayList();

                foreach (UnityEngine.Object obj in UnityEngine.Resources.FindObjectsOfTypeAll(typeof(Texture2D)))
                {
                    if (UnityEditor.EditorUtility.IsPersistent(obj) == false)
                        continue;

                    Texture2D tex = (Texture2D)obj;
                    allTextures.Add(tex);
                }

                allTextures.Sort(delegate(object t1, object t2)
                {
                    return string.Compare(((Texture2D)t2).name, ((Texture2D)t1).name
                        , true);
                });

                AllTextures = new Texture2D[allTextures.Count];
                for (int i = 0; i < allTextures.Count; i++)
                {
                    AllTextures[i] = (Texture2D)allTextures[i];
                }

                AutoFindAll = false;
            }
        }
#endif
    }

    public void Play(string content, OnComplete a_onComplete)
    {
        onComplete = a_onComplete;
        
        isPlay = true;
        currentIndex = 0;
        waitTick = 0;
        
        gameObject.SetActive(true);


        text.text = content;
		text.gameObject.SetActive (showTextFirst);

        particles = GetComponentsInChildren<ParticleSystem>();
        if (null != sound)
            audioSource = SoundPlayer.PlaySound(sound, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, true);
    }

}
}
