using CoreScripts.DisplayManagement;
using CoreScripts.DisplayManagement.UiManagement.SpiteAtlasManagement;
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    /// <summary>
    /// Small shared helpers for UI sprites, angles and value mapping.
    /// </summary>
    public static class GameHelper
    {
        /// <summary>
        /// Shows a sprite by its game name. Names listed in AtlasManager.SpritesData switch the
        /// sprite to the atlas and atlas sprite name given there; any other name is used as the
        /// sprite name in the sprite's current atlas. A null or empty name changes nothing.
        /// </summary>
        public static void SetSprite(this UISprite sprite, string spriteName)
        {
            if (sprite == null || string.IsNullOrEmpty(spriteName))
            {
                return;
            }

            SpriteData spriteData;
            if (AtlasManager.SpritesData.TryGetValue(spriteName, out spriteData))
            {
                if (!string.IsNullOrEmpty(spriteData.AtlasName) && DisplayManager.Instance != null &&
                    DisplayManager.Instance.AtlasManager != null)
                {
                    // An unknown atlas is logged by GetAtlasByName and leaves the current atlas.
                    var atlas = DisplayManager.Instance.AtlasManager.GetAtlasByName(spriteData.AtlasName);
                    if (atlas != null)
                    {
                        sprite.atlas = atlas;
                    }
                }

                sprite.spriteName = string.IsNullOrEmpty(spriteData.SpriteName) ? spriteName : spriteData.SpriteName;
                return;
            }

            sprite.spriteName = spriteName;
        }

        /// <summary>
        /// Sets the sprite to the given height and scales its width by the widget's current
        /// width-to-height ratio. When that width would pass maxWidth, the width becomes maxWidth
        /// and the height shrinks to keep the ratio. For example, a 100x50 sprite with height 80
        /// and maxWidth 120 becomes 120x60.
        /// </summary>
        public static void SetSpriteSizeByHeight(UISprite sprite, int height, int maxWidth)
        {
            if (sprite == null || height <= 0)
            {
                return;
            }

            float aspect = sprite.height > 0 ? (float) sprite.width / sprite.height : 1f;
            int newHeight = height;
            int newWidth = Mathf.RoundToInt(height * aspect);

            if (maxWidth > 0 && newWidth > maxWidth && aspect > 0f)
            {
                newWidth = maxWidth;
                newHeight = Mathf.RoundToInt(maxWidth / aspect);
            }

            sprite.width = newWidth;
            sprite.height = newHeight;
        }

        /// <summary>
        /// Wraps an angle in degrees into -180..180; for example, 190 gives -170 and -540 gives
        /// -180.
        /// </summary>
        public static float ClampToPlusMinus180Degrees(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }

            return angle;
        }

        /// <summary>
        /// Wraps each Euler angle into -180..180, so (350, 90, -270) gives (-10, 90, 90).
        /// </summary>
        public static Vector3 ConstrainRotationTo180Deg(Vector3 eulerAngles)
        {
            return new Vector3(ClampToPlusMinus180Degrees(eulerAngles.x),
                ClampToPlusMinus180Degrees(eulerAngles.y),
                ClampToPlusMinus180Degrees(eulerAngles.z));
        }

        public static float ConstrainToPlusMinusOne(float value)
        {
            return Mathf.Clamp(value, -1f, 1f);
        }

        /// <summary>
        /// Linear step from one whole number to another, rounded to the nearest; t is clamped to
        /// 0..1. For example, 1 to 10 at t = 0.5 gives 6 (5.5 rounds to the even 6).
        /// </summary>
        public static int InterpolateIntValue(int from, int to, float t)
        {
            return Mathf.RoundToInt(Mathf.Lerp(from, to, t));
        }
    }
}
