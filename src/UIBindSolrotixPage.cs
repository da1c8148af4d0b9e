/*
 * A lazily created single page. The m_Current property instantiates the "BindSolrotixPage"
 * resource prefab on first use and caches its component, and Show makes it active. The register
 * button opens a web page outside the game. Cancel only hides the object, so the next Show reuses
 * it.
 */
using UnityEngine;

public class UIBindSolrotixPage : MonoBehaviour
{
    public UIInput m_Psw;
    public UIInput m_PhoneNumber;
    private static UIBindSolrotixPage Current;
    public static UIBindSolrotixPage m_Current
    {
        get
        {
            if (Current == null)
            {
                // Assumes the resource loads as a GameObject that carries this component.
                Current = (Instantiate(Resources.Load("BindSolrotixPage")) as GameObject).GetComponent<UIBindSolrotixPage>();                
            }
            return Current;
        }
    }

    public static void Show()
    {
        if (!Current)
        {
            Current = m_Current;
        }
        // Activates only when the page is hidden, so calling Show while it is visible has no
        // effect.
        if (!Current.gameObject.activeSelf)
        {
            NGUITools.SetActive(Current.gameObject, true);
        }
    }

    void OnDestroy()
    {
        if (Current != null)
        {
            Destroy(Current);
            // Clearing the static reference makes the next access instantiate a fresh page.
            Current = null;
        }
    }
    

    public void OnRegiSolrotixBtnClick()
    {
        Application.OpenURL("https://www.portal.example/Login");
    }

    public void OnBindBtnClick()
    {

        return;
    }

    public void OnCancelBtnClick()
    {
        NGUITools.SetActive(this.gameObject , false);
    }

}
