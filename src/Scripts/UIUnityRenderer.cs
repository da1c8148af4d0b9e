using UnityEngine;

// Draws a Unity renderer (particles) inside an NGUI panel; ResetMaterial takes the renderer's new material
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
