/*
 * Makes a shell toggle a looping wiggle when clicked or submitted from the keyboard. A click saves
 * the current rotation and starts a coroutine that swings the shell between fixed rotations of
 * plus and minus 6 degrees about the z axis. A second click, or the controller's stopAllwigging
 * notification, runs StopWiggle, which stops that coroutine and restores the saved rotation.
 * isWiggling and wiggleRoutine together hold the toggle state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_611_wiggleShells : InteractionManager
{
    private game_611_ChallengeController game_611_ChallengeController;
    private bool isWiggling;
    private Coroutine wiggleRoutine;
    private Quaternion restRotation;
    /// <summary>
    /// Awake runs before OnEnable, so the controller found there is already set when the handler is
    /// subscribed.
    /// </summary>
    private void OnEnable()
    {
        game_611_ChallengeController.stopAllwigging += StopWiggle;
    }
    private void OnDisable()
    {
        game_611_ChallengeController.stopAllwigging -= StopWiggle;
    }
    public override void Awake()
    {

        base.Awake();
        game_611_ChallengeController = FindObjectOfType<game_611_ChallengeController>();
    }
    public override void OnMouseUpAsButton()
    {
        // The touch time is recorded even when the click is then ignored.
        StaticGameValues.LastTouchTime = Time.time;
        // Clicks are ignored when the object is inactive, options cannot be clicked, or the game
        // is a drag-drop game.
        if (!gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
        {
            return;
        }
        

        if (!isWiggling)
        {
            isWiggling = true;
            restRotation = gameObject.transform.rotation;
            // Runs with a 0.4 second duration and 2 cycles, and repeats until stopped.
            wiggleRoutine = StartCoroutine(WiggleOptionForGame_611(gameObject.transform, 0.4f, 2, true));

        }
        else
        {
            StopWiggle();
        }
    }
    public void StopWiggle()
    {
        isWiggling = false;
        // The coroutine is started by reference, so it is stopped by that reference and the shell
        // is put back to the rotation it had before wiggling.
        if (wiggleRoutine != null)
        {
            StopCoroutine(wiggleRoutine);
            wiggleRoutine = null;
            gameObject.transform.rotation = restRotation;
        }
    }
    IEnumerator WiggleOptionForGame_611(Transform optionTransform, float _wiggleDuration = 0.4f, int wiggleCycle = 2, bool infinteWiggle = false)
    {
        Quaternion initialRotation = optionTransform.rotation;
        // These are absolute rotations, not offsets from initialRotation, so the shell swings to
        // exactly plus and minus 6 degrees about z whatever its starting angle.
        Quaternion leftRotation = Quaternion.AngleAxis(6, Vector3.forward);
        Quaternion rightRotation = Quaternion.AngleAxis(-6, Vector3.forward);

        // Also keeps the divisions below from dividing by zero.
        if (wiggleCycle <= 1) wiggleCycle = 1;

        float startTime = Time.time;
        // Each swing spends a quarter of its time on the left leg, half on the right leg and a
        // quarter returning; with 0.4 and 2 cycles that is 0.05 s, 0.1 s and 0.05 s, so 0.2 s per
        // swing.
        float leftRotationTime = _wiggleDuration / (4 * wiggleCycle);
        float rightRotationTime = _wiggleDuration / (2 * wiggleCycle);

        for (int i = 0; i < wiggleCycle; i++)
        {
            if (isWiggling)
            {
                while (Time.time < (startTime + leftRotationTime))
                {
                    optionTransform.rotation = Quaternion.Lerp(initialRotation, leftRotation, (Time.time - startTime) / leftRotationTime);
                    yield return null;
                }
                // Snapping to the target fixes the last lerp step, which stops short of t = 1.
                var curentRot = optionTransform.rotation = leftRotation;
                yield return null;
                startTime = Time.time;
                while (Time.time < (startTime + rightRotationTime))
                {
                    optionTransform.rotation = Quaternion.Lerp(curentRot, rightRotation, (Time.time - startTime) / rightRotationTime);
                    yield return null;
                }
                curentRot = optionTransform.rotation = rightRotation;
                yield return null;

                startTime = Time.time;
                while (Time.time < (startTime + leftRotationTime))
                {
                    optionTransform.rotation = Quaternion.Lerp(curentRot, initialRotation, (Time.time - startTime) / leftRotationTime);
                    yield return null;
                }



                optionTransform.rotation = initialRotation;
                yield return null;

                startTime = Time.time;
                if (infinteWiggle)
                {
                    // Setting i to 0 lets the loop increment make it 1, so repeating only
                    // continues when wiggleCycle is at least 2; with a single cycle the loop still
                    // ends after one swing.
                    i = 0;
                }
            }

        }
    }

}
