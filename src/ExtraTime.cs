/*
 * The first time a ball tagged "Player" hits this object, it plays a sound, shows a text removed
 * after 1.5 seconds and calls TimeController.AddExtraSeconds.
 */
using UnityEngine;

public class ExtraTime : MonoBehaviour {

    bool ExtraTimeAchieved;

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.CompareTag("Player"))
        {
            AchieveExtraTime();
        }
    }

    void AchieveExtraTime()
    {
        if(!ExtraTimeAchieved)
        {
            SoundManager.instance.Sounds[5].Play();
            // Later hits find the flag set and add no more time.
            ExtraTimeAchieved = true;
            GameObject clone;
            clone = Instantiate(VariableManager.instance.ExtraTimeText, transform.position, Quaternion.identity);
            Destroy(clone, 1.5f);
            TimeController.instance.AddExtraSeconds();
        }
    }
}
