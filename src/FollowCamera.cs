/*
 * Each frame after updates, eases this object toward the target's position by a Time.deltaTime
 * share of the remaining gap; Follow sets target and direction.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public string direction;
    public bool left;

    void Start ()
    {
        
    }
    
    void LateUpdate ()
    {
        if(target != null){
            transform.position = Vector3.Lerp(transform.position,target.position,Time.deltaTime);
        }            
    }

    public void Follow(Transform target,string direction) {
        this.target = target;
        this.direction = direction;
    }
}
