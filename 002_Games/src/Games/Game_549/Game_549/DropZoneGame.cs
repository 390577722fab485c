/*
 * Serializable record pairing a drop-zone GameObject with a flag telling whether that zone is
 * active; the constructor just stores both.
 */
using System;

namespace Games.Game_549.Game_549 {
    [Serializable]
    public class DropZoneGame {
        public UnityEngine.GameObject dropzone;
        public bool isActive;

        public DropZoneGame(UnityEngine.GameObject _dropzone, bool _isActive) {
            dropzone = _dropzone;
            isActive = _isActive;
        }
    }
}
