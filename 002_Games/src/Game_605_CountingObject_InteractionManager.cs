/*
 * Handles a tap on a counting object. It shows an optional hover effect and plays a particle burst
 * at the object, creating the particle once and replaying it on later taps.
 */
using UnityEngine;

public class Game_605_CountingObject_InteractionManager : InteractionManager
{
    public GameObject particlePrefab;
    private GameObject instantiatedParticle;
    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        // The touch time always updates, but the tap is ignored when input is locked or the game
        // is drag-drop.
        if (gameObject.activeInHierarchy && StaticGameValues.CanClickGameOptions && gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            // sequanceId indexes this object's entry in the current challenge's OptionInfoHolder.
            // An entry marked TappedOnce, or a completed challenge, stops the tap.
            if (challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[sequanceId].TappedOnce == false && !StaticGameValues.IsChallengeCompleted)
            {
                if (effectManagerInstance.IsMouseOverEffect)
                {
                    StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
                }

                // The first tap spawns the prefab at the object's position and registers it with
                // the sparkle manager if one exists, so the challenge controller can destroy it on
                // a skip. Later taps restart the same instance only once it has stopped playing.
                if(instantiatedParticle == null){
                    instantiatedParticle = Instantiate(particlePrefab, transform.position, Quaternion.identity);
                    ParticleSystem particle = instantiatedParticle.GetComponent<ParticleSystem>();
                    if (particle != null)
                    {
                        particle.Play();
                        if(Game_605_SparkleManager._SparkleManagerInstance != null){
                            Game_605_SparkleManager._SparkleManagerInstance.instantiatedParticles.Add(instantiatedParticle);
                        }
                    }
                    else
                    {
                        Debug.Log("The instantiated GameObject does not contain a ParticleSystem component.");
                    }
                }
                else{
                    ParticleSystem particle = instantiatedParticle.GetComponent<ParticleSystem>();
                    if(particle != null)
                    {
                        if(!particle.isPlaying){
                            particle.Play();
                        }
                    }
                }
            }
        }
    }
}
