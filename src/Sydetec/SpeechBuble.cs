/*
 * Keeps a screen-space speech bubble over a world target. Each frame, a point 1.9 units above the
 * target is projected through `Camera.main` into screen coordinates for `rectTransform`. While
 * `extraBubles` has entries, `nextButton` is moved to the last sibling index of
 * `extraBublesContainer`.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Sydetec
{
    public class SpeechBuble : MonoBehaviour
    {
        public Transform target;
        public RectTransform rectTransform;
        public TextMeshProUGUI textUi;
        public GameObject nextButton;
        public Transform extraBublesContainer;
        public GameObject extraBublePrefab;
        public List<GameObject> extraBubles;




        // Update is called once per frame
        void Update()
        {
            // A bubble without a target or rect transform stays where it last was.
            if (target != null && rectTransform != null)
            {

                // set position above target
                Vector3 pos = new Vector3(target.position.x, (target.position.y + 1.9f), target.position.z);
                Vector3 screenPosition = Camera.main.WorldToScreenPoint(pos);
                rectTransform.position = screenPosition;
            }

            // if it has extra pages nextButton should always be most bellow bubble
            if (extraBubles.Count > 0 && nextButton.transform.GetSiblingIndex() != extraBublesContainer.childCount - 1)
            {
                nextButton.transform.SetSiblingIndex(extraBublesContainer.childCount - 1);
            }
        }

    }
}
