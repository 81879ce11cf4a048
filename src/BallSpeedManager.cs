/*
 * Gives a short slow-motion effect: WaitForSlowMotion halves Time.timeScale after 0.6 seconds,
 * then WaitForStopSlowMotion restores normal speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallSpeedManager : MonoBehaviour
{
    public static BallSpeedManager instance;

    void Awake()
    {
        instance = this;
    }

    public IEnumerator WaitForSlowMotion()
    {
        yield return new WaitForSeconds(0.6f);
        Time.timeScale = 0.5f;
        StartCoroutine(WaitForStopSlowMotion());
    }

    IEnumerator WaitForStopSlowMotion()
    {
        // This wait runs in scaled time, so at 0.5 scale it lasts about one real second.
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 1;
    }
}
