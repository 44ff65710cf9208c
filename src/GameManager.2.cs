/*
 * Runs one level of a road-stretching game: the player holds to grow a road from the current
 * pillar, releases to drop it, and the player is then moved across. Start loads the saved level
 * and skews the weighted tables that pick pillar gaps, sizes and moving or growing behaviour.
 * Update reads input, SpawnNewPillar lays out the next pillar whenever PillarScript reports a
 * landing, and check then onRotateComplete drop the road, hand the shot between two alternating
 * virtual cameras and move the player. Game over, a rewarded-ad retry, level completion and
 * ad-paced scene restarts also run here, and other scripts reach the instance through
 * _gameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using MoreMountains.NiceVibrations;
using Cinema = Cinemachine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Start; PillarScript reaches the running manager through it.
    /// </summary>
    public static GameManager _gameManager;
    public GameObject player;
    public Text GameScore, HighScore, levelCompleteCoins;
    public bool IsMoving;
	public Transform SpawnObject, nextpos;
    public Text HUDScore, HUDLevel;
    public Image Barfill;
    public RectTransform car2d;
	public int level =1;
    public int spawnCounter;
    /// <summary>
    /// Set by game over and level completion; while true, Update ignores input.
    /// </summary>
    bool isGameOver;
    /// <summary>
    /// Road dropped last; RetryGame destroys it before reviving the player.
    /// </summary>
    Transform lastRoad;
    /// <summary>
    /// Revives used in this scene load; OngameOver offers the retry button only while it is zero.
    /// </summary>
    int retries;


    public Animator cameraAnimator;

    public float roadSpeed;

    [Header("Pillar")]
    public GameObject Pillar;
    public GameObject EndPillar;
    public GameObject currentPillar, lastPillar, targetPillar,nextPillar;
    /// <summary>
    /// Pillars still to land on: starts at LevelPillars(level), PillarScript lowers it by one per
    /// landing, and zero completes the level.
    /// </summary>
    public int totalPillars;
    public int startPillars = 5;
    public int pillarsFactor = 10;
    public int calculatedPillars = 0;
    /// <summary>
    /// Where the pillar after nextPillar will go, computed one step ahead by GetNextPos.
    /// </summary>
    public Vector3 nextPillarPosition;
    
    [Header("Cinemachine")]
    public Cinema.CinemachineTargetGroup targetGroup1;
    public Cinema.CinemachineTargetGroup targetGroup2;
    public Cinema.CinemachineTargetGroup endTargetGroup;
    public Cinema.CinemachineVirtualCamera vcam1, vcam2, endCam, failCam; 
    /// <summary>
    /// The current pair frames the live shot while the next pair waits; SpawnNewPillar swaps the
    /// target groups and onRotateComplete swaps the cameras each step.
    /// </summary>
    public Cinema.CinemachineTargetGroup CurrentTargetGroup;
    public Cinema.CinemachineVirtualCamera currentVcam;
    public Cinema.CinemachineTargetGroup nextTargetGroup;
    public Cinema.CinemachineVirtualCamera nextVcam;


    /// <summary>
    /// Set on the first press; WaitForTutorial shows the tutorial only if it is still false.
    /// </summary>
    bool started;

    AudioSource m_audioSource;

    Func<bool, bool> increaseStrategyFn ;
    public bool prevDirection;

    System.Random randomObject;

    public GameObject tutorial;

    public GameObject OverLayPerfect;
    public GameObject OverLayGreat;
    public GameObject OverLayGood;
    public GameObject OverLayOk;

    /// <summary>
    /// Reward for finishing the level; Start sets it to 5 × level, and MeterAnimation counts it
    /// down while crediting coins one at a time.
    /// </summary>
    private int levelCoins = 5;
    public GameObject LevelCompleteScene;


    public CharacterManager character;

    public TMPro.TextMeshPro characterCoinsText;
    public Text InGameCoins;
    /// <summary>
    /// Gap length to weight out of about 100, walked by statisticDistance; Start shifts weight from
    /// the short gaps toward the long ones as the level rises.
    /// </summary>
    Dictionary<float, float> distances = new Dictionary<float, float>(){
        {7f,   0.1f},
        {6.5f, 0.1f},
        {6f,   0.1f},
        {5.5f, 0.2f},
        {5f,   0.25f},
        {4.5f, 0.75f},
        {4f,   1f},
        {3.5f, 12f},
        {3f,   42f},
        {2.5f, 44f},
    };
    /// <summary>
    /// Pillar x/z scale to weight out of 100, walked by getScale.
    /// </summary>
    Dictionary<float, float> scales = new Dictionary<float, float>(){
        {0.65f, 5f},
        {1f,    90f},
        {1.2f,  5f},
    };

    /// <summary>
    /// Weights for whether a target pillar moves; Start moves weight toward true from level 16.
    /// </summary>
    Dictionary<bool, float> isMoving = new Dictionary<bool, float>(){
        {true, 5f},
        {false,95f}
    };

    /// <summary>
    /// Weights for whether a target pillar grows; Start moves weight toward true from level 11.
    /// </summary>
    Dictionary<bool, float> isIncreasing = new Dictionary<bool, float>(){
        {true,5f},
        {false,95f}
    };


    #region Road
    /// <summary>
    /// Road being grown: non-null from the press until onRotateComplete, and Update only starts a
    /// new road while it is null.
    /// </summary>
    [System.NonSerialized] public Transform currentRoad;
	[System.NonSerialized] public bool Spawned;
    /// <summary>
    /// Current x-scale of the road, capped at 10 by Update.
    /// </summary>
    private float length;

    public bool RoadCompletToReach;

	/// <summary>
	/// While true, Update accepts no input; set during the start animation and while a dropped road
	/// is being crossed, and cleared by landings and retries.
	/// </summary>
	public bool MoveCar;
	public Vector3 nextposition;
	/// <summary>
	/// Passed to MovePlayers, and PillarScript counts a landing only while it is true.
	/// </summary>
	public bool hit;
	
    public float prevDistance;
	
    public AudioSource roadAudio;

	public float roadPitchRatio;
	public AudioClip releaseSound;
    /// <summary>
    /// Captured in Start so every release can put roadSpeed back.
    /// </summary>
    private float originalRoadspeed;
    	
	public GameObject HudUI;
	public GameObject PauseUi;
	public GameObject Gameoverui;
	public GameObject LevelCompleteui;

    #endregion

    void Awake()
    {
        increaseStrategyFn = increaseStrategy();
    }

    void Start ()
    {
        // Level persists in PlayerPrefs under "level", defaulting to 1; OnLevelComplete writes the
        // incremented value before the next load.
        MMVibrationManager.iOSInitializeHaptics();
        randomObject = new System.Random();
		level = PlayerPrefs.GetInt("level",1);
        totalPillars = LevelPillars(level);
        // Assigned in Start, not Awake, so _gameManager stays unset until this runs.
        _gameManager = this;
        HudUI.SetActive (true);

        
        #region fix
        
        Gameoverui.SetActive (false);
        PauseUi.SetActive (false);
        #endregion

        spawnCounter++;
        HUDLevel.text = level.ToString();

        prevDirection = true;

        // Needs currentPillar already assigned; the first gap is measured from it.
        nextPillarPosition = GetNextPos(currentPillar.transform.position);
        
        m_audioSource = GetComponent<AudioSource>();

        // vcam1 with targetGroup1 starts live and vcam2 with targetGroup2 waits.
        CurrentTargetGroup = targetGroup1;
        currentVcam = vcam1;
        nextTargetGroup = targetGroup2;
        nextVcam = vcam2;

        // Blocks input until WaitForStartAnimation clears it one second later.
        MoveCar = true;
        originalRoadspeed = roadSpeed;

        StartCoroutine(WaitForStartAnimation());
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");

        // Level 3 gives 15 coins.
        levelCoins = 5 * level;

        //Change Car
        if(EconomyManager.instance.storeUsedItem != null)
        {
            player.GetComponent<PlayerController>().ChangeCar();
        }

        // Weight shifts grow with level up to 40 and then stop; the changes cancel out, so the
        // table total stays 100.5. At level 10 the 2.5 gap drops from 44 to 34 and the 3.5 gap
        // rises from 12 to 19.5.
        int sendLevel = Math.Min(level, 40);

        distances[2.5f] = distances[2.5f] - sendLevel * 1f;
        distances[3f]   = distances[3f] - sendLevel * 1f;
        distances[3.5f] = distances[3.5f] + sendLevel * 0.75f;
        distances[4f]   = distances[4f]   + sendLevel * 0.35f;
        distances[4.5f] = distances[4.5f] + sendLevel * 0.2f;
        distances[5f]   = distances[5f]   + sendLevel * 0.2f;
        distances[5.5f] = distances[5.5f] + sendLevel * 0.2f;
        distances[6f]   = distances[6f]   + sendLevel * 0.1f;
        distances[6.5f] = distances[6.5f] + sendLevel * 0.1f;
        distances[7f]   = distances[7f]   + sendLevel * 0.1f;

        
        // Gains one point per level past 10, capped at 20; level 14 gives true 9 and false 91.
        if(level > 10)
        {
            int increasingAmmount = Math.Min(level - 10, 20);

            isIncreasing[true] += increasingAmmount;
            isIncreasing[false] -= increasingAmmount;
        }

        // Same for moving pillars past level 15; level 20 gives true 10 and false 90.
        if(level > 15)
        {
            int movingAmmount = Math.Min(level - 15, 20);

            isMoving[true] += movingAmmount;
            isMoving[false] -= movingAmmount;
        }


    }
    /// <summary>
    /// Shows the tutorial three seconds in if the player has not pressed yet.
    /// </summary>
    IEnumerator WaitForTutorial() {
        yield return new WaitForSeconds(3);
        if(!started)
        {
            tutorial.SetActive(true);
        }
    }

    /// <summary>
    /// Spawns the first pillar, then after one second starts the tutorial timer, shows the tutorial
    /// at once on level 1 and unlocks input.
    /// </summary>
    IEnumerator WaitForStartAnimation() {
        StartCoroutine(NewPillar());
        yield return new WaitForSeconds(1);
        StartCoroutine(WaitForTutorial());
        if(level==1)
        {
            tutorial.SetActive(true);
        }
        MoveCar = false;
    }
    /// <summary>
    /// Integer division: with the defaults, levels 1 to 9 need 5 pillars and level 25 needs 7.
    /// </summary>
    int LevelPillars(int level){
        return startPillars + level / pillarsFactor;
    }
    /// <summary>
    /// SpawnNewPillar runs only after this zero-second wait, not in the step that started the
    /// coroutine.
    /// </summary>
    IEnumerator NewPillar() {
        yield return new WaitForSeconds(0);
        SpawnNewPillar();
    }
	void Update () 
    {
        // Input counts only while a current pillar exists, no road is being crossed and the game
        // is not over.
        if(currentPillar && !MoveCar && !isGameOver)
        {
            // Freezing the target pillar's motion and growth on the press keeps the gap fixed
            // while the road grows.
            if(Input.GetMouseButtonDown(0) && currentRoad == null)
            {
                MovingPillar mp = targetPillar.GetComponent<MovingPillar>();

                if(mp && mp.isMoving)
                {
                    mp.isMoving = false;
                }

                IncreasingPillar ip = targetPillar.GetComponent<IncreasingPillar>();

                if(ip && ip.isIncresing)
                {
                    ip.isIncresing = false;
                }

                started = true;
                tutorial.SetActive(false);
                // Spawns at the pillar's SpawnPos with the yaw of the pillar's parent and z rolled
                // to 90; check later turns z back to 0 to lay the road down.
                currentRoad = Instantiate(SpawnObject, currentPillar.GetComponent<PillarScript>().SpawnPos.position,Quaternion.Euler(0,currentPillar.transform.parent.eulerAngles.y,90));
                length = 0;
                
                roadAudio = currentRoad.GetComponent<AudioSource>();
                roadAudio.Play();
            }

            if(Input.GetMouseButton(0) && currentRoad != null)
            {
                // Each held frame adds deltaTime × roadSpeed to the x-scale and raises the pitch;
                // at 10 growth stops and the release below fires.
                if(length < 10f)
                {
                    length   += Time.deltaTime * roadSpeed;
                    currentRoad.localScale = new Vector3(length, 1, 1);
                    roadAudio.pitch += Time.deltaTime * roadPitchRatio;
                }
            }

            // The cap releases the road even while still held; either release needs a road.
            if((Input.GetMouseButtonUp(0) || length >= 10f) && currentRoad != null)
            {
                roadSpeed = originalRoadspeed;
                roadAudio.Stop();
                
                // Recording lastPillar makes SpawnNewPillar ignore this pillar until the player
                // reaches another; MoveCar blocks input while the road drops.
                lastPillar = currentPillar;
                MoveCar = true;
                check();
                m_audioSource.PlayOneShot (releaseSound);

            }
            
        }
        
        // Runs every frame, even after game over: mirrors the score, and raises and saves the high
        // score once the score passes it.
        GameScore.text = BetweenLevelsScript.store.GameScore.ToString();
		if(BetweenLevelsScript.store.GameScore > BetweenLevelsScript.store.HighScore)
		{
			BetweenLevelsScript.store.HighScore = BetweenLevelsScript.store.GameScore;
            PlayerPrefs.SetInt("HighScore", BetweenLevelsScript.store.HighScore);
		}
        HighScore.text = BetweenLevelsScript.store.HighScore.ToString();
        
        HUDScore.text = totalPillars.ToString();
        // Share of pillars already passed: with 5 pillars and 3 left, (1/5) × 2 = 0.4, and the 2D
        // car marker's anchors follow it.
        Barfill.fillAmount = (1f/LevelPillars(level))*(LevelPillars(level) - totalPillars);
        car2d.anchorMin = new Vector2(Barfill.fillAmount,0);
        car2d.anchorMax = new Vector2(Barfill.fillAmount,1);

        InGameCoins.text = EconomyManager.instance.coins.ToString();
        levelCompleteCoins.text = EconomyManager.instance.coins.ToString();

    }

    public void SpawnNewPillar()
    {
        // Skips when the current pillar is still the one the last road left from, so each pillar
        // advances the course once.
        if(currentPillar == lastPillar) return;

        GameObject spawnPillar = Pillar;

        // With three pillars left, the pillar spawned ahead becomes the end pillar.
        if(totalPillars == 3)
        {
             spawnPillar = EndPillar;
        }

        // On the first call no pillar waits ahead, so a regular one is made at the precomputed
        // spot and the live target group aims at its Collider.
        if(nextPillar == null)
        {
            nextPillar = Instantiate(Pillar, nextPillarPosition, Quaternion.EulerAngles(0, 0, 0));
            CurrentTargetGroup.m_Targets[1].target = nextPillar.transform.Find("Collider");
            spawnPillar = Pillar;
        }

        Vector3 nextPos = nextPillar.transform.position;

        // Looks one more step ahead from the pillar now waiting.
        nextPillarPosition = GetNextPos(nextPos);

        int value = 0;

        // A step along z gives the target pillar a yaw of -90; a step along x leaves it at 0.
        if(nextPos.z != nextPillarPosition.z)
        {
            value = -90;
        }
        targetPillar = nextPillar;


        // Another pillar is spawned ahead only while more than two remain, so after the end pillar
        // no more appear.
        if(totalPillars > 2)
        { 
            targetPillar.transform.eulerAngles = new Vector3(0, value, 0);


            float scaleX = getScale();

            if(spawnPillar == EndPillar) scaleX = 1.2f;
            
            nextPillar = Instantiate(spawnPillar, nextPillarPosition, Quaternion.EulerAngles(0, 0, 0));
            nextPillar.transform.localScale = new Vector3(scaleX,1,scaleX);
            
            // The waiting and end target groups aim at the new pillar, then the groups trade roles
            // so the next shot frames it.
            nextTargetGroup.m_Targets[1].target = nextPillar.transform.Find("Collider");
            endTargetGroup.m_Targets[1].target = nextPillar.transform.Find("Collider");

            Cinema.CinemachineTargetGroup temp = nextTargetGroup;
            nextTargetGroup = CurrentTargetGroup;
            CurrentTargetGroup = temp;
        }

        MovingPillar mpbase = targetPillar.GetComponent<MovingPillar>();

        if(mpbase)
        {
            // End pillars never move, whatever the roll.
            mpbase.isMoving = GetMovingPillar() && targetPillar.tag != "EndPillar";

            mpbase.SetTarget();
        }

        IncreasingPillar ipbase = targetPillar.GetComponent<IncreasingPillar>();

        if(ipbase) {
           // Growth is only tried on unscaled pillars that are not moving.
           if(targetPillar.transform.localScale.x == 1 && !mpbase.isMoving)
                ipbase.isIncresing = GetIncreasingPillar(); 
        }
        
        targetPillar.SetActive(true);
        targetPillar.transform.FindChild("Score Canvas").eulerAngles = new Vector3(0, value*4,0);
        targetPillar.transform.FindChild("Collider").eulerAngles = new Vector3(0, value*4,0);
    }

    /// <summary>
    /// Weighted pick from isMoving with rand in 0 to 99: rand at or below the true weight returns
    /// true, so weight 5 gives 6 chances in 100. Below level 15 pillars never move.
    /// </summary>
    bool GetMovingPillar() 
    {
        if(level < 15) return false;

        int rand = randomObject.Next(0, 100);
        float cumulative = 0;

        foreach(var kv in isMoving)
        {
            cumulative += kv.Value;
            if(rand <= cumulative){
                return kv.Key;
            }
        }
        return false;
    }

    /// <summary>
    /// Same weighted pick over isIncreasing, and below level 10 pillars never grow.
    /// </summary>
    bool GetIncreasingPillar()
    {
        if(level < 10) return false;

        int rand = randomObject.Next(0, 100);
        float cumulative = 0;

        foreach(var kv in isIncreasing)
        {   
            Debug.Log(kv.Key);
            cumulative += kv.Value;
            if(rand <= cumulative){
                return kv.Key;
            }
        }
        return false;
    }


    /// <summary>
    /// Picks a weighted gap from statisticDistance and steps from position along +x or +z with y
    /// forced to 0; it stores the gap and direction and counts the call in calculatedPillars.
    /// </summary>
    Vector3 GetNextPos(Vector3 position)
    {
        
        int distanceStrategy = getDistanceStrategy();

        // Without a nextPillar the step always goes along x.
        bool changeDirection = randomObject.Next(0,100) < 50 || !nextPillar;
        
        float newDistance = distance(distanceStrategy,prevDistance);

        prevDirection = changeDirection;

        prevDistance = newDistance;

        calculatedPillars++;
        if(changeDirection)
        {
            return new Vector3(position.x + newDistance, 0, position.z);
        }
        else
        {
            return new Vector3(position.x, 0 , position.z + newDistance);
        }
    }

    public int getDirectionStrategy()
    {
        return level % 3;
    }

    public int getDistanceStrategy()
    {
        return level % 3;
    }

    /// <summary>
    /// Weights 5/90/5 over rand 0 to 99: 0 to 5 gives 0.65, 6 to 95 gives 1 and 96 to 99 gives 1.2;
    /// the sum reaches 100, so the fallback is never returned.
    /// </summary>
    public float getScale()
    {
         int rand = randomObject.Next(0, 100);
            float cumulative = 0;

            foreach(var kv in scales)
            {
                cumulative += kv.Value;
                if(rand <= cumulative){
                    return kv.Key;
                }
            }
            return 1f;
    }

    float distance(int distanceStrategy,float prevDistance)
    {
        return statisticDistance();
    }

    bool direction(int directionStrategy,bool prevDirection)
    {
        switch(directionStrategy)
        {
            case 0: return halfStrategy(prevDirection);
            case 1: return nstrategy(prevDirection,2);
            case 2: return increaseStrategyFn(prevDirection);
        }
        return prevDirection;

    }

    float fixedDistance()
    {
        return level % 3 + 3.5f;
    }

    /// <summary>
    /// Adds up the weights in the order the Dictionary enumerates them and returns the first gap
    /// whose running sum reaches rand. In the listed order at level 1, the 3 gap covers rand 17 to
    /// 57 and the 2.5 gap covers 58 to 99. The total stays at 100.5, so the fallback is never
    /// returned.
    /// </summary>
    float statisticDistance()
    {
        int rand = randomObject.Next(0, 100);
        float cumulative = 0;

        foreach(var kv in distances)
        {
            cumulative += kv.Value;
            if(rand <= cumulative){
                return kv.Key;
            }
        }
        return 3;
    }
    float decreasingSin(float prevDistance)
    {
        if(prevDistance == 4.5f)
        {
            if(calculatedPillars / 2 % 4 == 0)
                return 4f;
            if(calculatedPillars / 2 % 4 == 1)
                return 3.5f;
            if(calculatedPillars / 2 % 4 == 2)
                return 3f;
            if(calculatedPillars / 2 % 4== 1)
                return 2.5f;
        }

        return 4.5f;
        

    }

    float sinDistance(float prevDistance)
    {
        if(calculatedPillars % 5 == 0)
        {
            if(calculatedPillars /5 % 2 == 0)
                return 4.5f;
            return 2.5f;
        }
        if(calculatedPillars % 5 == 1)
        {
            if(calculatedPillars /5 % 2 == 0)
                return 4f;
            else
                return 3f;
        }
        if(calculatedPillars % 5 == 2)
        {
            if(calculatedPillars /5 % 2 == 0)
                return 3.5f;
            else
                return 3.5f;
        }
        if(calculatedPillars % 5 == 3)
        {
            if(calculatedPillars /5 % 2 == 0)
                return 3;
            else
                return 4f;
        }
        else
        {
            if(calculatedPillars /5 % 2 == 0)
                return 2.5f;
            else
                return 4.5f;
        }
    }

    Func<bool, bool> increaseStrategy()
    {
        
        int threshold = 1;
        int count = 0;
        return (bool prevDirection) => 
        {
            if(count == threshold )
            {
                count = 1;
                threshold++;
                return !prevDirection;
            }
            else
            {
                count++;
                return prevDirection;
            }
        };
    }
    Func<bool,bool> decreaseStrategy()
    {
        int threshold = 1;
        int count = 0;
        return (bool prevDirection) => 
        {
            if(count == threshold )
            {
                count = 1;
                threshold++;
                return !prevDirection;
            }
            else
            {
                count++;
                return prevDirection;
            }
        };
    }
    bool halfStrategy(bool prevDirection)
    {
        if(calculatedPillars >= LevelPillars(level)/2)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    bool nstrategy(bool prevDirection,int n)
    {
        //csak azeértt kell hogy az elso mindig xRight pillerre rakjon
        if(calculatedPillars == 0) return prevDirection;

        if(calculatedPillars % n == 0)
        {
            return !prevDirection;
        }

        return prevDirection;
    }


    /// <summary>
    /// The upper bound 4 is excluded, so two or three restarts pass before another interstitial is
    /// tried.
    /// </summary>
    int nextWaitBetweenAds()
    {
        return randomObject.Next(2, 4);
    }
	/// <summary>
	/// Swings the upright road down to z = 0; on completion iTween calls onRotateComplete by name
	/// on this GameObject, so that method's name must stay as it is.
	/// </summary>
	void check()
    {

        iTween.RotateTo(currentRoad.gameObject, iTween.Hash("z",0,
                                                        "easetype",iTween.EaseType.easeInBack,
                                                        "speed",200,
                                                        "oncomplete","onRotateComplete",
                                                        "oncompletetarget",gameObject));
    }

    void onRotateComplete()
{
        //added vibration
        StartCoroutine(vibrate());

        {
            // Cinemachine shows the highest-priority camera, so swapping the priorities makes the
            // waiting camera live; the references then swap to match.
            int nextvcam = nextVcam.Priority;
            nextVcam.Priority = currentVcam.Priority;
            currentVcam.Priority = nextvcam;
            
            var temp = nextVcam;
            nextVcam = currentVcam;
            currentVcam = temp;
        }

        

		nextpos = currentRoad.GetComponent<RoadObjectScript> ().CheckRoad;

        currentRoad.GetComponent<RoadObjectScript>().CheckRoadStatus();

		// Keeps the road for RetryGame; clearing currentRoad lets Update start the next one.
		lastRoad = currentRoad;
		currentRoad = null;

        // The move uses whatever hit holds at this moment.
        FindObjectOfType<PlayerController>().MovePlayers(hit);
    }

    /// <summary>
    /// Light haptic a quarter second after the road lands.
    /// </summary>
    IEnumerator vibrate()
    {
        yield return new WaitForSeconds(0.25f);
        MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
    }

    void _vibrate()
    {
        Handheld.Vibrate();
    }

	public void OngameOver()
	{
        MMVibrationManager.Haptic(HapticTypes.Warning, false);

        int nextvcam = nextVcam.Priority;
        // failCam takes the live camera's priority and the live camera drops to nextVcam's.
        failCam.Priority = currentVcam.Priority;
        currentVcam.Priority = nextvcam;

        cameraAnimator.SetTrigger("Game_End");

		// Stops Update from reading input.
		isGameOver = true;
		HudUI.SetActive (false);
		Gameoverui.SetActive(true);
        
        // One retry per scene load: retries is an instance field that starts again at zero after
        // each reload.
        if (retries == 0)
        {
            Gameoverui.transform.Find("retry").gameObject.SetActive(true);
       }
        else
        {
            Gameoverui.transform.Find("retry").gameObject.SetActive(false);
        }

        // Raised only when a handler has subscribed.
        if(GameEvent.OnGameOver != null)
        {
            GameEvent.OnGameOver(this, EventArgs.Empty);
        }
    }

    

	public void RestrtGame ()
	{
        // Ad pacing: with the counter at zero an interstitial is tried, and the counter is reset
        // to 2 or 3 only if it shows, so a failed show is retried next time; a nonzero counter
        // just counts down.
        if(BetweenLevelsScript.store.waitBetweenAdsCount == 0)
        {
            bool showRes = AdsManager.instance.ShowInterstitial();
            if(showRes)
            {
                BetweenLevelsScript.store.waitBetweenAdsCount = nextWaitBetweenAds();
            }
        }
        else
        {
            BetweenLevelsScript.store.waitBetweenAdsCount--;
        }
        // The score resets on every restart, then the scene reloads and Start runs again.
        BetweenLevelsScript.store.GameScore = 0;
        SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

    public void RestartAfterSucess()
    {
        // Same ad pacing as RestrtGame.
        if(BetweenLevelsScript.store.waitBetweenAdsCount == 0)
        {
            bool showRes = AdsManager.instance.ShowInterstitial();
            if(showRes)
            {
                BetweenLevelsScript.store.waitBetweenAdsCount = nextWaitBetweenAds();
            }
        }
        else
        {
            BetweenLevelsScript.store.waitBetweenAdsCount--;
        }

        BetweenLevelsScript.store.GameScore = 0;
        
        // Adds whatever MeterAnimation has not yet credited, so the full level reward lands once
        // whether or not the countdown had finished.
        EconomyManager.instance.AddCoins(levelCoins);
        EconomyManager.instance.Save();
        SceneManager.LoadScene (SceneManager.GetActiveScene().name);
    }

    public void RetryGame(){

        // A rewarded ad gates the revive; without a reward it falls back to RestrtGame, which
        // counts toward ad pacing and resets the score.
        AdsManager.instance.ShowRewarded((bool isRewarded) =>
        {
            if(!isRewarded)
            {
                RestrtGame();
                return;
            }

            cameraAnimator.SetTrigger("Game_Start");

            // Puts the player back on the pillar the failed road started from, at a fixed height
            // and facing the way the pillar's parent faces.
            currentPillar = lastPillar;
            
            nextposition = currentPillar.transform.parent.position;
            nextposition.y = 2.5146f;
            player.transform.position = nextposition;
            
            player.transform.rotation = currentPillar.transform.parent.rotation;

            Gameoverui.SetActive (false);
            isGameOver = false;
            HudUI.SetActive (true);

            // Takes the end and fail cameras out of the running, swaps the pair back and raises
            // the live camera by one.
            endCam.Priority = 0;
            failCam.Priority = 0;

            var temp = nextVcam;
                nextVcam = currentVcam;
                currentVcam = temp;

                currentVcam.Priority++;

            // Removes the failed road so a new one can be built from the same pillar.
            Destroy(lastRoad.gameObject);

            MoveCar = false;

 
            totalPillars++;
            // retries now hides the retry button at the next game over, and hit is set true before
            // Revive.
            retries++;
            hit = true;
            
            FindObjectOfType<PlayerController>().Revive();
        });
                
    }

    public void Home()
    {
        SceneManager.LoadScene("Menu");
    }

    public void OnLevelComplete()
    {
        // Reports completion to GameAnalytics with the current score.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game",BetweenLevelsScript.store.GameScore);

        int nextvcam = nextVcam.Priority;
        currentVcam.Priority = nextvcam;

        
        player.GetComponent<PlayerController>().anim.SetTrigger("Success");
        cameraAnimator.SetTrigger("Game_End");
        
        // Stops Update from reading input for the rest of this scene.
        isGameOver = true;

        // Saved now so Start reads the new level on the next scene load.
        level++;
        PlayerPrefs.SetInt("level",level);
        LevelCompleteui.SetActive(true);
        LevelCompleteScene.SetActive(true);
        characterCoinsText.text = "+" + levelCoins;
        StartCoroutine(MeterAnimation());

        character.giveMoney();
        
    }

    /// <summary>
    /// After one second, counts levelCoins down to zero and credits one coin per step; each step
    /// lasts 2/total seconds, so the countdown takes about two seconds (level 2: 10 steps of 0.2
    /// s).
    /// </summary>
    IEnumerator MeterAnimation()
    {
        int totalCoins = levelCoins;
        yield return new WaitForSeconds(1);
        while(levelCoins > 0)
        {
            levelCoins--;
            characterCoinsText.text = "+" + levelCoins;

            yield return new WaitForSeconds(2f/totalCoins);

            EconomyManager.instance.AddCoins(1);
        }
        characterCoinsText.gameObject.GetComponent<Animator>().SetTrigger("CoinAmountEnd");

        character.stopGiveMoney();
    }
}
