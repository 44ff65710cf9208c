/*
 * Registers the player arriving on a pillar and awards landing points. A start pillar just becomes
 * GameManager's current pillar. Any other pillar, when an object whose name contains Player enters
 * while hit is true, becomes current, has the manager spawn the next pillar, lowers the remaining
 * count and unlocks input; a count of zero completes the level. ShowScore turns a distance into a
 * tier and adds points scaled by level.
 */
using UnityEngine; 
using UnityEngine.UI;

public class PillarScript : MonoBehaviour
{
	public Transform SpawnPos;

    public Vector3 offsets ;
    public GameObject Perfect,Good,Great,PerfectScore,GoodScore,GreatScore;
    public Text PerfectScoretext, GoodScoretext, GreatScoretext;
    
    public bool isStart = false;

    void OnTriggerEnter (Collider incoming)
	{
        // Start pillars accept any entering collider and return before the landing checks.
        if(isStart)
        {
            FindObjectOfType<GameManager>().currentPillar = this.gameObject;
            return;
        }

		if(incoming.gameObject.name.Contains("Player") && GameManager._gameManager.hit == true)
		{
            FindObjectOfType<GameManager>().currentPillar = this.gameObject;
            GameManager._gameManager.SpawnNewPillar();
            GameManager._gameManager.totalPillars--;
			GameManager._gameManager.MoveCar = false;
		}

        // check for level complete
        if(GameManager._gameManager.totalPillars == 0 && GameManager._gameManager.hit == true)
        {
            GameManager._gameManager.OnLevelComplete();
        }
    }

    /// <summary>
    /// Tiers by distance: under 0.1 is Perfect at level × 4, under 0.2 Great × 3, under 0.3 Good ×
    /// 2, and otherwise plain level points with the Good popup and Ok overlay; at level 5, a
    /// distance of 0.15 adds 15.
    /// </summary>
    public void ShowScore(float distance)
    {
        if(distance < 0.1f)
        {
            Perfect.SetActive(true);
            PerfectScoretext.text = "+" + (GameManager._gameManager.level*4).ToString();
            BetweenLevelsScript.store.GameScore += GameManager._gameManager.level*4;
            PerfectScore.SetActive(true);
            // Switching the overlay off first means each call activates it again, even if it was
            // still showing.
            GameManager._gameManager.OverLayPerfect.SetActive(false);
            GameManager._gameManager.OverLayPerfect.SetActive(true);
        }
        else if(distance < 0.2f)
        {
            Great.SetActive(true);
            GreatScoretext.text = "+" + (GameManager._gameManager.level*3).ToString();
            BetweenLevelsScript.store.GameScore += GameManager._gameManager.level*3;
            GreatScore.SetActive(true);
            GameManager._gameManager.OverLayGreat.SetActive(false);
            GameManager._gameManager.OverLayGreat.SetActive(true);
        }
        else if(distance < 0.3f)
        {
            Good.SetActive(true);
            GoodScoretext.text = "+" + (GameManager._gameManager.level*2).ToString();
            BetweenLevelsScript.store.GameScore += GameManager._gameManager.level*2;
            GoodScore.SetActive(true);
            GameManager._gameManager.OverLayGood.SetActive(false);
            GameManager._gameManager.OverLayGood.SetActive(true);
        }
        else
        {
            Good.SetActive(true);
            GoodScoretext.text = "+" + (GameManager._gameManager.level).ToString();
            BetweenLevelsScript.store.GameScore += GameManager._gameManager.level;
            GoodScore.SetActive(true);
            GameManager._gameManager.OverLayOk.SetActive(false);
            GameManager._gameManager.OverLayOk.SetActive(true);
        }

    }
	
}
