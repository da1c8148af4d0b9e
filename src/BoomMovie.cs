/*
 * Plays a one-shot frame animation by renaming a UISprite once per Update, from frame 01 up to 28,
 * then deactivates its GameObject. playStart resets the counter and shows the object, Update
 * advances frames while animateType is 1, and stop ends playback.
 */
using UnityEngine;

public class BoomMovie : MonoBehaviour
{
    string title = "boom_mobile_";
    int max = 28;
    public UISprite mainFrame;
    int counter;
    // 0 - none, 1 - win
    int animateType;

    // Use this for initialization
    void Start()
    {
        mainFrame.width = 400;
        mainFrame.height = 400;
    }

    // Update is called once per frame
    void Update()
    {
        if (animateType == 0)
        {
            return;
        }
        else if (animateType == 1)
        {
            // After frame 28 is shown the counter is 29, so the next Update calls stop.
            if (counter <= max)
            {
                // Single digits are zero-padded, so counter 5 gives a name ending in 05 and
                // counter 12 one ending in 12.
                if (counter < 10)
                {
                    mainFrame.spriteName = title + "0" + counter;
                }
                else
                {
                    mainFrame.spriteName = title + counter;
                }
                counter++;
            }
            else
            {
                stop();
            }
        }
    }

    public void stop()
    {
        animateType = 0;
        
        if(gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        
    }

    public void playStart()
    {
        counter = 1;
        mainFrame.spriteName = string.Empty;
        animateType = 1;

        if(!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }


        
    }
}
