/*
 * Lets the player drag a medicine-ball icon from the UI onto a bubble in the 3D scene. While
 * dragging, a ray from the pointer finds the bubble underneath, which is enlarged and moved along
 * z. One of two images then shows whether that bubble is infected. On release an infected selected
 * bubble is cured and one medicine ball is spent. SelectedBubble is the state shared by the three
 * drag handlers; each handler does nothing while the player has no medicine balls.
 */
using System;
using UnityEngine.EventSystems;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UIEvents
{
    public class MedicineBallDragController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {

        #region Fields

        public Image imageMedicineBallToDrag;
        public Image imageMedicineBallToDragDeny;

        /// <summary>
        /// Holds the one bubble whose scale and z are currently altered, so those changes can be
        /// undone exactly once.
        /// </summary>
        private GameObject _selectedBubble;

        /// <summary>
        /// Scale is multiplied and later divided by this value, e.g. 1 becomes 4, then 1 again;
        /// changing it while a bubble is selected leaves that bubble at the wrong size.
        /// </summary>
        public float SelectBubbleScaleFactor = 4f;

        #endregion

        #region Properties

        public GameObject SelectedBubble
        {
            get { return _selectedBubble; }
            set { _selectedBubble = value; }
        }
        #endregion

        #region Public Methods

        #region IBeginDragHandler, IDragHandler and IEndDragHandler

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (LevelController.Object.PlayerMedicineBalls <= 0)
            {
                return;
            }

            // The deny image is only moved here; OnDrag decides which of the two images is
            // visible.
            imageMedicineBallToDrag.gameObject.SetActive(true);
            imageMedicineBallToDrag.transform.position = transform.position;
            imageMedicineBallToDragDeny.transform.position = transform.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (LevelController.Object.PlayerMedicineBalls <= 0)
            {
                return;
            }

            imageMedicineBallToDrag.transform.position = Input.mousePosition;
            imageMedicineBallToDragDeny.transform.position = Input.mousePosition;

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A bubble is found only if it has a collider and carries the "Bubble" tag.
            if (Physics.Raycast(ray, out hit))
            {
                GameObject selectedObject = hit.collider.gameObject;

                if (selectedObject.tag == "Bubble")
                {
                    // If the pointer stays on the same bubble, this is skipped, so the scale is
                    // not multiplied again every frame.
                    if (SelectedBubble != selectedObject)
                    {
                        ResetSelectedBubble();

                        SelectNewBubble(selectedObject);
                    }
                }
                else
                {
                    // Selected object is not a bubble.
                    SetImagesToNotOverBubble();
                }
            }
            else
            {
                // Selected object is not a bubble.
                SetImagesToNotOverBubble();
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (LevelController.Object.PlayerMedicineBalls <= 0)
            {
                return;
            }

            imageMedicineBallToDrag.gameObject.SetActive(false);
            imageMedicineBallToDragDeny.gameObject.SetActive(false);

            // Curing comes before the reset, which undoes the enlargement.
            CureSelectedBubble();
            ResetSelectedBubble();

            // Clearing the field stops a later ResetSelectedBubble from shrinking an already
            // restored bubble a second time.
            SelectedBubble = null;
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// If SelectedBubble is a bubble, we are over one!
        /// If that bubble is also infected the player will use 1 medicine ball
        /// to cure that bubble.
        /// </summary>
        private void CureSelectedBubble()
        {
            if (SelectedBubble == null)
            {
                return;
            }

            var bubbleController = SelectedBubble.GetComponent<BubbleController>();

            // A healthy bubble costs nothing.
            if (bubbleController.IsInfected)
            {
                bubbleController.SetIsInfected(false);
                LevelController.Object.UseMedicineBall();
            }
        }

        private void SetImagesToNotOverBubble()
        {
            imageMedicineBallToDrag.gameObject.SetActive(true);
            imageMedicineBallToDragDeny.gameObject.SetActive(false);
        }

        private void SelectNewBubble(GameObject bubble)
        {
            SelectedBubble = bubble;
            // Both the scale change and the one-unit z shift are reversed by ResetSelectedBubble.
            SelectedBubble.transform.localScale *= SelectBubbleScaleFactor;
            Vector3 newPos = SelectedBubble.transform.position;
            newPos.z--;
            SelectedBubble.transform.position = newPos;

            bool bubbleIsInfected = bubble.GetComponent<BubbleController>().IsInfected;

            // The normal icon shows over infected bubbles and the deny icon over healthy ones.
            imageMedicineBallToDrag.gameObject.SetActive(bubbleIsInfected);
            imageMedicineBallToDragDeny.gameObject.SetActive(!bubbleIsInfected);
        }

        private void ResetSelectedBubble()
        {
            if (SelectedBubble == null)
            {
                return;
            }

            // For example, a scale of (4,4,4) returns to (1,1,1) and z returns to its previous
            // value; the caller clears SelectedBubble.
            SelectedBubble.transform.localScale /= SelectBubbleScaleFactor;
            Vector3 newPos = SelectedBubble.transform.position;
            newPos.z++;
            SelectedBubble.transform.position = newPos;
        }

        #endregion

    }
}
