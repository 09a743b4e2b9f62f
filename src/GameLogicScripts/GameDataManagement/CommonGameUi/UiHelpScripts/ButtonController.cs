/*
 * Holds optional references to a button's icon, background, fill sprite and label, and lets
 * callers set the sprite, colors, fill amount and text. Each setter checks its reference and logs
 * a warning instead of acting when it is missing. TweenScaleX animates the background's horizontal
 * scale with a DOTween tween.
 */
using DG.Tweening;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public class ButtonController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UISprite BackgroundSprite;
        public UISprite FillSprite;
        public UILabel Label;
        /// <summary>
        /// ButtonId is only stored here; callers set it and read it.
        /// </summary>
        public string ButtonId { get; set; }

        public void SetIconSprite(string spriteName)
        {
            if (IconSprite != null)
            {
                GameHelper.SetSprite(IconSprite, spriteName);
            }
            else
            {
                Debug.LogWarning("Icon sprite is null");
            }
        }

        public void SetIconSpriteColor(Color color)
        {
            if (IconSprite != null)
            {
                IconSprite.color = color;
            }
            else
            {
                Debug.LogWarning("Icon sprite is null");
            }
        }

        public void SetFillSpriteAmount(float fillAmount)
        {
            if (FillSprite != null)
            {
                // NGUI fill amounts run from 0 to 1, so 0.25 fills a quarter of the sprite.
                FillSprite.fillAmount = fillAmount;
            }
            else
            {
                Debug.LogWarning("Fill sprite is null");
            }
        }

        public void SetBackgroundSpriteColor(Color color)
        {
            if (BackgroundSprite != null)
            {
                BackgroundSprite.color = color;
            }
            else
            {
                Debug.LogWarning("Background sprite is null");
            }
        }

        public void SetLabelText(string labelText)
        {
            if (Label != null)
            {
                Label.text = labelText;
            }
            else
            {
                Debug.LogWarning("Label is null");
            }
        }

        public void TweenScaleX(float target, float time)
        {
            // Requires BackgroundSprite to be assigned; the tween runs for time seconds.
            BackgroundSprite.cachedTransform.DOScaleX(target, time);
        }
    }
}
