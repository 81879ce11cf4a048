/*
 * Reacts once, on the first hit by a ball tagged "Player": it plays a sound, shows a brief effect,
 * sets the shared Barrel3XGenerated flag and asks SpawnController to create the three barrels.
 */
using UnityEngine;

public class Barrel_3x : MonoBehaviour {

    bool BarrelGenerated;

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.CompareTag("Player"))
        {
            Generate3Barrels();
        }
    }

    void Generate3Barrels()
    {
        if(!BarrelGenerated)
        {
            SoundManager.instance.Sounds[13].Play();
            VariableManager.instance.Barrel3XGenerated = true;
            // Set before spawning, so any later collision with this barrel does nothing.
            BarrelGenerated = true;
            GameObject clone;
            clone = Instantiate(VariableManager.instance._3XBarrel, transform.position, Quaternion.identity);
            Destroy(clone, 1.5f);
            SpawnController.instance.Generate3XBarrels();
        }
    }

}
