using UnityEngine;

/// <summary>
/// Draws the keyboard highlight of an object: a LineRenderer rectangle around its sprite, left
/// disabled until the object is highlighted.
/// </summary>
public class SpriteBorder : MonoBehaviour
{
    [SerializeField] protected float offsetDist = 0.1f;
    [SerializeField] protected float borderWidth = 0.05f;
    [SerializeField] protected Color borderColor = Color.yellow;
    [SerializeField] protected Material newmaterial;

    public virtual void UpdateBorder(GameObject highlightedObject)
    {
        SpriteRenderer sprendr = highlightedObject.GetComponent<SpriteRenderer>();
        // No sprite, no bounds to size the border from.
        if (sprendr == null || sprendr.sprite == null)
            return;
        LineRenderer line = highlightedObject.GetComponent<LineRenderer>();
        if (line == null)
            line = highlightedObject.AddComponent<LineRenderer>();
        line.material = newmaterial;
        line.startColor = borderColor;
        line.endColor = borderColor;
        line.startWidth = borderWidth;
        line.endWidth = borderWidth;
        // Local space: the border follows the object while it is dragged.
        line.useWorldSpace = false;

        // offsetDist pads each side length, so the border stands offsetDist / 2 outside each edge.
        Vector2 size = new Vector2(sprendr.sprite.bounds.size.x + offsetDist, sprendr.sprite.bounds.size.y + offsetDist);
        Vector3[] corners =
        {
            new Vector3(-size.x / 2, -size.y / 2, 0),
            new Vector3(size.x / 2, -size.y / 2, 0),
            new Vector3(size.x / 2, size.y / 2, 0),
            new Vector3(-size.x / 2, size.y / 2, 0)
        };
        // Loop closes the fourth corner back to the first.
        line.loop = true;
        line.positionCount = corners.Length;
        line.SetPositions(corners);
        line.sortingOrder = sprendr.sortingOrder;
        line.sortingLayerName = sprendr.sortingLayerName;
        line.enabled = false;
    }
}
