/*
 * Plays a click sound and loads the "Confirmation" scene, from a button or from the Escape key; it
 * also opens an external policy page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public void LoadConfirmation()
    {
        SoundManager.instance.Sounds[0].Play();
        Application.LoadLevel("Confirmation");
    }

    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("https://privacy.example/policy");
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SoundManager.instance.Sounds[0].Play();
            LoadConfirmation();
        }
    }
}
