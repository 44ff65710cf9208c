/*
 * Tilts this ramp with iTween and reports back through two callbacks: Rotate swings z to 26.5
 * degrees for "right" or -26.5 otherwise, iTween calls RotationComplete when done, and
 * Player-tagged collisions go to OnRampCollision.
 */
using System;
using UnityEngine;

public class Ramp : MonoBehaviour
{
    public Action<Collision> OnRampCollision;
    public Action OnRotationComplete;
    public float rotationTime;
    public Rigidbody rb;

    public void Rotate(string side)
    {
        double z = side == "right" ? 26.5 : -26.5;
        iTween.RotateTo(gameObject, iTween.Hash("z",z,
                                      "time",rotationTime,
                                      "easetype",iTween.EaseType.easeOutBack,
                                      "oncomplete","RotationComplete",
                                      "oncompletetarget",gameObject));
    }

    /// <summary>
    /// Called by name from iTween's oncomplete, so renaming it breaks the callback.
    /// </summary>
    public void RotationComplete()
    {
        if(OnRotationComplete != null)
            OnRotationComplete();
    }
    
    private void OnCollisionEnter(Collision other) {
        if(!other.gameObject.CompareTag("Player")){
            return;
        }
        if(OnRampCollision != null)
            OnRampCollision(other);
    }

}
