/*
 * Handles balls hitting a barrel and a barrel reaching the score floor, in both game modes. In
 * ball mode, a contact plays a sound and sets the ball's velocity from the pointer position. A
 * barrel scores once when its trigger meets "ScoreFloor", and when NumberOfBarrels reaches zero
 * the stage clears after a delay. In time mode, a contact destroys the barrel; regular timed
 * barrels also add Score times a rising multiplier, and one that reaches the floor unhit resets
 * the multiplier. In both modes, the saved high score is updated as soon as the running score
 * passes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitController : MonoBehaviour {

    /// <summary>
    /// Lets each barrel add to the score at most once, in either mode.
    /// </summary>
    bool scoredOnce;
    bool isTouched;
    /// <summary>
    /// Points for a regular timed barrel; a value of 5 also shows the floating +5 text.
    /// </summary>
    public int Score;
    int TempScore;
	
    void OnCollisionEnter(Collision target)
    {
        if(target.gameObject.CompareTag("Player") || target.gameObject.CompareTag("FinalPlayer"))
        {
            if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
            {
                SoundManager.instance.Sounds[2].PlayOneShot(SoundManager.instance.CanHitClip[Random.Range(0, SoundManager.instance.CanHitClip.Length)]);
                if (target.gameObject.GetComponent<Rigidbody>() != null)
                {
                    // The pointer's x position picks the ball's new velocity. Within (0, 150) x is
                    // scaled by 1.5; within (600, 720) x is reversed and scaled by 1.5; otherwise
                    // x becomes 0. Y and z are always zeroed. For example, a velocity of (2, 3, 4)
                    // becomes (3, 0, 0) at x = 100, and (-3, 0, 0) at x = 650. The bounds are raw
                    // pixel values.
                    if (Input.mousePosition.x > 0f && Input.mousePosition.x < 150f)
                    {
                        Vector3 boost = target.gameObject.GetComponent<Rigidbody>().velocity;
                        boost.x *= 1.5f;
                        boost.y = 0f;
                        boost.z = 0;
                        target.gameObject.GetComponent<Rigidbody>().velocity = boost;
                    }
                    else if (Input.mousePosition.x > 600f && Input.mousePosition.x < 720f)
                    {
                        Vector3 boost = target.gameObject.GetComponent<Rigidbody>().velocity;
                        boost.x *= -1.5f;
                        boost.y = 0f;
                        boost.z = 0;
                        target.gameObject.GetComponent<Rigidbody>().velocity = boost;
                    }
                    else
                    {
                        Vector3 boost = target.gameObject.GetComponent<Rigidbody>().velocity;
                        boost.x = 0f;
                        boost.y = 0f;
                        boost.z = 0;
                        target.gameObject.GetComponent<Rigidbody>().velocity = boost;
                    }

                }
                GameObject clone;
                clone = Instantiate(VariableManager.instance.CylinderParticle, target.transform.position, Quaternion.identity);
                Destroy(clone, 1.5f);
            }
            if (TheGameController.instance.LoadedScene.Equals("GamePlay_TimeBased"))
            {
                // Only objects whose name contains "TimelyBarrel_Regular" score; any other barrel
                // is just destroyed on contact.
                if (gameObject.name.Contains("TimelyBarrel_Regular"))
                {
                    if (!scoredOnce)
                    {
                        SoundManager.instance.Sounds[13].Play();
                        scoredOnce = true;
                        if (Score == 5)
                        {
                            GameObject clone1;
                            clone1 = Instantiate(VariableManager.instance.FloatingPlus5, transform.position, Quaternion.identity);
                            Destroy(clone1, 1.5f);
                        }
                        // The multiplier applies before it grows. For example, Score 5 with
                        // multiplier 3 adds 15, and the multiplier then becomes 4.
                        TempScore = Score * VariableManager.instance.ScoreMultiplier;
                        VariableManager.instance.GameplayScore += TempScore;
                        VariableManager.instance.ScoreText.GetComponent<TextMesh>().text = "" + VariableManager.instance.GameplayScore;
                        if (VariableManager.instance.GameplayScore > TheGameController.instance.GetHighScoreTimeBased())
                        {
                            if (!VariableManager.instance.HighScoredOnce)
                            {
                                VariableManager.instance.HighScoredOnce = true;
                                VariableManager.instance.NewRecord.SetActive(true);
                                SoundManager.instance.Sounds[9].Play();
                            }
                            TheGameController.instance.SetHighScoreTimeBased(VariableManager.instance.GameplayScore);
                        }
                        // The multiplier stops at 9 and stays there until a regular barrel reaches
                        // the floor.
                        if(VariableManager.instance.ScoreMultiplier >= 9)
                        {
                            VariableManager.instance.ScoreMultiplier = 9;
                        }
                        else
                        {
                            VariableManager.instance.ScoreMultiplier++;
                        }
                        VariableManager.instance.ScoreMultiplierObject.SetActive(true);
                        VariableManager.instance.ScoreMultiplierText.GetComponent<TextMesh>().text = "" + VariableManager.instance.ScoreMultiplier;
                        GetComponent<Rigidbody>().isKinematic = false;
                        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                        // This second assignment replaces None, leaving only rotation frozen.
                        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                        GetComponent<Rigidbody>().AddForce(-Vector3.up * 500f);
                        // Destroy takes effect after the current update, so the particle below can
                        // still read this barrel's position.
                        Destroy(gameObject);
                        GameObject clone;
                        clone = Instantiate(VariableManager.instance.BlastBarrelParticle, transform.position, Quaternion.identity);
                        Destroy(clone, 3f);
                    }
                }
                else
                {
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                    GetComponent<Rigidbody>().AddForce(-Vector3.up * 500f);
                    Destroy(gameObject);
                    GameObject clone;
                    clone = Instantiate(VariableManager.instance.BlastBarrelParticle, transform.position, Quaternion.identity);
                    Destroy(clone, 3f);
                }
            }
        }
    }

    void OnTriggerEnter(Collider target)
    {
        if(target.CompareTag("ScoreFloor"))
        {
            if (TheGameController.instance.LoadedScene.Equals("GamePlay_BallBased"))
            {
                // Barrels that land after game over add nothing.
                if(!VariableManager.instance.IsGameOver)
                {
                    if (!scoredOnce)
                    {
                        scoredOnce = true;
                        // The barrel becomes kinematic 0.1 seconds later, which holds it where it
                        // landed.
                        StartCoroutine(SetKinematic());
                        // Ball mode adds the current multiplier per barrel and does not use Score.
                        VariableManager.instance.GameplayScore += VariableManager.instance.ScoreMultiplier;
                        VariableManager.instance.ScoreText.GetComponent<TextMesh>().text = "" + VariableManager.instance.GameplayScore;

                        if (VariableManager.instance.GameplayScore > TheGameController.instance.GetHighScoreBallBased())
                        {
                            if (!VariableManager.instance.HighScoredOnce)
                            {
                                VariableManager.instance.HighScoredOnce = true;
                                VariableManager.instance.NewRecord.SetActive(true);
                                SoundManager.instance.Sounds[9].Play();
                            }
                            TheGameController.instance.SetHighScoreBallBased(VariableManager.instance.GameplayScore);
                        }
                        // NumberOfBarrels counts the barrels of the current set not yet scored;
                        // the last one starts the stage clear.
                        TheGameController.instance.NumberOfBarrels--;
                        if (TheGameController.instance.NumberOfBarrels == 0)
                        {
                            // A previous ball still tagged "FinalPlayer" goes back to "Player"
                            // before the next stage.
                            if (VariableManager.instance.PreviousPlayer != null)
                            {
                                if (VariableManager.instance.PreviousPlayer.CompareTag("FinalPlayer"))
                                {
                                    VariableManager.instance.PreviousPlayer.tag = "Player";
                                }
                            }
                            // Random.Range(0, 3) picks index 0, 1 or 2, so LevelCompleteClip needs
                            // at least three clips.
                            SoundManager.instance.Sounds[7].PlayOneShot(SoundManager.instance.LevelCompleteClip[Random.Range(0, 3)]);
                            StartCoroutine(WaitToLoadNewBarrels());
                        }
                    }
                }
            }
            else
            {
                if (gameObject.name.Contains("TimelyBarrel_Regular"))
                {
                    // A regular barrel that reaches the floor was never hit, so the streak ends:
                    // the multiplier returns to 1 and its display hides.
                    VariableManager.instance.ScoreMultiplier = 1;
                    VariableManager.instance.ScoreMultiplierObject.SetActive(false);
                }
                Destroy(gameObject);
            }
        }
    }

    IEnumerator SetKinematic()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Static, so it uses only the shared instances. After 1.5 seconds it removes the current
    /// barrel set, refreshes the pausable list and opens the stage-clear panel.
    /// </summary>
    public static IEnumerator WaitToLoadNewBarrels()
    {
        yield return new WaitForSeconds(1.5f);
        SpawnController.instance.DestroyBarrel(SpawnController.instance.BarrelClone);
        GamePlayController.instance.FindPausableObjects();
        GamePlayController.instance.StageClear();
    }

    IEnumerator WaitToResetTimeScale()
    {
        yield return new WaitForSeconds(0.1f);
        isTouched = false;
        Time.timeScale = 1f;
    }
}
