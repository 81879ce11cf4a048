using UnityEngine;

/// <summary>
/// Freezes this object's Animator while the game is paused, except after game over so the end
/// animations still run.
/// </summary>
public class AnimationController : MonoBehaviour
{
    private Animator _anim;

    // Use this for initialization
    void Start()
    {
        _anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(VariableManager.instance.isPaused && !VariableManager.instance.IsGameOver)
        {
            // StartPlayback puts the Animator in playback mode, which stops it advancing on its
            // own.
            _anim.StartPlayback();
        }
        else
        {
            _anim.StopPlayback();
        }
    }
}
