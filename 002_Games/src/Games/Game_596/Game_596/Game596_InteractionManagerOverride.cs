/*
 * Lets a photo be dragged onto drop zones and keeps the challenge controller's list of zone–photo
 * pairs in step with where each photo sits. Dragging follows the pointer. On release the photo
 * either fills the zone it touches, sending home any other photo already there, or gives up its
 * zone and slides back to its local origin. The helpers share state through the controller's
 * dropZoneGame596S list and its occupied flags, which they read and rewrite. Clicks on the
 * extra-option tags end play instead, or, once two pairs exist, submit the answer and pulse the
 * button.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Serialization;

namespace Games.Game_596.Game_596
{
    public class Game596_InteractionManagerOverride : InteractionManager
    {
        private Game596_ChallengeControllerOverride _challengeControllerOverride;
        /// <summary>
        /// Speed in local units per second used by ResetObjectPlacement; a 3.4-unit return takes
        /// 3.4 / 17 = 0.2 s.
        /// </summary>
        private readonly float _moveSpeed = 17f;
        public override void Awake()
        {
            base.Awake();
            // Looked up once here, and every zone and button method below goes through this
            // reference, so they fail with a null reference if no such controller is in the scene.
            _challengeControllerOverride = FindObjectOfType<Game596_ChallengeControllerOverride>();
        }
        public override void OnMouseDrag()
        {
            // if not, then stop the code!
            if (!StaticGameValues.CanClickGameOptions) return;
            // if not, then stop the code!
            if (gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) return;
            // if not, then stop the code!
            if (gameObject.CompareTag("ExtraOptions") || gameObject.CompareTag("ExtraOptionsOS")) return;

            if (!shouldMove) return;

            // Shrinks the held photo to 0.7; ResetObjectPlacement later eases the scale back to 1.
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            StaticGameValues.LastTouchTime = Time.time;

            var mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // The screen point is passed with z = 0 and only the converted x and y are used, so
            // the photo keeps its own z, and the grab offset keeps it from jumping to the pointer.
            Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePos);
            transform.position = new Vector3(objPosition.x - offsetX, objPosition.y - offsetY, transform.position.z);
        }

        public override void OnMouseUp()
        {
            if (!StaticGameValues.CanClickGameOptions) return;
            if (!shouldMove) return;

            if (gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            {
                return;
            }

            StaticGameValues.LastTouchTime = Time.time;

            // A zone under the photo means a drop. Otherwise an ordinary photo gives up any zone
            // it held and glides back to local (0,0,0), while the two extra-option tags are left
            // where they are.
            if (collidingObj)
            {
                FillBucket();

            }
            else
            {
                if (!gameObject.CompareTag("ExtraOptionsOS") && !gameObject.CompareTag("ExtraOptions"))
                {
                    UpdatePhotoState(gameObject);
                    StartCoroutine(ResetObjectPlacement(gameObject, Vector3.zero));
                }
            }

            // Runs on every accepted release, so shouldMove has to be set again before the next
            // drag moves anything.
            effectManagerInstance.ResetLayerOfOption(gameObject);
            shouldMove = false;
        }

        /// <summary>
        /// Three cases: a free zone takes the photo; a zone already holding this same photo just
        /// re-snaps it and returns without calling GreenButtonManager; a zone holding another photo
        /// sends that one home first and then takes this one.
        /// </summary>
        private void FillBucket()
        {
            if (!_challengeControllerOverride.VerifyOccupiedStatus(collidingObj))
            {
                AddPhotoToBucket();
                UpdateBucketData();
            }
            else
            {
                var photos = _challengeControllerOverride.dropZoneGame596S.Where(rm => rm.DropZone == collidingObj).Select(rm => rm.DropPhoto).FirstOrDefault();

                if (photos == gameObject)
                {
                    gameObject.transform.position = collidingObj.transform.parent.GetChild(2).transform.position;
                    return;
                }
                else
                {
                    RemovePhotoFromBucket();
                    AddPhotoToBucket();
                    UpdateBucketData();
                }
            }
            _challengeControllerOverride.GreenButtonManager();
        }
        private void AddPhotoToBucket()
        {
            // The slot is the third child of the zone's parent, and the photo snaps to its world
            // position.
            gameObject.transform.position = collidingObj.transform.parent.GetChild(2).transform.position;
            _challengeControllerOverride.UpdateOccupiedState(collidingObj, true);
            // Records the pair; if the photo came from another zone it now appears in two entries,
            // which UpdateBucketData resolves.
            _challengeControllerOverride.AddDropZone(gameObject, collidingObj);
        }
        private void RemovePhotoFromBucket()
        {
            // Finds the photo recorded on this zone and animates it back to its local origin
            // before its entry is removed.
            var photoOnZone = _challengeControllerOverride.dropZoneGame596S.Where(rm => rm.DropZone == collidingObj)
                .Select(rm => rm.DropPhoto)
                .FirstOrDefault();
            if (photoOnZone)
            {
                StartCoroutine(ResetObjectPlacement(photoOnZone, Vector3.zero));
            }

            var zoneData = _challengeControllerOverride.dropZoneGame596S.FirstOrDefault(rm => rm.DropZone == collidingObj);
            if (zoneData == null) return;
            _challengeControllerOverride.UpdateOccupiedState(zoneData.DropZone, false);
            _challengeControllerOverride.dropZoneGame596S.Remove(zoneData);
        }
        private void UpdateBucketData()
        {

            // Counts the entries pointing at this photo; two means it moved from one zone to
            // another while the first pair was still recorded.
            var count = _challengeControllerOverride.dropZoneGame596S.Count(collection => collection.DropPhoto == gameObject);

            if (count == 2)
            {
                // Releases and removes the first entry whose zone is not the one just filled. For
                // example, with pairs (A, photo) and (B, photo) after a drop on B, zone A is
                // marked free and its pair removed.
                var dzone = _challengeControllerOverride.dropZoneGame596S.FirstOrDefault(rm => rm.DropZone != collidingObj);
                _challengeControllerOverride.UpdateOccupiedState(dzone.DropZone, false);
                _challengeControllerOverride.dropZoneGame596S.Remove(dzone);
            }
        }
        /// <summary>
        /// Used when a photo is dropped on empty space: the zone it held becomes free and the pair
        /// is discarded, and with no pair nothing changes.
        /// </summary>
        private void UpdatePhotoState(GameObject photo)
        {
            var dropZone = _challengeControllerOverride.dropZoneGame596S.FirstOrDefault(rm => rm.DropPhoto == photo);
            if (dropZone == null) return;
            _challengeControllerOverride.UpdateOccupiedState(dropZone.DropZone, false);
            _challengeControllerOverride.dropZoneGame596S.Remove(dropZone);
        }

        public override void OnMouseUpAsButton()
        {
            if (gameObject.CompareTag("ExtraOptions"))
            {
                PhotoClicked();
            }
            else if (gameObject.CompareTag("ExtraOptionsOS") && _challengeControllerOverride.dropZoneGame596S.Count == 2)
            {
                // Reached only when exactly two zone pairs exist; sequanceId goes to the
                // controller unchanged for checking.
                _challengeControllerOverride.CheckDDAnswer(sequanceId);
                GreenButtonPressed();
            }
        }
        private void PhotoClicked()
        {
            // Every extra button's collider is disabled first, so no second pick can be made while
            // play ends.
            foreach (var go in _challengeControllerOverride.extraButtons)
            {
                go.GetComponent<Collider2D>().enabled = false;
            }
            _challengeControllerOverride.EndGamePlay(gameObject);
        }
        private void GreenButtonPressed()
        {
            _challengeControllerOverride.StopPulse();
            ButtonClickManager();
            gameObject.GetComponent<Collider2D>().enabled = false;
        }
        /// <summary>
        /// Fire-and-forget press animation: the parent shrinks to 0.9, grows to 1.1, then returns
        /// to its original scale about 0.2 s later, with this object's sprite hidden in between.
        /// </summary>
        private async void ButtonClickManager()
        {
            GameObject effectObject = null;
            if (transform.parent.gameObject!=null)
            {
                 effectObject = transform.parent.gameObject;
            }
            Vector3 originalScale = effectObject.transform.localScale;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            effectObject.transform.localScale = originalScale * 0.9f;
            await WaitForSecondAsync(0.1f);
            effectObject.transform.localScale = originalScale * 1.1f;
            await WaitForSecondAsync(0.1f);
            effectObject.transform.localScale = originalScale;
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
        /// <summary>
        /// Coroutine that eases obj's local position toward targetPosition and its scale back to 1.
        /// </summary>
        public System.Collections.IEnumerator ResetObjectPlacement(GameObject obj, Vector3 targetPosition)
        {
            var objTransform = obj.transform;
            var distance = Vector3.Distance(objTransform.localPosition, targetPosition);
            // Already in place, so only the scale is reset, which also undoes the 0.7 drag scale.
            if (distance == 0f)
            {
                objTransform.localScale = Vector3.one;
                yield break;
            }

            var startTime = Time.time;

            while (true)
            {
                // Grows linearly with time and reaches 1 after distance / 17 seconds. Each frame
                // lerps from the current position rather than the start, so the motion eases out,
                // and at 1 Lerp lands exactly on the target.
                var percentComplete = (Time.time - startTime) * _moveSpeed / distance;
                objTransform.localPosition = Vector3.Lerp(objTransform.localPosition, targetPosition, percentComplete);
                objTransform.localScale = Vector3.Lerp(objTransform.localScale, Vector3.one, percentComplete);

                if (percentComplete >= 1)
                {
                    break;
                };

                yield return null;
            }
        }
        private async Task WaitForSecondAsync(float waitValue)
        {
            // Passing CancellationToken.None means the delay cannot be cancelled.
            await UniTask.Delay(TimeSpan.FromSeconds(waitValue), cancellationToken: CancellationToken.None);
            Debug.Log(DateTime.Now + "|| || Finished waiting.");
        }
    }
}
