/*
 * Outlines a highlighted sprite with a LineRenderer, reusing the one already on the object or
 * adding one. The outline is a closed four-corner rectangle, sized to the sprite's bounds plus
 * offsetDist and centred on the local origin, and it draws 10 sorting orders above the sprite on
 * the same layer.
 */
using UnityEngine;

public class GP_Game_520_SpriteBorder : SpriteBorder
{
    public override void UpdateBorder(GameObject highlightedObject)
    {
        SpriteRenderer sprite = highlightedObject.GetComponent<SpriteRenderer>();
        // Objects with no sprite get no outline and keep any LineRenderer they already have.
        if (sprite.sprite == null)
        {
            return;
        }
        LineRenderer highlightRenderer;

        if (highlightedObject.GetComponent<LineRenderer>())
        {
            highlightRenderer = highlightedObject.GetComponent<LineRenderer>();
        }
        else
        {
            highlightRenderer = highlightedObject.AddComponent<LineRenderer>();
        }
        highlightRenderer.material = newmaterial;
        highlightRenderer.startColor = borderColor;
        highlightRenderer.endColor = borderColor;
        highlightRenderer.startWidth = borderWidth;
        highlightRenderer.endWidth = borderWidth;
        // Local-space points make the outline follow the object's position, rotation and scale.
        highlightRenderer.useWorldSpace = false;

        // A sprite with bounds of 2 by 1 and an offsetDist of 0.2 gives a 2.2 by 1.2 box, with
        // corners at ±1.1 and ±0.6.
        Vector2 Size = new Vector2(sprite.sprite.bounds.size.x + offsetDist, sprite.sprite.bounds.size.y + offsetDist);

        Vector3[] corners = new Vector3[4];
        corners[0] = new Vector3(-Size.x / 2f, -Size.y / 2f);
        corners[1] = new Vector3(Size.x / 2f, -Size.y / 2f);
        corners[2] = new Vector3(Size.x / 2f, Size.y / 2f);
        corners[3] = new Vector3(-Size.x / 2f, Size.y / 2f);

        highlightRenderer.loop = true;
        highlightRenderer.positionCount = corners.Length;
        highlightRenderer.SetPositions(corners);

        highlightRenderer.sortingOrder = sprite.sortingOrder + 10;
        highlightRenderer.sortingLayerName = sprite.sortingLayerName;
    }
}
