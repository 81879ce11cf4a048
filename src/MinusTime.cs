/*
 * The first time a ball tagged "Player" hits this object, it plays a sound, shows a text removed
 * after 1.5 seconds and calls TimeController.MinusFiveSeconds. Later hits are ignored.
 */
using UnityEngine;

public class MinusTime : MonoBehaviour {

    bool TimeMinus;

    void OnCollisionEnter(Collision target)
    {
        if(target.gameObject.CompareTag("Player"))
        {
            MinusFiveSconds();
        }
    }

    void MinusFiveSconds()
    {
        if(!TimeMinus)
        {
            SoundManager.instance.Sounds[14].Play();
            TimeMinus = true;
            GameObject clone;
            clone = Instantiate(VariableManager.instance._5MinusText, transform.position, Quaternion.identity);
            Destroy(clone, 1.5f);
            TimeController.instance.MinusFiveSeconds();
        }
    }
}
