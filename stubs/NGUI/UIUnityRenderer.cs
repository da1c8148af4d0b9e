// Stand-in for UIUnityRenderer, the NGUI add-on that draws a Unity renderer (a particle system)
// inside an NGUI panel (can't be had): nothing is drawn; ResetMaterial takes the renderer's current
// material, as the add-on does after a script swaps it.
using UnityEngine;

public class UIUnityRenderer : MonoBehaviour
{
    private Material m_Material;

    public void ResetMaterial()
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null)
        {
            m_Material = r.material;
        }
    }
}
