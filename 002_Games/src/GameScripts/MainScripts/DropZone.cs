using System;

/// <summary>
/// A zone a drag-drop option can be placed in, and whether it is still free (games 549 and 554).
/// The same data as the older DropZoneGame, under the name the controllers use.
/// </summary>
[Serializable]
public class DropZone : Games.Game_549.Game_549.DropZoneGame
{
    // Unity creates serialized entries through a parameterless constructor.
    public DropZone() : base(null, false)
    {
    }
}
