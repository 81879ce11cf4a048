using UnityEngine;
using System.Collections;
using System;

public class TimeController : MonoBehaviour {

    public static TimeController instance;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        DisplayTime();
        StartCoroutine(UpdateTimer());
    }

    /// <summary>
    /// Each step waits 2 real seconds but takes 1 second off the clock, so the display runs at half
    /// speed.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        yield return new WaitForSeconds(2.0f);
        // A round that is already over keeps its clock and is not ended a second time.
        if (VariableManager.instance.IsGameOver)
        {
            yield break;
        }
        if (!VariableManager.instance.isPaused)
        {
            // Borrows a minute when the seconds reach zero. Example: 1:00 becomes 0:59.
            if (VariableManager.instance.Seconds == 0 && VariableManager.instance.minutes > 0)
            {
                VariableManager.instance.Seconds = 59;
                VariableManager.instance.minutes--;
            }

            else
            {
                VariableManager.instance.Seconds--;
            }

           DisplayTime();
        }


        // This is checked even while paused, so 0:00 ends the game with no further tick.
        if (VariableManager.instance.minutes == 0 && VariableManager.instance.Seconds == 0)
        {
            GamePlayController.instance.GameOver();
            
        }

        else
        {
            StartCoroutine(UpdateTimer());
        }
    }

    // Display Minutes:Seconds 
    void DisplayTime()
    {
        VariableManager.instance.TimerText.text = String.Format("{0:00}:{1:00}", VariableManager.instance.minutes, VariableManager.instance.Seconds);
    }


    // Adds 5 Seconds To The Timer
    public void AddExtraSeconds()
    {

        // Carry into minutes. Example: 0:57 plus 5 gives 1:02.
        VariableManager.instance.Seconds += 5;

        if (VariableManager.instance.Seconds >= 60)
        {
            VariableManager.instance.minutes++;
            VariableManager.instance.Seconds -= 60;
        }

        DisplayTime();
    }

    // Time Penalty
    public void MinusFiveSeconds()
    {
        // A negative second count borrows a minute. Example: 1:03 minus 5 becomes minutes 0 and
        // seconds 60 + (-2) = 58; with no minute left, 0:03 minus 5 stops at 0:00.
        int _ExtraMin = 60;

        VariableManager.instance.Seconds -= 5;

        if (VariableManager.instance.Seconds < 0)
        {

            if (VariableManager.instance.minutes > 0)
            {
                VariableManager.instance.minutes--;
                _ExtraMin += VariableManager.instance.Seconds;
                VariableManager.instance.Seconds = _ExtraMin;
            }

            else
            {
                VariableManager.instance.Seconds = 0;
            }
        }

        // A penalty that reaches 0:00 ends the round, as the clock would.
        if (VariableManager.instance.minutes == 0 && VariableManager.instance.Seconds == 0)
        {
            GamePlayController.instance.GameOver();
        }

        DisplayTime();
    }

    public void TimeOver()
    {
        VariableManager.instance.Seconds = 0;
        VariableManager.instance.minutes = 0;
        // Pausing stops UpdateTimer from ticking below zero after game over.
        VariableManager.instance.isPaused = true;
        DisplayTime();

        GamePlayController.instance.GameOver();
    }


    
}
