/*
 * Runs a two-player turn loop on a ramp: one player is airborne while the other waits on the ramp,
 * and holding the mouse spins the airborne player. Update reads input, fills the tap gauge, and
 * each frame checks for a finished flip, a failed landing and the new height. When someone lands,
 * the ramp raises OnRampCollision; RotateRamp then retunes jump force and torque by comparing this
 * turn's flips with the last, swaps currentPlayer and nextPlayer, launches the new current player
 * and scores the turn through GivePoints. A failed landing sets fail, which stops Update and turns
 * later collisions into a crush animation, and GameOver ends the run.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Playables;

public class gameManager : MonoBehaviour
{
    public Player player1;
    public Player player2;

    /// <summary>
    /// currentPlayer is the airborne player whose input, height and flips are tracked, and
    /// nextPlayer waits on the ramp; RotateRamp swaps them on every accepted landing.
    /// </summary>
    private Player nextPlayer;
    private Player currentPlayer;

    private Rigidbody rb1;
    private Rigidbody rb2;

    public Animator player1Animator;
    public Animator player2Animator;

    private Rigidbody currentRb;
    private CinemachineVirtualCamera nextCam;
    private Vector3 player1InitialAngles;
    private Vector3 player2InitialAngles;
    private Vector3 player1InitialPosition;
    private Vector3 player2InitialPosition;

    public Ramp ramp;

    private bool fail;

    private bool isTapLeft;
    /// <summary>
    /// Force passed to Jump at each launch; RotateRamp raises or lowers it with the flip count, and
    /// it also grows by specialIncrease when the gauge fills.
    /// </summary>
    public float currentForce;
    public float initialForce;

    private bool inLoop;
    private bool isLooped;

    public GameObject restartButton;
    /// <summary>
    /// Heights are in hundredths of a world unit above player2's start: highestPoint is this turn's
    /// peak, prevTurnHighestPoint is the last turn's peak used by the bar, and totalHighestPoint is
    /// the best over the run.
    /// </summary>
    private int highestPoint;
    private int prevTurnHighestPoint;
    private int totalHighestPoint;
    public int totalPoints;
    public int numberOfFlips;
    public int maxFlips;
    public int expectedFlips;

    public Text totalPointsUI;
    public Text hightUI;
    public Text pointsUI;
    public Text comboUI;

    public float increaseForce;
    public float increaseRotation;
    public float minForce;

    public float minTorque;
    public float collisionGravity;
    public float forgivnessMax;
    public float forgivnessMin;

    private int prevTurnFlip;
    private int prevprevTurnFlip;
    private int roundWithoutIncrease;

    public float deadJumpForce;

    public GameObject GameOverCam;
    public GameObject GameCam;
    bool penalty;

    public GameObject SpinEffectDefault;

    public Animator CanvasAnimator;

    public PlayableDirector pb;
    public float hightForTimeline;
    private float prevHighet;

    public CinemachineVirtualCamera gameSkyCam;

    void Start()
    {
        rb1 = player1.GetComponent<Rigidbody>();
        rb2 = player2.GetComponent<Rigidbody>();

        player1InitialAngles = player1.transform.localEulerAngles;
        player2InitialAngles = player2.transform.localEulerAngles;

        // Only x and z are kept, because RotateRamp restores those two alone and leaves the landed
        // player's height to physics.
        player1InitialPosition = new Vector3(player1.transform.position.x, 0 , player1.transform.position.z);
        player2InitialPosition = new Vector3(player2.transform.position.x, 0 , player2.transform.position.z);

        currentPlayer = player1;
        nextPlayer = player2;

        currentRb = rb1;

        // The ramp's landing event drives the whole turn cycle, so it must be hooked before any
        // player lands.
        ramp.OnRampCollision += RotateRamp;
        ramp.OnRotationComplete += ThrowNextPlayer;

        isTapLeft = false;
        fail = false;
        // Heights are measured from player2's starting y, so a player 2.5 units above it gives 250
        // in CalculateHighestPoint.
        hightDiff =-player2.gameObject.transform.position.y;
    }

    public GameObject store;
    public Camera mainCamera;
    public GameObject mainCanvas;
    public EconomyManager economyManager;
    bool firstUpdate;

    public void OnStoreClicked() 
    {
        mainCanvas.SetActive(false);
        store.SetActive(true);
        audioSource.mute = true;

    }



    public void OnStoreClosed()
    {
        mainCanvas.SetActive(true);
        store.SetActive(false);
        audioSource.mute = false;
        cmstore.SetActive(false);
    }


    public void OnStartClicked() 
    {
        CanvasAnimator.SetTrigger("GameStart");
        // Manual mode stops the director from advancing on its own; CalculateHighestPoint then
        // scrubs pb.time from the climbing player's speed.
        pb.timeUpdateMode = DirectorUpdateMode.Manual;
        startClicked = true;
    }
    
    void FixedUpdate() 
    {
        // Only y follows the airborne player; the follower's x and z stay where they are.
        highetFollower.transform.position = new Vector3(highetFollower.transform.position.x, currentPlayer.gameObject.transform.position.y, highetFollower.transform.position.z);
    }

    void Update()
    {
        // Hides the store once, on the first frame; after that it appears only through
        // OnStoreClicked.
        if (!firstUpdate) 
        {
            store.SetActive(false);
            firstUpdate = true;
        }

        // Nothing below runs before Start is clicked or after a failed landing, so input, flip
        // counting and height tracking all freeze.
        if (fail || startClicked == false)
        {

            return;
        }



        if (Input.GetMouseButtonDown(0))
        {
            tapiahiAnimator.SetTrigger("Start");
            isTapLeft = false;
            currentPlayer.Rotate(true);
        }

        if (Input.GetMouseButton(0))
        {
            // rotation is the frame's change in the absolute x component of the rotation
            // quaternion, not an angle in degrees.
            rotation = Math.Abs(prevRotation - Math.Abs(currentPlayer.transform.rotation.x));

            // More expected flips make the gauge fill more slowly: with expectedFlips 1 the
            // divisor is 0.9, and with 3 it is 3.7.
            tapiaho.fillAmount += rotation / (1.4f * expectedFlips - 0.5f);

            prevRotation = Math.Abs(currentPlayer.transform.rotation.x);
            
            // Image keeps fillAmount within 0 to 1, so a full gauge is detected with a small
            // tolerance; specialTriggered limits the bonus to once per turn until RotateRamp
            // clears it.
            if (Math.Abs(tapiaho.fillAmount - 1f) < 0.001 && specialTriggered == false)
            {
                tapiahiAnimator.SetTrigger("Special");
                tapiahiAnimator.SetBool("SpecialMode", true);
                Animator specialAnimator = (currentPlayer == player1) ? player1Animator : player2Animator;
                specialAnimator.SetBool("Special", true);
                specialTriggered = true;
                currentForce += specialIncrease;
            }
        }
        else
        {
            // With the button up the gauge drains every frame, faster as expectedFlips grows:
            // 0.003 per frame at 3.
            tapiaho.fillAmount -= 0.001f * expectedFlips;
        }


        if (Input.GetMouseButtonUp(0))
        {
            prevRotation = Math.Abs(currentPlayer.transform.rotation.x);
            rotation = 0;

            isTapLeft = true;
            currentPlayer.Rotate(false);

            if (!specialTriggered)
            {
                tapiahiAnimator.SetTrigger("End");
            }
        }

        CheckForLoop();
        CheckForFail();
        CalculateHighestPoint();
    }

    private void CalculateHighestPoint()
    {
        int hight = (int)((currentPlayer.transform.position.y + hightDiff)*100 );

        if (hight > highestPoint)
        {
            highestPoint = hight;

            if (hight > totalHighestPoint) 
            {
                // Integer division drops the remainder before scaling, so 250 becomes 2, then 6.4,
                // shown as 6; the label changes only when this turn beats the run's best.
                hightUI.text = ((int)((hight / 100) * 3.2)).ToString();
            }
            
        }

        // Above hightForTimeline the timeline follows the climb: rising moves pb.time forward by
        // speed/100 per frame, and falling moves it back, never below 0.
        if (hight > hightForTimeline)
        {
            if (currentPlayer.GetComponent<Rigidbody>().velocity.y > 0)
            {
                pb.time += currentPlayer.GetComponent<Rigidbody>().velocity.magnitude / 100;
                pb.Evaluate();
            }

        }
        if (hight > hightForTimeline)
        {
            if (currentPlayer.GetComponent<Rigidbody>().velocity.y < 0)
            {
                pb.time -= currentPlayer.GetComponent<Rigidbody>().velocity.magnitude / 100;
                pb.time = Math.Max(pb.time, 0);
                pb.Evaluate();
            }
        }

        Animator animator = (currentPlayer == player1) ? player1Animator : player2Animator;
        animator.SetFloat("Hight", hight);
        animator.SetFloat("Speed", currentPlayer.GetComponent<Rigidbody>().velocity.magnitude);

        prevHighet = hight;

        // Fraction of the previous turn's peak: 150 against 300 gives 0.5.
        // Empty on the first turn, when there is no peak yet.
        bar.fillAmount = prevTurnHighestPoint > 0 ? ((float)hight / prevTurnHighestPoint) : 0;

        // Setting both vertical anchors to the fill fraction and zeroing y pins the indicator to
        // the top of the bar's fill.
        barIndicator.anchorMin = new Vector2(barIndicator.anchorMin.x, bar.fillAmount);
        barIndicator.anchorMax = new Vector2(barIndicator.anchorMax.x, bar.fillAmount);

        barIndicator.anchoredPosition = new Vector2(barIndicator.anchoredPosition.x, 0);
    }

    private void CheckForLoop()
    {
        // A flip counts only after z comes near 180 and then back near 0 or 360; physics turns
        // by steps and leaves drift, so each is matched within 10 degrees.
        if (Math.Abs(currentPlayer.transform.localEulerAngles.z - 180) < 10)
        {
            inLoop = true;
        }

        if (inLoop)
        {
            if (Math.Abs(currentPlayer.transform.localEulerAngles.z - 180) > 170)
            {
                inLoop = false;

                CompleteRotation();
            }
        }
    }

    private void CheckForFail()
    {
        Debug.DrawRay(currentPlayer.transform.position, Vector3.down * 0.75f, Color.red, 0.5f);

        Vector3 initialAngle = (currentPlayer == player1) ? player1InitialAngles : player2InitialAngles;

        // Only a slow player is tested, and the ray reaches velocity/6 downward, so it shortens as
        // the player slows; a hit on anything not tagged Ramp is ignored.
        if (currentPlayer.GetVelocity() < 1 && Physics.Raycast(currentPlayer.transform.position, (Vector3.down), out RaycastHit hit, Math.Abs(currentPlayer.GetVelocity())/6))
        {

            if (!hit.transform.CompareTag("Ramp")) 
            {
                return;
            }



            // Break is called on every slow ramp hit, before the pose is judged.
            currentPlayer.Break();

            // Because && binds tighter than ||, this fails when x lies between forgivnessMin and
            // forgivnessMax with y still at its start, or when y has moved more than 0.01 from its
            // start at any x.
            if ((currentPlayer.transform.localEulerAngles.x <= forgivnessMax) && ((currentPlayer.transform.localEulerAngles.x >= forgivnessMin) && (Math.Abs(currentPlayer.transform.localEulerAngles.y - initialAngle.y) < 0.01f)) || Math.Abs(currentPlayer.transform.localEulerAngles.y - initialAngle.y) > 0.01)
            {
                fail = true;
                currentPlayer.Rotate(false);
                GameOver();
            }

        }
    }


    public GameObject highetFollower;


    private void CompleteRotation()
    {
        // The effect is parented to the player so it moves with it.
        Instantiate(SpinEffectDefault, currentPlayer.transform.position, Quaternion.EulerAngles(0,0,0), currentPlayer.transform);
        
        isLooped = true;
        numberOfFlips++;
        comboUI.text = "X" + numberOfFlips.ToString();
        CanvasAnimator.SetTrigger("RotateHit");

        Animator specialAnimator = (currentPlayer == player1) ? player1Animator : player2Animator;
        audioSource.PlayOneShot(spinCompletedAudio);
        specialAnimator.SetTrigger("Spin");
    }

    public float rotation;
    public float prevRotation;

    private void DidntRotated()
    {
    }
    
    private void GivePoints()
    {
        // Score is peak times flips: a 250 peak with 2 flips adds 500, and a turn with no flips
        // adds nothing; coins use integer division, so 250 gives 2.
        totalPoints += (highestPoint * numberOfFlips);
        economyManager.coins += highestPoint / 100;
        totalPointsUI.text = totalPoints.ToString();

        // Stored before highestPoint is reset so the bar in CalculateHighestPoint can compare the
        // new turn with this one.
        prevTurnHighestPoint = highestPoint;

        if (prevTurnHighestPoint > totalHighestPoint)
        {
            totalHighestPoint = prevTurnHighestPoint;
        }

        highestPoint = 0;
        numberOfFlips = 0;

        comboUI.text =  "X" + numberOfFlips.ToString();

        tapiaho.fillAmount = 0;
    }


    public float specialIncrease;

    private void RotateRamp(Collision other)
    {
        // Skips contacts from a body still rising faster than 1 and from the waiting player, so
        // only a real landing by the airborne player ends the turn.
        if (other.gameObject.GetComponent<Rigidbody>().velocity.y > 1 || other.gameObject.GetComponent<Player>() == nextPlayer)
        {
            return;
        }

        if (fail) 
        {
            // After a fail the player on the ramp plays Crush, and no swap or scoring follows.
            Animator crushAnimator = (currentPlayer == player1) ? player2Animator : player1Animator;
            crushAnimator.SetTrigger("Crush");
            return;
        }

        if (!isLooped)
        {
            DidntRotated();
        }

        // maxFlips holds the best turn, and roundWithoutIncrease counts the turns since it last
        // rose.
        if (numberOfFlips > maxFlips) 
        {
            maxFlips = numberOfFlips;
            roundWithoutIncrease = 0;
        }
        else
        {
            roundWithoutIncrease++;
        }

        // Force and torque follow the change in flips from the last turn: going from 1 to 3 sets
        // expectedFlips to 4 and adds two steps, equal nonzero counts add half a step, and going
        // from 2 to 0 sets expectedFlips to 3 and removes two steps; zero after zero changes
        // nothing.
        if (numberOfFlips > prevTurnFlip) 
        {
            expectedFlips = numberOfFlips + 1;
            currentForce += (numberOfFlips - prevTurnFlip) * increaseForce;
            player1.rotationTorque += (numberOfFlips - prevTurnFlip) * increaseRotation;
            player2.rotationTorque += (numberOfFlips - prevTurnFlip) * increaseRotation;
        }

        if (prevTurnFlip == numberOfFlips && numberOfFlips > 0)
        {
            currentForce += increaseForce / 2;
            player1.rotationTorque += increaseRotation / 2;
            player2.rotationTorque += increaseRotation / 2;
        }

        if (numberOfFlips < prevTurnFlip) 
        {
            expectedFlips = prevTurnFlip + 1;
   
            currentForce -= (prevTurnFlip - numberOfFlips) * increaseForce;
            player1.rotationTorque -= (prevTurnFlip - numberOfFlips) * increaseRotation;
            player2.rotationTorque -= (prevTurnFlip - numberOfFlips) * increaseRotation;
        }

        prevprevTurnFlip = prevTurnFlip;
        prevTurnFlip = numberOfFlips;

        currentPlayer.Land();

        currentPlayer.Rotate(false);

        // The swap must come before Jump, ramp.Rotate and the animator choices below, which all
        // act on the new currentPlayer.
        Player previous = nextPlayer;
        nextPlayer = currentPlayer;
        currentPlayer = previous;

        currentPlayer.Jump(currentForce);
        
        ramp.Rotate(currentPlayer == player1 ? "right" : "left");

        rotated = false;

        Animator crusher = (currentPlayer == player1) ? player1Animator : player2Animator;
        Animator crushed = (currentPlayer == player1) ? player2Animator : player1Animator;

        audioSource.PlayOneShot(LandedAudio);

        crushed.SetTrigger("Land");
        crushed.SetBool("inAir", false);

        crusher.SetTrigger("Jump");
        crusher.SetBool("inAir", true);

        isLooped = false;
        tapiahiAnimator.SetBool("SpecialMode", false);
        crusher.SetBool("Special", false);
        string anim = currentPlayer == player1 ? "SpecialP1Jump": "SpecialP2Jump";

        // The ramp plays a side-specific special jump only if the gauge filled during the turn
        // just ended.
        if (specialTriggered)
        {
            rampAnimator.SetTrigger(anim);
        }
        

        specialTriggered = false;

        // Scoring runs after the swap but reads highestPoint and numberOfFlips, which still hold
        // the finished turn.
        GivePoints();

        // The landed player gets its start angles and its start x and z back, keeping its current
        // y.
        Vector3 nextPlayerInitialPosition = (nextPlayer == player1) ? player1InitialPosition : player2InitialPosition;
        nextPlayer.transform.eulerAngles = (nextPlayer == player1) ? player1InitialAngles : player2InitialAngles;
        nextPlayer.transform.position = new Vector3(nextPlayerInitialPosition.x, nextPlayer.transform.position.y, nextPlayerInitialPosition.z);
    }

    public AudioSource audioSource;
    public AudioClip spinCompletedAudio;
    public AudioClip FailedAudio;
    public AudioClip LandedAudio;

    public Image bar;
    public RectTransform barIndicator;

    private void GameOver()
    {
        // Coins earned during the run are saved before the run ends.
        economyManager.Save();
        GameOverCam.SetActive(true);

        
        GameCam.SetActive(false);

        // Freeing the constraints lets physics tumble both players, while nextPlayer is launched
        // with deadJumpForce as the ramp tips.
        currentPlayer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        nextPlayer.Jump(deadJumpForce);
        ramp.Rotate(currentPlayer == player1 ? "right" : "left");

        nextPlayer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        Animator crusher = (currentPlayer == player1) ? player1Animator : player2Animator;


        audioSource.PlayOneShot(FailedAudio);

        crusher.SetTrigger("Crush");

        // The game over screen waits one second so the crash plays first.
        StartCoroutine(WaitForFail());

        // The event is raised only if something has subscribed.
        if (GameEvent.OnGameOver != null)
        {
            GameEvent.OnGameOver(this, EventArgs.Empty);
        }
    }

    private IEnumerator WaitForFail()
    {
        yield return new WaitForSeconds(1);
        CanvasAnimator.SetTrigger("GameOver");
    }

    public void OnRestartClicked()
    {
        // Reloading the scene rebuilds this object, which resets every field.
        SceneManager.LoadScene("Game1");
    }

    private void ThrowNextPlayer()
    {
        if (fail)
        {
            return;
        }
    }



    public bool rotated;

    private float hightDiff;


    /// <summary>
    /// Set by OnStartClicked; Update does nothing until it is true.
    /// </summary>
    private bool startClicked;

    public Animator rampAnimator;

    public GameObject cmstore;

    public Animator tapiahiAnimator;

    public Image tapiaho;
    /// <summary>
    /// Set when the gauge fills; RotateRamp reads it for the ramp animation and clears it each
    /// turn.
    /// </summary>
    private bool specialTriggered;
}
