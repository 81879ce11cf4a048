/*
 * Grants one extra ball the first time this can is hit by a ball tagged "Player", or by one tagged
 * "FinalPlayer". It swaps the can's material, shows a particle and a text that are both destroyed
 * shortly after, raises TheGameController's ball count and updates the remaining-balls indicator.
 */
using UnityEngine;

public class ExtraBallCanHitController : MonoBehaviour {

    bool ExtraBallAchieved;

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.CompareTag("Player"))
        {
            AchieveExtraBall();
        }
        // A hit from the last ball on an unused can is also counted, and its tag is reset to
        // "Player".
        if (target.gameObject.CompareTag("FinalPlayer") && !ExtraBallAchieved)
        {
            AchieveExtraBall();
            // AchieveExtraBall has just raised the count, so 1 here means no balls were left
            // before this hit, and a new ball is spawned to use it.
            if(TheGameController.instance.NumberOfBalls == 1)
            {
                SpawnController.instance.CreateBall();
            }
            target.gameObject.tag = "Player";
        }

    }

    void AchieveExtraBall()
    {
        if(!ExtraBallAchieved)
        {
            SoundManager.instance.Sounds[5].Play();
            ExtraBallAchieved = true;
            GetComponent<Renderer>().sharedMaterial = VariableManager.instance.ExtraBallMaterial;
            GameObject clone;
            clone = Instantiate(VariableManager.instance.ExtraBallParticle, transform.position, Quaternion.identity);
            Destroy(clone, 2f);
            GameObject clone1;
            clone1 = Instantiate(VariableManager.instance.ExtraBallText, transform.position, Quaternion.identity);
            Destroy(clone1, 1.5f);
            TheGameController.instance.NumberOfBalls++;
            // LeftBallMaterial is indexed by the ball count, so only counts up to 5 change the
            // indicator; going from 5 to 6 leaves the material unchanged.
            if (TheGameController.instance.NumberOfBalls <= 5)
            {
                VariableManager.instance.LeftBalls.GetComponent<Renderer>().sharedMaterial = VariableManager.instance.LeftBallMaterial[TheGameController.instance.NumberOfBalls];
            }
        }
    }
}
