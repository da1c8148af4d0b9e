/*
 * Holds a set of BoomMovie effects, hides all of them on Start and plays one by array index on
 * request.
 */
using UnityEngine;

public class BoomReduce : MonoBehaviour {
    public BoomMovie[] movies;

    
	// Use this for initialization
    void Start()
    {
        stopAll();
    }

    public void PlayEffect(int index)
    {
        movies[index].playStart();
    }

    public void stopAll()
    {
        for (int j = 0; j < movies.Length; j++)
        {
            movies[j].stop();
        }


    }
}
