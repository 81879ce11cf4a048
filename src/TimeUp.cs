/*
 * The first time a ball tagged "Player" hits this object, it plays a sound, shows a text removed
 * after 1.5 seconds and calls TimeController.TimeOver. Later hits are ignored.
 */
using UnityEngine;

public class TimeUp : MonoBehaviour {

    bool TimeUpVariable;

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.CompareTag("Player"))
        {
            TImeUpMethod();
        }
    }

    void TImeUpMethod()
    {
        if (!TimeUpVariable)
        {
            SoundManager.instance.Sounds[15].Play();
            TimeUpVariable = true;
            GameObject clone;
            clone = Instantiate(VariableManager.instance.TimeUpText, transform.position, Quaternion.identity);
            Destroy(clone, 1.5f);
            TimeController.instance.TimeOver();
        }
    }
}
