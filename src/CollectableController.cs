/*
 * Collectables sit on layer 8 and drift toward a target once AttractTo is called. When one enters
 * a DestroyCollider trigger, it shrinks into it over 0.15 s, deactivates and reports a collected
 * item.
 */
using UnityEngine;

public class CollectableController : MonoBehaviour
{
    public float horizontalSmooth = 5;
    public float ySmooth = 5;
    public float horizontalRandomAmount = 1;
    public float destroyDelay = 1;
    Transform attractedTarget;
    float attractPower;
    public bool attracted;
    Collider col;
    public Rigidbody rb;

    private void Start()
    {
        col = GetComponent<Collider>();
        rb = GetComponent<Rigidbody>();
        gameObject.layer = 8;
    }
    public void AttractTo(Transform target, float power)
    {
        attractedTarget = target;
        attracted = true;
    }

    void Update()
    {
        FollowAttractedTarget();
    }

    void FollowAttractedTarget()
    {
        if (!attractedTarget)
            return;
        var pos = transform.position;
        // A lerp factor of smooth times deltaTime at 5 and 60 fps is about 0.083, so each frame
        // closes roughly 8% of the gap.
        pos.y = Mathf.Lerp(pos.y, attractedTarget.position.y, ySmooth * Time.deltaTime);
        // The x and z targets get fresh jitter of up to ±horizontalRandomAmount every frame, while
        // y gets none.
        var horizontalRandomFactorX = Random.Range(-horizontalRandomAmount, horizontalRandomAmount);
        var horizontalRandomFactorZ = Random.Range(-horizontalRandomAmount, horizontalRandomAmount);
        pos.x = Mathf.Lerp(pos.x, attractedTarget.position.x + horizontalRandomFactorX, horizontalSmooth * Time.deltaTime);
        pos.z = Mathf.Lerp(pos.z, attractedTarget.position.z + horizontalRandomFactorZ, horizontalSmooth * Time.deltaTime);
        transform.position = pos;

    }

    public void DestoryCollectable()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DestroyCollider"))
        {
            // Making the body kinematic stops physics from fighting the move tween. Disabling the
            // collider keeps the trigger from firing again and counting twice.
            rb.isKinematic = true;
            col.enabled = false;
            LeanTween.scale(gameObject, Vector3.zero, .15f).setOnComplete(() =>
            {
                gameObject.SetActive(false);
                GameController.instance.OnItemCollected();
            });
            LeanTween.move(gameObject, other.transform.position, .15f);

        }
    }


    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("VacuumCollider"))
        {
            // For example, a speed of 10 drops to 0.5 on leaving the vacuum.
            rb.velocity /= 20;

        }
    }
}
