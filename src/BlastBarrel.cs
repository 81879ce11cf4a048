/*
 * When this object hits a barrel tagged BlastBarrel, it spawns a blast object and a particle
 * effect at that barrel, removes the barrel, lowers the barrel counts, raises the score and high
 * score, and plays sounds. Hitting a Wall only plays a wood-hit sound. All game state lives in the
 * shared SoundManager, VariableManager, TheGameController and SpawnController singletons.
 */
using UnityEngine;

public class BlastBarrel : MonoBehaviour
{
    void OnCollisionEnter(Collision target)
    {
        if(target.gameObject.CompareTag("BlastBarrel"))
        {
            SoundManager.instance.Sounds[4].Play();
            GameObject BlastingObject = Instantiate(VariableManager.instance.BlastObject, target.transform.position, Quaternion.identity);
            // The blast reach is picked anew for each blast, anywhere from 0.9 to 2.
            BlastingObject.GetComponent<SphereCollider>().radius = Random.Range(0.9f, 2f);
            GameObject BlastParticle = Instantiate(VariableManager.instance.BlastBarrelParticle, target.transform.position, Quaternion.identity);

            // Destroy only takes effect at the end of the frame, so unparenting first takes the
            // barrel out of its parent's children at once.
            target.transform.parent = null;
            Destroy(target.gameObject);
            TheGameController.instance.NumberOfBarrels--;
            TheGameController.instance.TotalBarrels--;
            SpawnController.instance.ResetRBArray();
            // A blown last barrel clears the stage as a fallen one does; the scene's spawner runs
            // the wait, as this object may be gone by then.
            if (TheGameController.instance.NumberOfBarrels == 0)
            {
                SoundManager.instance.Sounds[7].PlayOneShot(SoundManager.instance.LevelCompleteClip[Random.Range(0, 3)]);
                SpawnController.instance.StartCoroutine(HitController.WaitToLoadNewBarrels());
            }
            VariableManager.instance.GameplayScore++;
            VariableManager.instance.ScoreText.GetComponent<TextMesh>().text = string.Empty+VariableManager.instance.GameplayScore;
            if(VariableManager.instance.GameplayScore > TheGameController.instance.GetHighScoreBallBased())
            {
                // HighScoredOnce limits the new-record banner and sound to the first time a run
                // beats the stored best, while later gains only save the score.
                if(!VariableManager.instance.HighScoredOnce)
                {
                    VariableManager.instance.HighScoredOnce = true;
                    VariableManager.instance.NewRecord.SetActive(true);
                    SoundManager.instance.Sounds[9].Play();
                }
                TheGameController.instance.SetHighScoreBallBased(VariableManager.instance.GameplayScore);
            }
            Destroy(BlastingObject, 1.5f);
            Destroy(BlastParticle, 3f);
        }
        else if(target.gameObject.CompareTag("Wall"))
        {
            SoundManager.instance.Sounds[3].PlayOneShot(SoundManager.instance.WoodHitClip[Random.Range(0,SoundManager.instance.WoodHitClip.Length)]);
        }
    }
}
