using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game 576, per challenge: the answer card sprites, the answer option renderers that fade in and
/// out, and the timeline time of each card's season name, in card order (Op_Card_1 first).
/// </summary>
[Serializable]
public class AnswerOptionsData
{
    public List<float> seasonNameTime;
    public List<Sprite> answerSprite;
    public List<SpriteRenderer> AnswerOptions;
}
