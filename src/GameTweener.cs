/*
 * When the scene starts, pops in each object in ForTweens by scaling it from zero up to its
 * current scale over half a second with an easeInQuint curve.
 */
using UnityEngine;

public class GameTweener : MonoBehaviour
{

    public GameObject[] ForTweens;
    public GameObject Playerobj;

	// Use this for initialization
	void Start () {
        foreach(var item in ForTweens)
            {
                iTween.ScaleFrom(item,iTween.Hash(
                                               "x" , 0,
                                               "y" ,0,
                                               "z" ,0,
                                               "easetype",iTween.EaseType.easeInQuint,
                                               "time", 0.5f));
            }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
