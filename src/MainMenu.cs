/*
 * Runs the menu scene: at start each ForTweens object scales up from zero over 0.1 seconds with a
 * bounce ease, and PlayGame loads the scene named Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour {

   public GameObject[] ForTweens;
	// Use this for initialization
	void Start ()
                {
                    foreach(var item in ForTweens)
                    {
                            iTween.ScaleFrom(item,iTween.Hash("x" , 0,
                                                    "y" ,0,
                                                    "z" ,0,
                                                    "easetype",iTween.EaseType.easeInBounce,
                                                    "time", 0.1f));
                    }
                }

    public void PlayGame()
    {
        SceneManager.LoadScene("Game");
    }

}
