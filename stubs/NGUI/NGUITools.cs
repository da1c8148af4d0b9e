// Stand-in for NGUI's NGUITools (NGUI, the UI kit, can't be had): the helpers the scripts call to
// build and find UI objects: AddChild (a new or prefab-copied child, reset under its parent),
// AddSprite, SetActive/GetActive, FindInParents, FindActive, FindCameraForLayer, RandomRange
// (both ends included) and UpdateWidgetCollider (a box collider sized to the widget).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // A new empty child of the parent, at its origin, on its layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    // A copy of the prefab made a child of the parent, at its origin, on its layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null)
        {
            go.name = prefab.name;
            Attach(parent, go);
        }
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // A sprite of the atlas on a new child, drawn above the widgets already under go.
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = 0;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            depth = Mathf.Max(depth, w.depth + 1);
        }
        return AddSprite(go, atlas, spriteName, depth);
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
    {
        GameObject child = AddChild(go);
        child.name = "Sprite";
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = depth;
        return sprite;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    // The nearest T on the object or above it.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? FindInParents<T>(trans.gameObject) : null;
    }

    // Every enabled T on an active object.
    public static T[] FindActive<T>() where T : Component
    {
        List<T> list = new List<T>();
        foreach (Object o in Object.FindObjectsOfType(typeof(T)))
        {
            T comp = o as T;
            Behaviour b = comp as Behaviour;
            if (comp != null && (b == null || b.enabled))
            {
                list.Add(comp);
            }
        }
        return list.ToArray();
    }

    // The camera that sees the layer (its culling mask holds it), else the first camera.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera first = null;
        foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
        {
            Camera cam = o as Camera;
            if (cam == null)
            {
                continue;
            }
            if ((cam.cullingMask & mask) != 0)
            {
                return cam;
            }
            if (first == null)
            {
                first = cam;
            }
        }
        return first;
    }

    // A whole number from min to max, both included.
    public static int RandomRange(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        return Random.Range(min, max + 1);
    }

    // Sizes the object's box collider to its widget.
    public static void UpdateWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (box == null || w == null)
        {
            return;
        }
        Vector4 r = w.localRect;
        box.center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f);
        box.size = new Vector3(w.width, w.height, 0f);
    }
}
