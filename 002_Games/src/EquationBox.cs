/*
 * Serializable holder for three lists set in the Inspector: equation box sprites, animal objects
 * and answer-box border sprites. Each list has a read-write property, and the class holds data
 * only.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.U2D.Animation;
using UnityEngine.UI;

[Serializable]
public class EquationBox
{
	[SerializeField] private List<Sprite> equationboxSprites;
	[SerializeField] private List<GameObject> animals;
	[SerializeField] private List<Sprite> ansBoxBorderSprite;

	public List<Sprite> EquationboxSprites { get => equationboxSprites; set => equationboxSprites = value; }

	public List<GameObject> Animals { get => animals; set => animals = value; }

	public List<Sprite> AnsBoxBorderSprite { get => ansBoxBorderSprite; set => ansBoxBorderSprite = value; }
}
