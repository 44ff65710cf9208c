using UnityEngine;

/// <summary>
/// The road that the player builds; CheckRoad is its tip.
/// </summary>
public class RoadObjectScript : MonoBehaviour
{
    public Transform CheckRoad;

    /// <summary>
    /// A hit when the tip stands over the target pillar's top. The score goes by the tip's
    /// distance to the pillar's centre across the ground.
    /// </summary>
    public void CheckRoadStatus()
    {
        GameObject target = GameManager._gameManager.targetPillar;
        RaycastHit hitInfo;
        bool hit = Physics.Raycast(CheckRoad.position + Vector3.up * 5, Vector3.down, out hitInfo, 10f)
                && hitInfo.transform.parent == target.transform;
        GameManager._gameManager.hit = hit;
        if (hit)
        {
            Vector3 offset = CheckRoad.position - target.transform.position;
            offset.y = 0;
            hitInfo.transform.GetComponent<PillarScript>().ShowScore(offset.magnitude);
        }
    }
}
