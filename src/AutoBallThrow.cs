/*
 * Every six seconds, starting at once, spawns a ball at the spawn point, tweens it toward the
 * target over 0.8 seconds with a forward rigidbody velocity of 25, and separately spawns a barrel
 * prefab; both clones are destroyed six seconds after creation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoBallThrow : MonoBehaviour
{
    [SerializeField]
    private Transform SpwanPoint;
    [SerializeField]
    private GameObject PlayerPrefab, TargetPoint;
    [SerializeField]
    private GameObject BarrelsPrefab, BarrleTarget;

    [SerializeField]
    private Animator _Camera_anim;

    void Start()
    {
        // These methods are invoked by name string, so renaming BallThrow or Barrle stops the
        // repetition without a compile error.
        InvokeRepeating("BallThrow", 0, 6);
        InvokeRepeating("Barrle", 0, 6);
    }

    void BallThrow()
    {
        var ball = Instantiate(PlayerPrefab, SpwanPoint.transform.position, transform.rotation);
        LeanTween.move(ball, TargetPoint.transform.position, 0.8f);
        ball.GetComponent<Rigidbody>().velocity = ball.transform.forward * 25;
        StartCoroutine(SetGravity());
        Destroy(ball, 6f);
        _Camera_anim.StopPlayback();
    }

    void Barrle()
    {
        var barrels = Instantiate(BarrelsPrefab);
        StartCoroutine(SetGravity());
        Destroy(barrels, 6f);
    }

    IEnumerator SetGravity()
    {
        yield return new WaitForSeconds(1);
    }
}
