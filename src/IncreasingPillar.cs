using UnityEngine;

/// <summary>
/// While isIncresing, the pillar's width grows and shrinks around its full size.
/// </summary>
public class IncreasingPillar : MonoBehaviour
{
    public bool isIncresing;
    public float amount = 0.35f;
    public float speed = 2f;
    private float phase;

    void Update()
    {
        if (!isIncresing)
        {
            return;
        }
        phase += Time.deltaTime * speed;
        float width = 1 + Mathf.Sin(phase) * amount;
        transform.localScale = new Vector3(width, 1, width);
    }
}
