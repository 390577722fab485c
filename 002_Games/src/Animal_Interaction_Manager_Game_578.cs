/*
 * When the object is clicked or tapped while active in the hierarchy, a cow name plays its
 * AudioSource and a chicken name also fires the Hop trigger; names compare exactly, so
 * trailing-space variants are separate cases.
 */
using UnityEngine;

public class Animal_Interaction_Manager_Game_578 : MonoBehaviour {
    /// <summary>
    /// Hashed once, so each tap's SetTrigger avoids a string lookup.
    /// </summary>
    private static readonly int Hop = Animator.StringToHash("Hop");

    // 터치하면 에니메이터 재생
    public void OnMouseUpAsButton() {
        if (!gameObject.activeInHierarchy) return;
        AnimatorPlayer(gameObject.name);
    }

    private void AnimatorPlayer(string objName) {
        AudioSource sound = gameObject.GetComponent<AudioSource>();

        if (objName == "Cow_Big" || objName == "Cow_Small") //소에게
        {
            sound.Play();
        }
        else if (objName == "Chicken_01_P" || objName == "Chicken_02_P" || objName == "Chicken_02_P " || objName == "Chicken_03_P" || objName == "Chicken_03_P ") //닭에게
        {
            gameObject.GetComponent<Animator>().SetTrigger(Hop);
            sound.Play();
        }
    }

}
