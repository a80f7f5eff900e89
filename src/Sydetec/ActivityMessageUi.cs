/*
 * Controls one activity feed entry on screen, frame by frame: fade in, wait, fade out, then
 * destroy. The same alpha is applied to both the text and the button image. Setup writes the
 * message's display text and turns autoHide off for NewTask and Help messages, so those stay until
 * clicked. OnClick starts the fade-out at once, whatever the timer says.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Sydetec
{
    public class ActivityMessageUi : MonoBehaviour
    {
        public TextMeshProUGUI textUi;
        public Image buttonImage;
        public bool autoHide = true;
        public float hideTimer = 5f;
        public bool fadeIn = true;
        public bool fadeOut = true;
        public float fadeTimer = 0.5f;
        public ActivityMessage message;

        /// <summary>
        /// fadeCounter is shared by the fade-in and the fade-out. It is reset to 0 when the fade-in
        /// ends, so the fade-out starts from zero.
        /// </summary>
        float hideCounter;
        float fadeCounter;
        bool isFading;
        bool hasFadedIn;

        private void Update()
        {
            if(fadeIn && !hasFadedIn)
            {
                fadeCounter += Time.deltaTime;
                Color imageAlpha = textUi.color;
                // Alpha rises as counter / fadeTimer; for example, 0.25 s into a 0.5 s fade gives
                // 0.5.
                imageAlpha.a = fadeCounter / fadeTimer;
                textUi.color = imageAlpha;
                buttonImage.color = imageAlpha;
                if (fadeCounter >= fadeTimer)
                {
                    fadeCounter = 0f;
                    hasFadedIn = true;
                }
            }

            // With autoHide, the hide timer runs once faded in, or at once with fadeIn off.
            if (autoHide && (hasFadedIn || !fadeIn))
            {
                // While autoHide is true, the counter keeps running during the fade-out too, but
                // by then isFading is already set.
                hideCounter += Time.deltaTime;
                if(hideCounter >= hideTimer)
                {
                    hideCounter = 0f;
                    isFading = true;
                }
            }

            // With fadeOut false, isFading has no effect and the entry is never destroyed by this
            // script.
            if(fadeOut && isFading)
            {
                fadeCounter += Time.deltaTime;
                Color imageAlpha = textUi.color;
                // Alpha falls as 1 - counter / fadeTimer, reaching 0 when the counter reaches
                // fadeTimer.
                imageAlpha.a = 1 - (fadeCounter / fadeTimer);
                textUi.color = imageAlpha;
                buttonImage.color = imageAlpha;
                if (fadeCounter >= fadeTimer)
                {
                    fadeCounter = 0f;
                    // Destroying the object leaves a null reference in the controller's
                    // activeMessages list until the controller prunes it.
                    Destroy(gameObject);
                }
            }
        }

        public void OnClick()
        {
            // A click also ends entries whose autoHide is off, such as NewTask and Help.
            isFading = true;
        }

        public void Setup(ActivityMessage newMessage)
        {
            message = newMessage;
            textUi.text = message.text;

            // autoHide is only cleared here, never set to true, so any other category keeps the
            // value set in the Inspector.
            switch (message.category)
            {
                    case (ActivityMsgType.NewTask):
                autoHide = false;
                        break;
                    case (ActivityMsgType.Help):
                autoHide = false;
                        break;
                default:
                        break;
            }
        }
    }
}
