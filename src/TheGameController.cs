/*
 * Acts as a singleton that survives scene loads, keeping counters that several scenes share and
 * wrapping PlayerPrefs for the sound, music, high score and extra-ball values. Awake keeps the
 * first instance and destroys any later duplicate. When the marker key is absent, it wipes every
 * stored preference and stores defaults.
 */
using UnityEngine;

public class TheGameController : MonoBehaviour {

    #region VARIABLES

    public static TheGameController instance;

    // Constants - PlayerPrefs
    const string SOUND = "Sound";
    const string MUSIC = "Music";
    const string HIGH_SCORE_BALLBASED = "High Score Ball Based";
    const string HIGH_SCORE_TIMEBASED = "High Score Time Based";
    const string EXTRA_BALL = "Extra Ball";
    
    // Counters
    public int BarrelPrefabCount;
    /// <summary>
    /// Cans counted for the current barrel set; SpawnController adds to it.
    /// </summary>
    public int NumberOfBarrels;
    public int NumberOfBalls;
    public int TotalBarrels;

    /// <summary>
    /// Scene name that SpawnController compares exactly with "GamePlay_BallBased" to pick the mode.
    /// </summary>
    public string LoadedScene;

    #endregion

    #region DEFAULT_METHODS

    void Awake()
    {
        MakeSingleton();
        // Runs even on a duplicate, since Destroy takes effect later, but it only acts while the
        // marker key is absent.
        IsTheGameStartedForTheFirstTime();

    }

    // Use this for initialization
    void Start () {

        BarrelPrefabCount = 0;
        // Each new controller starts with five balls.
        NumberOfBalls = 5;

    }
	
    #endregion

    #region PUBLIC_METHODS

    

    void MakeSingleton()
    {
        if (instance != null)
        {
            // Destroys the whole duplicate GameObject, so any other components on it go too.
            Destroy(this.gameObject);
        }

        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void IsTheGameStartedForTheFirstTime()
    {
        // DeleteAll clears every stored key, including high scores, before the defaults are
        // written; the marker is written last.
        if (!PlayerPrefs.HasKey("Game13"))
        {
            PlayerPrefs.DeleteAll();
            
            PlayerPrefs.SetInt("Instruction",0); // Check if Instruction Panel Is Shown For Time Based

            PlayerPrefs.SetInt(MUSIC,1); // Ez Music
            PlayerPrefs.SetInt(SOUND,1); // Ez Sound
            PlayerPrefs.SetInt(HIGH_SCORE_BALLBASED, 0); // Earn Your Highscore

            PlayerPrefs.SetInt(HIGH_SCORE_TIMEBASED, 0);

            
            PlayerPrefs.SetInt("Game13", 0);
        }
    }

    public void SetMusic(int music)
    {
        PlayerPrefs.SetInt(MUSIC, music);
    }
    public int GetMusic()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so unset values read as off or zero.
        return PlayerPrefs.GetInt(MUSIC);
    }

    public void SetSound(int sound)
    {
        PlayerPrefs.SetInt(SOUND, sound);
    }
    public int GetSound()
    {
        return PlayerPrefs.GetInt(SOUND);
    }



    public void SetHighScoreBallBased(int HighScore)
    {
        PlayerPrefs.SetInt(HIGH_SCORE_BALLBASED, HighScore);
    }

    public int GetHighScoreBallBased()
    {
        return PlayerPrefs.GetInt(HIGH_SCORE_BALLBASED);
    }


    public void SetHighScoreTimeBased(int HighScore)
    {
        PlayerPrefs.SetInt(HIGH_SCORE_TIMEBASED, HighScore);
    }

    public int GetHighScoreTimeBased()
    {
        return PlayerPrefs.GetInt(HIGH_SCORE_TIMEBASED);
    }


    public void SetExtraBall(int balls)
    {
        PlayerPrefs.SetInt(EXTRA_BALL, balls);
    }

    public int GetExtraBall()
    {
        return PlayerPrefs.GetInt(EXTRA_BALL);
    }

    #endregion
}
