using System.Collections;
using UnityEngine;

/// <summary>
/// The car of the road game: drives over the road to its tip, which stands over the next pillar
/// on a hit; on a miss it drives off the tip and falls, and the game is over.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Animator anim;
    public Transform model;
    public float speed = 4f;
    public float fallTime = 1f;

    private Rigidbody rb;
    private bool driving;
    private bool reachesPillar;
    private Vector3 direction;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void MovePlayers(bool hit)
    {
        reachesPillar = hit;
        driving = true;
        direction = Ground(GameManager._gameManager.nextpos.position) - transform.position;
        direction = direction.normalized;
    }

    void Update()
    {
        if (!driving)
        {
            return;
        }
        Vector3 tip = Ground(GameManager._gameManager.nextpos.position);
        transform.position = Vector3.MoveTowards(transform.position, tip, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, tip) > 0.001f)
        {
            return;
        }
        driving = false;
        if (!reachesPillar)
        {
            StartCoroutine(Fall());
        }
    }

    // The tip at the car's own height, so the car drives level.
    Vector3 Ground(Vector3 point)
    {
        return new Vector3(point.x, transform.position.y, point.z);
    }

    IEnumerator Fall()
    {
        rb.isKinematic = false;
        rb.velocity = direction * speed;
        yield return new WaitForSeconds(fallTime);
        GameManager._gameManager.OngameOver();
    }

    /// <summary>
    /// Makes the car ready again where RetryGame put it.
    /// </summary>
    public void Revive()
    {
        driving = false;
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// Puts the car used in the store in place of this car's model.
    /// </summary>
    public void ChangeCar()
    {
        GameObject car = Instantiate(EconomyManager.instance.storeUsedItem, model.position, model.rotation, transform);
        Destroy(model.gameObject);
        model = car.transform;
    }
}
