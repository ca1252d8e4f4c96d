/*
 * Moves a runner along its facing direction and pushes the vacuum by the z part of each step. It
 * reports progress as its z divided by the finish z, and sways it from side to side. StartMoving
 * begins motion and the sway coroutine, and after 5 s it starts a once-per-second check of lanes
 * for objects ahead. Once that check finds none, speed and animation triple and the sway is
 * straightened. Touching a collectable fails the level and touching the finish line passes it,
 * while Fail, Celebrate and ResetAndContinue end or restart a run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Garnodor.Analytics;

public class CharacterController : MonoBehaviour
{
    public float moveSpeed;
    bool isMoving;
    public VacuumController vacuum;
    public Animator animator;

    public Vector3 finishPoint;
    public float progress;

    Collider col;
    public ParticleSystem confetti;
    public float minX;
    public float maxX;
    public float maxWalkAngle;
    public float minChangeInterval;
    public float maxChangeInterval;
    public Transform meshChild;

    Coroutine drunkRoutine;
    void Start()
    {
        SetAnim("Idle");
        col = GetComponent<Collider>();
        // Group 1 gives 4.5 and group 2 gives 5; any other group keeps the inspector value.
        int group_index = Analytics.GetGroupForABTest("CharacterSpeed");
        if (group_index == 1)
        {
            moveSpeed = 4.5f;
        }
        else if (group_index == 2)
        {
            moveSpeed = 5;
        }
    }

    void Update()
    {
        if (isMoving)
        {
            var deltaPosition = transform.forward * moveSpeed * Time.deltaTime;
            transform.Translate(deltaPosition, Space.World);
            // Only the forward part of the step reaches the vacuum, so sideways drift never moves
            // it.
            vacuum.Move(deltaPosition.z * Vector3.forward);

            // For example, at z 30 with a finish z of 120, progress is 0.25.
            progress = transform.position.z / finishPoint.z;
            UIController.instance.SetProgressBar(progress);

            // While outside the range this runs every frame, and each call restarts the turn tween
            // and its schedule.
            if (transform.position.x < minX || transform.position.x > maxX)
            {
                ChangeWalkAngle();
            }

        }
    }

    bool IsThereAnyObjectForward()
    {
        // These are 17 lanes from -4 to 4, spaced 0.5 apart.
        float[] lanes = new float[17] { -4f, -3.5f, -3f, -2.5f, -2f, -1.5f, -1f, -0.5f, 0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f };
        Ray ray = new Ray();
        ray.direction = Vector3.forward;
        // This mask matches layer 8, which CollectableController puts its objects on.
        var layerMask = 1 << 8;
        var rayDistance = finishPoint.z - transform.position.z;

        foreach (var lane in lanes)
        {
            // Each ray starts 3 units behind the runner at height 0.5. At z 40 with a finish z of
            // 100, a radius-1 sphere sweeps 60 units, ending at z 97.
            ray.origin = new Vector3(lane, 0.5f, transform.position.z - 3f);
            Debug.DrawLine(ray.origin, ray.origin + ray.direction * rayDistance, Color.red, .5f);
            if (Physics.SphereCast(ray, 1f, rayDistance, layerMask))
            {
                return true;
            }
        }

        return false;

    }

    void CheckForForwardObjects()
    {
        if (!IsThereAnyObjectForward())
        {
            // The speed triples only once, because the CancelInvoke below stops further checks.
            moveSpeed *= 3;
            StraightWalkAngle();
            CancelInvoke("CheckForForwardObjects");
            animator.speed = 3;
        }
    }

    public void StartMoving()
    {
        isMoving = true;
        SetAnim("Run");
        BeDrunk();
        InvokeRepeating("CheckForForwardObjects", 5, 1);
    }
    public void StopMoving()
    {
        isMoving = false;
        CancelInvoke("CheckForForwardObjects");
        CancelInvoke("ChangeWalkAngle");
        StopCoroutine(drunkRoutine);
        animator.speed = 1;
    }
    void BeDrunk()
    {
        drunkRoutine = StartCoroutine(_BeDrunk());
    }

    /// <summary>
    /// The runner tilts to +10°, waits 1.5 s, tilts to -10°, then waits 3 s. After that it
    /// alternates +10° and -10° every 3 s, and isMoving is checked only after each wait.
    /// </summary>
    IEnumerator _BeDrunk()
    {
        float drunkAngle = 10;
        float rotationChangeInterval = 3;
        LeanTween.rotateLocal(gameObject, Vector3.up * drunkAngle, .5f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(rotationChangeInterval / 2);
        LeanTween.rotateLocal(gameObject, Vector3.up * -drunkAngle, .5f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(rotationChangeInterval);
        int sign = 1;
        while (isMoving)
        {

            LeanTween.rotateLocal(gameObject, Vector3.up * drunkAngle * sign, .5f).setEase(LeanTweenType.easeInOutSine);
            sign = -sign;
            yield return new WaitForSeconds(rotationChangeInterval);
        }

    }

    void ChangeWalkAngle()
    {
        CancelInvoke("ChangeWalkAngle");
        // The new angle is scaled by the opposite sign of the quaternion's y component, so the
        // heading flips to the other side. Mathf.Sign treats 0 as positive, so a straight heading
        // turns negative.
        var randomAngleFactor = UnityEngine.Random.Range(0, maxWalkAngle);
        var sign = Mathf.Sign(transform.localRotation.y) * -1;
        LeanTween.rotateLocal(gameObject, Vector3.up * randomAngleFactor * sign, .5f).setEase(LeanTweenType.easeInOutSine);
        var time = UnityEngine.Random.Range(minChangeInterval, maxChangeInterval);
        // Cancelling first leaves at most one pending call, and each call reschedules the next
        // one.
        Invoke("ChangeWalkAngle", time);
    }
    void StraightWalkAngle()
    {
        // Running tweens are cancelled first so that a sway tween cannot override the
        // straightening.
        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, Vector3.zero, .5f).setEase(LeanTweenType.easeInOutSine);
        CancelInvoke("ChangeWalkAngle");
    }

    public void Fail()
    {
        // The isMoving guard lets only the first failure act, and disabling the collider stops
        // further triggers.
        if (isMoving)
        {
            col.enabled = false;
            StopMoving();
            SetAnim("Failed");
            LeanTween.moveLocalY(gameObject, -.13f, 1);
            LeanTween.moveLocalZ(gameObject, transform.localPosition.z - 1.5f, .25f).setEase(LeanTweenType.easeOutSine);
            LeanTween.rotateLocal(gameObject, new Vector3(21, 3.3f, 10.3f), 1);
        }

    }
    public void Celebrate()
    {
        StopMoving();
        SetAnim("Idle");
        LeanTween.moveLocalX(gameObject, 0, .5f).setEase(LeanTweenType.easeOutSine);
        // The runner hops up 2 units and back once. Dance and the confetti wait until the 0.5 s
        // turn completes.
        LeanTween.moveLocalY(gameObject, 2, .5f).setEase(LeanTweenType.easeInOutExpo).setLoopPingPong(1);
        LeanTween.rotateLocal(gameObject, Vector3.up * 180, .5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            SetAnim("Dance");
            confetti.Play();
        });
    }

    public void ResetAndContinue()
    {
        // Cancelling keeps leftover Fail or Celebrate tweens from overwriting the reset pose, and
        // the collider disabled by Fail is re-enabled.
        LeanTween.cancel(gameObject);
        var pos = new Vector3(0, 0, transform.position.z - 15);
        transform.rotation = Quaternion.identity;
        transform.position = pos;
        meshChild.localRotation = Quaternion.identity;
        meshChild.localPosition = Vector3.zero;
        col.enabled = true;
        StartMoving();
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag);
        if (other.CompareTag("Collectable"))
        {
            GameController.instance.LevelFailed();
        }
        else if (other.CompareTag("FinishLine"))
        {
            GameController.instance.LevelPassed();
        }
    }

    public void SetAnim(string animType)
    {
        animator.SetTrigger(animType);
    }

}
