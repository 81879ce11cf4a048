/*
 * Reacts when this object hits a ball tagged Player or FinalPlayer by destroying that ball and
 * starting the gameplay controller's pause-object coroutine. In the ball-based scene, a
 * FinalPlayer hit also starts a polling coroutine on this object. The coroutine waits until every
 * barrel rigidbody sleeps, then ends the game if barrels remain. It keeps polling while the game
 * is paused, or while barrels move and no barrel clone has been generated. It stops once the stage
 * is clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallCollision : MonoBehaviour
{
    bool _RbInMotion;

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.CompareTag("FinalPlayer"))
        {
            if (SceneManager.GetActiveScene().name.Equals("GamePlay_BallBased"))
            {
                StartCoroutine(CheckForBarrelRB());
            }

            Destroy(target.gameObject);

            StartCoroutine(GamePlayController.instance.WaitToFindPauseObjects());
        }

        if (target.gameObject.CompareTag("Player"))
        {
            Destroy(target.gameObject);

            StartCoroutine(GamePlayController.instance.WaitToFindPauseObjects());
        }


    }

    IEnumerator CheckForBarrelRB()
    {
        // The tiny wait still yields at least one frame, so each re-entrant call below polls once
        // per frame instead of recursing at once.
        yield return new WaitForSeconds(0.0000000001f);
        if (!VariableManager.instance.isPaused)
        {
            if (!VariableManager.instance.IsStageClear)
            {
                // The loop breaks on the first awake barrel, so _RbInMotion ends true if any
                // barrel moves and false only if all sleep; an empty array leaves the previous
                // value.
                for (int i = 0; i < VariableManager.instance.BarrelRB.Length; i++)
                {
                    if (!VariableManager.instance.BarrelRB[i].IsSleeping())
                    {
                        _RbInMotion = true;
                        break;
                    }
                    else
                    {
                        _RbInMotion = false;
                    }
                }
                // Game over needs both still barrels and a positive barrel count; with zero
                // barrels and no clone generated, polling simply continues.
                if (!_RbInMotion && TheGameController.instance.NumberOfBarrels > 0)
                {
                    GamePlayController.instance.GameOver();
                }
                else if (!VariableManager.instance.BarrelCloneGenerated)
                {
                    StartCoroutine(CheckForBarrelRB());
                }
            }
        }
        else
        {
            // While paused, the barrels are not inspected and the check is just rescheduled for a
            // later frame.
            StartCoroutine(CheckForBarrelRB());
        }

    }

}
