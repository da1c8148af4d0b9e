/*
 * Lazily creates one host object for running coroutines and parents it under the scene object
 * named "Game32". OnDestroy clears the cached instance, so the next access builds a new host.
 */
namespace Game32 
{
using UnityEngine;
 
public class CoroutineMgr : MonoBehaviour {
    private static CoroutineMgr _instance = null;
    public static CoroutineMgr Instangce
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                _instance = go.AddComponent<CoroutineMgr>();
                _instance.name = "CoroutineMgr";
                
                go.transform.parent= GameObject.Find("Game32").gameObject.transform;
            }
            return _instance;
        }
    }
    void OnDestroy() 
    {
        _instance = null;
    }
}

}
