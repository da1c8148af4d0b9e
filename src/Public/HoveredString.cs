using UnityEngine;


namespace Public
{
public class HoveredString : MonoBehaviour
{
    public string hoveredString = string.Empty;

    /// <summary>
    /// Held as an int, so only whole seconds can be set.
    /// </summary>
    public int waitSeconds = 1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
}
