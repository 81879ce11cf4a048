/*
 * Keeps the scene's audio sources and clips behind a singleton and holds their mute state in step
 * with the stored sound and music preferences. Each frame Update reads both settings from
 * TheGameController and mutes or unmutes the music source and every entry of Sounds. The two
 * toggle methods flip a stored 0/1 value and show the matching material on their button, indexing
 * the material arrays by that value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour {

    #region VARIABLES

    public static SoundManager instance;

    // Background Music
    public AudioSource BGMusic;

    // Other Sounds
    public AudioSource[] Sounds;

    // Selected Sound Clips
    public AudioClip[] LevelCompleteClip;
    public AudioClip[] GameOverClip;
    public AudioClip[] BallThrowClip;
    public AudioClip[] WoodHitClip;
    public AudioClip[] CanHitClip;
    public AudioClip[] PauseClip;
    public AudioClip[] InstantiateBarrelClip;

    // Inspector
    [SerializeField]
    private GameObject SoundButton;
    [SerializeField]
    private GameObject MusicButton;
    [SerializeField]
    private Material[] SoundMaterial;
    [SerializeField]
    private Material[] MusicMaterial;

    #endregion

    #region DEFAULT_METHODS
    void Awake()
    {
        // Set Singleton
        instance = this;
    }

    void Start()
    {
        // Only GamePlay and Settings scenes show the buttons; the stored value 0 or 1 indexes the
        // material arrays, so each needs at least two entries.
        if (SceneManager.GetActiveScene().name.Contains("GamePlay") ||
            SceneManager.GetActiveScene().name.Contains("Settings"))
        {
            // Set The Preferred Sound Material
            SoundButton.GetComponent<Renderer>().sharedMaterial = SoundMaterial[TheGameController.instance.GetSound()];
            // Set The Preferred Music Material
            MusicButton.GetComponent<Renderer>().sharedMaterial = MusicMaterial[TheGameController.instance.GetMusic()];
        }
    }

    /// <summary>
    /// Preferences are read every frame, so a value stored anywhere takes effect on the next frame.
    /// </summary>
    void Update()
    {
        MusicPreference();
        SoundPreference(Sounds);
    }

    #endregion

    #region PRIVATE_METHODS

    // Checks If Music Or Sound Is Turned On
    void MusicPreference()
    {
        // Any stored value other than 1 mutes the music.
        if(TheGameController.instance.GetMusic() == 1)
        {
            BGMusic.mute = false;
        }

        else
        {
            BGMusic.mute = true;
        }
    }

    void SoundPreference(AudioSource[] _Sounds)
    {
        // Like the music check, any value other than 1 mutes every source in the array.
        if (TheGameController.instance.GetSound() == 1)
        {
            for(int i = 0; i < _Sounds.Length; i++)
            {
                _Sounds[i].mute = false;
            }
        }

        else
        {
            for (int i = 0; i < _Sounds.Length; i++)
            {
                _Sounds[i].mute = true;
            }
        }
    }

    #endregion

    #region PUBLIC_METHODS

    public void ChangeSoundMaterial()
    {
        Sounds[1].Play();

        // Only 0 and 1 are flipped; any other stored value is left as it is and then used as the
        // material index.
        if (TheGameController.instance.GetSound() == 0)
        {
            TheGameController.instance.SetSound(1);
        }

        else  if (TheGameController.instance.GetSound() == 1)
        {
            TheGameController.instance.SetSound(0);
        }
        
        SoundButton.GetComponent<Renderer>().sharedMaterial = SoundMaterial[TheGameController.instance.GetSound()];
    }

    public void ChangeMusicMaterial()
    {
        Sounds[1].Play();

        if (TheGameController.instance.GetMusic() == 0)
        {
            TheGameController.instance.SetMusic(1);
        }

        else if (TheGameController.instance.GetMusic() == 1)
        {
            TheGameController.instance.SetMusic(0);
        }

        MusicButton.GetComponent<Renderer>().sharedMaterial = MusicMaterial[TheGameController.instance.GetMusic()];
    }


    #endregion
}
