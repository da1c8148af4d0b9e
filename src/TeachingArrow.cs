/*
 * Makes an arrow bob every 0.5 seconds: it moves 10 units one way, then 10 units back on the next
 * tick. The axis and sign come from the object's local rotation angle, so the first step points in
 * the direction the arrow faces.
 */
using UnityEngine;

public class TeachingArrowBounce : MonoBehaviour
{
    /// <summary>
    /// Phase flag: 1 means the next tick moves out and 2 means it moves back. It is 0 only while a
    /// move runs.
    /// </summary>
    int fllowFal = 1;

    void Start () 
	{
        InvokeRepeating("ArrowBounce",0.5f,0.5f);
	}

    void ArrowBounce()
    {
        if (fllowFal == 1)
        {
            fllowFal = 0;
            Vector3 vec = gameObject.transform.localPosition;
            Vector3 vecDir;
            float angle;
            gameObject.transform.localRotation.ToAngleAxis(out angle,out vecDir);
            // The angle in degrees is cut down to an int, so only the listed values move the
            // arrow. Any other angle leaves it where it is, while the phase still alternates.
            switch ((int)angle)
            {
                case 90:
                    gameObject.transform.localPosition = new Vector3(vec.x - 10.0f,vec.y,vec.z);
                    break;
                case -90:
                    gameObject.transform.localPosition = new Vector3(vec.x + 10.0f,vec.y,vec.z);
                    break;
                case 180:
                    gameObject.transform.localPosition = new Vector3(vec.x, vec.y - 10.0f, vec.z);
                    break;
                case 0:
                    gameObject.transform.localPosition = new Vector3(vec.x, vec.y + 10.0f, vec.z);
                    break;
            }
            fllowFal = 2;
        }
        else if (fllowFal == 2)
        {
            fllowFal = 0;
            Vector3 vec = gameObject.transform.localPosition;
            Vector3 vecDir;
            float angle;
            gameObject.transform.localRotation.ToAngleAxis(out angle, out vecDir);
            switch ((int)angle)
            {
                case 90:
                    gameObject.transform.localPosition = new Vector3(vec.x + 10.0f,vec.y, vec.z);
                    break;
                case -90:
                    gameObject.transform.localPosition = new Vector3(vec.x - 10.0f, vec.y, vec.z);
                    break;
                case 180:
                    gameObject.transform.localPosition = new Vector3(vec.x, vec.y + 10.0f, vec.z);
                    break;
                case 0:
                    gameObject.transform.localPosition = new Vector3(vec.x, vec.y - 10.0f, vec.z);
                    break;
            }
            fllowFal = 1;
        }
    }
}
