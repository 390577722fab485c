using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene-wide holder of spawned sparkle effects, reached through the static instance.
/// </summary>
public class Game_605_SparkleManager : MonoBehaviour
{
    public static Game_605_SparkleManager _SparkleManagerInstance;
    public List<GameObject> instantiatedParticles = new List<GameObject>();

    /// <summary>
    /// The first instance to wake keeps the static slot; later copies destroy their whole
    /// GameObject, not only this component.
    /// </summary>
    private void Awake()
    {
        // Check if instance already exists, if not, set it
        if (_SparkleManagerInstance == null)
        {
            _SparkleManagerInstance = this;
        }
        else
        {
            Debug.Log("Duplicate SparkleManager found. Destroying this instance.");
            Destroy(gameObject); // Destroy if another instance exists
        }
    }

    /// <summary>
    /// Entries already destroyed elsewhere are harmless here, since Unity treats them as null.
    /// </summary>
    public void DestroyAllSparkles()
    {
        // Iterate through the list and destroy each particle effect GameObject
        foreach (GameObject particle in instantiatedParticles)
        {
            Destroy(particle);
        }

        // Clear the list after destruction
        instantiatedParticles.Clear();
    }
}
