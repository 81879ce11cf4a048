/*
 * Turns a thrown menu ball's hits into menu actions by switching on the exact name of the object
 * it strikes. Floor hits destroy the ball, obstacle hits play a sound, and named targets load
 * scenes, toggle sound or music, quit, or open a store link. The four bool fields are per-instance
 * latches that stop repeated contacts from one ball firing the same action again. Scene-changing
 * buttons first raise the other buttons' rigidbody mass to 2000, so a stray ball barely moves
 * them. Play-mode choices store the target scene on the game controller and load LoadingScene
 * synchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuBallCollision : MonoBehaviour
{
    bool isSoundChanged;
    bool isMusicChanged;
    bool CollidedOnce;
    bool isAlreadyClick;

    void OnCollisionEnter(Collision target)
    {
        // Matching is on GameObject name, so renaming a target in a scene silently breaks its
        // case; unmatched names fall to the default and do nothing.
        switch (target.gameObject.name)
        {
            #region For Floor And Obstacles
            // Destroying the ball here ends this instance, so none of its latches carry over to
            // the next ball.
            case "BallFloor":
                Destroy(gameObject);
                break;

            case "BallObstacle":
                SoundManager.instance.Sounds[2].Play();
                break;
            #endregion

            #region For Start_Settings_Menu
            case "Settings":
                // CollidedOnce is shared by Settings, Play and Exit, so the first of these three
                // that this ball hits wins and later hits are ignored.
                if (!CollidedOnce)
                {
                    CollidedOnce = true;
                    Var_Manager.instance.Play.mass = 2000;
                    Var_Manager.instance.Exit.mass = 2000;
                    SoundManager.instance.Sounds[1].Play();
                    SceneManager.LoadSceneAsync("Settings");
                }
                break;

            case "Play":
                if (!CollidedOnce)
                {
                    CollidedOnce = true;
                    Var_Manager.instance.Settings.mass = 2000;
                    Var_Manager.instance.Exit.mass = 2000;
                    SoundManager.instance.Sounds[1].Play();
                    // The interstitial request is made before the asynchronous load of PlayMode
                    // begins.
                    InterstitialAdForPlay.instance.ShowInterstitial(0);
                    SceneManager.LoadSceneAsync("PlayMode");
                }
                break;

            case "Exit":
                if (!CollidedOnce)
                {
                    CollidedOnce = true;
                    Var_Manager.instance.Play.mass = 2000;
                    Var_Manager.instance.Settings.mass = 2000;
                    SoundManager.instance.Sounds[1].Play();
                    SceneManager.LoadSceneAsync("MoreGame");
                }
                break;

            case "Sound":
                // Sound and Music each have their own latch, so one ball toggles each at most once
                // while a fresh ball can toggle again.
                if (!isSoundChanged)
                {
                    isSoundChanged = true;

                    SoundManager.instance.Sounds[1].Play();
                    SoundManager.instance.ChangeSoundMaterial();
                }
                break;

            case "Music":
                if (!isMusicChanged)
                {
                    isMusicChanged = true;

                    SoundManager.instance.Sounds[1].Play();
                    SoundManager.instance.ChangeMusicMaterial();
                }
                break;
            #endregion

            #region For PlayMode
            case "BallBase_PlayMode":
                SoundManager.instance.Sounds[1].Play();
                // Ball-based mode resets the barrel counts to zero and gives five balls; the
                // time-based case below leaves these counters untouched.
                TheGameController.instance.BarrelPrefabCount = 0;
                TheGameController.instance.NumberOfBalls = 5;
                TheGameController.instance.NumberOfBarrels = 0;

                // The gameplay scene name is stored on the game controller before LoadingScene is
                // loaded synchronously.
                TheGameController.instance.LoadedScene = "GamePlay_BallBased";
                SceneManager.LoadScene("LoadingScene");
                break;

            case "TimeBase_PlayMode":
                SoundManager.instance.Sounds[1].Play();
                TheGameController.instance.LoadedScene = "GamePlay_TimeBased";
                SceneManager.LoadScene("LoadingScene");
                break;
            #endregion

            #region For Exit
            case "Yes":
                SoundManager.instance.Sounds[1].Play();

                Application.Quit();
                break;

            // Returns to the main menu asynchronously and also opens a store link in the same
            // step.
            case "No":
                SoundManager.instance.Sounds[1].Play();

                SceneManager.LoadSceneAsync("MainMenu");
                Application.OpenURL("market://details?id=com.solridex.canshootunlimited");
                break;
            #endregion

            #region For Moregame_Menu
            // All store entries share isAlreadyClick, so one ball opens at most one link;
            // DestoryBall clears the latch, opens the link and destroys the ball.
            case "BSR":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Bike Stunt Racing");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.dancetomdancingtom"));
                }
                break;

            case "BS3D":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Bottle Shoot 3D");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.boxshoot3d"));
                }
                break;

            case "BJAR":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Boy Jungle Adventure Run");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.princewaterworldadventure"));
                }
                break;

            case "CSD3D":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Can Shoot Down 3D");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.circuslionjump"));
                }
                break;

            case "BAL":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Bad Adventure Land");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.subwaycityprincessrunner"));
                }
                break;

            case "CLRJ":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Circse Lion Ring Jump");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.junglebirdrun"));
                }
                break;

            case "FFL":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Funny Fruit Link");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.basketballshootadventure"));
                }
                break;

            case "SBMB":
                if (!isAlreadyClick)
                {
                    SoundManager.instance.Sounds[1].Play();

                    Debug.Log("Super Bomber Man Blast");
                    isAlreadyClick = true;
                    StartCoroutine(DestoryBall("market://details?id=com.solridex.princessdancing"));
                }
                break;
            default:
                break;
                #endregion
        }
    }

    /// <summary>
    /// The link opens and the ball is destroyed one second after the hit; Destroy takes effect
    /// after the coroutine's current step, so the latch reset and URL call still run.
    /// </summary>
    IEnumerator DestoryBall(string link)
    {
        yield return new WaitForSeconds(1);
        isAlreadyClick = false;
        Application.OpenURL(link);
        Destroy(this.gameObject);
    }
}
