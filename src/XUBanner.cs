/*
 * Cycles a UICenterOnChild through its children, centring the next one every two seconds and
 * wrapping to the first after the last.
 */
using UnityEngine;
using System.Collections;

public class XUBanner : MonoBehaviour {

    public UICenterOnChild center;

    GameObject cObj=null;
    int index = 0;
    int newIndex = 0;

    void Start()
    {
        cObj = center.gameObject;
        index = center.gameObject.transform.childCount;
    }
	
	// Update is called once per frame
	void Update () 
    {

	}

    void OnEnable()
    {
        // Started by name so OnDisable can stop it by name; the first two-second wait lets Start
        // set cObj and index before they are used.
        StartCoroutine("PlayBanner");
    }

    void OnDisable()
    {
        StopCoroutine("PlayBanner");
    }

    IEnumerator PlayBanner()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);
            // newIndex survives a disable and re-enable, so the rotation resumes where it left
            // off.
            newIndex += 1;
            if (newIndex >= index)
                newIndex = 0;
            Debug.Log(newIndex.ToString());
            center.CenterOn(cObj.transform.GetChild(newIndex));
        }
    }
}
