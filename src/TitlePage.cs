/*
 * Closing destroys the whole GameObject, which is how Game02.ClosePage closes pages.
 */
using UnityEngine;

public class TitlePage : MonoBehaviour
{
    public void ClosePage()
    {
        Destroy(this.gameObject);
    }
}
