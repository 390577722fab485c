/*
 * Serializable per-challenge data set in the inspector: the fruits the player drags, the fruits
 * revealed in the basket, and the basket's number and equation sprites. The controller reads entry
 * CurrentChallengeId minus one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Fruit
{
    #region Getter Setter
    public List<GameObject> FruitList { get => fruitList; set => fruitList = value; }
    public List<GameObject> BasketFruitList { get => basketFruitList; set => basketFruitList = value; }
    public Sprite BasketNumberSprite { get => basketNumberSprite; set => basketNumberSprite = value; }
    public Sprite BasketEquationSprite { get => basketEquationSprite; set => basketEquationSprite = value; }
    #endregion

    [SerializeField] private List<GameObject> fruitList;
    [SerializeField] private List<GameObject> basketFruitList;
    [SerializeField] private Sprite basketNumberSprite;
    [SerializeField] private Sprite basketEquationSprite;
}
