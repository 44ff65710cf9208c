using UnityEngine;

/// <summary>
/// While isMoving, the pillar moves to and fro along the gap in front of it, so the gap changes.
/// </summary>
public class MovingPillar : MonoBehaviour
{
    public bool isMoving;
    public float range = 0.75f;
    public float speed = 2f;
    private Vector3 origin;
    private Vector3 direction;
    private float phase;

    /// <summary>
    /// The pillar moves around where it stands, along the line from the current pillar.
    /// </summary>
    public void SetTarget()
    {
        origin = transform.position;
        direction = origin - GameManager._gameManager.currentPillar.transform.parent.position;
        direction.y = 0;
        direction = direction.normalized;
        phase = 0;
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }
        phase += Time.deltaTime * speed;
        transform.position = origin + direction * (Mathf.Sin(phase) * range);
    }
}
