/*
 * Routes mouse clicks on board objects by the clicked object's name. Each named button plays the
 * click sound Sounds[1] and then calls a game-play or sound action on the GamePlayController or
 * SoundManager singleton. Any other name instead gets a fixed Rigidbody velocity. Pausing also
 * schedules SeeAd one second later, which asks for an interstitial ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointBoardController : MonoBehaviour {

    static Dictionary<string, int> dict;

    /// <summary>
    /// Unity calls this when the object's collider is clicked, so every button needs a collider as
    /// well as a matching name.
    /// </summary>
    void OnMouseDown() {
        // Branches on the GameObject's name, so renaming an object in the scene moves it to the
        // default branch.
        string name = gameObject.name;

        switch (name) {
            case "Pause":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.PauseGame(gameObject);
                // Invoke finds the method by its string name, so this string must match SeeAd
                // exactly if that method is renamed.
                Invoke("SeeAd", 1.0f);
                break;

            case "Resume":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.ResumeGame(gameObject);
                break;

            case "Restart":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.RestartGame();
                break;

            case "Sound":
                SoundManager.instance.Sounds[1].Play();
                SoundManager.instance.ChangeSoundMaterial();
                break;

            case "Music":
                SoundManager.instance.Sounds[1].Play();
                SoundManager.instance.ChangeMusicMaterial();
                break;

            case "Back":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.LoadConfirmation();
                break;

            case "Next":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.NextInstruction();
                break;

            case "Previous":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.PreviousInstruction();
                break;

            case "OK":
                SoundManager.instance.Sounds[1].Play();
                GamePlayController.instance.CloseInstructionPanel();
                break;

            case "Information":
                SoundManager.instance.Sounds[1].Play();
                // Information first resumes the game through the stored PauseButton reference,
                // then opens the instruction panel.
                GamePlayController.instance.ResumeGame(GamePlayController.instance.PauseButton);
                GamePlayController.instance.OpenInstructionPanel();
                break;

            default:
                // Needs a Rigidbody on this object; GetComponent returns null without one and
                // setting velocity then throws.
                transform.GetComponent<Rigidbody>().velocity = new Vector3(1.0f, 1.0f, 1.0f);
                break;
        }
    }

    public void SeeAd() {
        InterstitialAdForNextLevel.instance.ShowInterstitial(0);
    }


    /// <summary>
    /// Waits _wait seconds, then shows or hides FrontPanel3D; only when showing does it push the
    /// parent's Rigidbody, not this object's.
    /// </summary>
    IEnumerator BlurEffect(bool flag, float _wait) {
        yield return new WaitForSeconds(_wait);
        VariableManager.instance.FrontPanel3D.SetActive(flag);

        if (flag)
        {
            transform.parent.GetComponent<Rigidbody>().velocity = new Vector3(5.0f, 5.0f, 5.0f);
        }
    }
}
