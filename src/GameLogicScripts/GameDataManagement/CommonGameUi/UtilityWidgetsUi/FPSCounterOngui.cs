/*
 * Keeps an exponentially smoothed frame time and draws it each GUI pass in the top-left corner, as
 * milliseconds and frames per second. It uses unscaled time, so a changed time scale does not
 * affect the reading.
 */
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UtilityWidgetsUi
{
    public class FPSCounterOngui : MonoBehaviour
    {
        float deltaTime = 0.0f;

        void Update()
        {
            // Moves the average 10% toward the latest frame; for example, an average of 0.020 and
            // a frame of 0.030 give 0.021.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        }

        void OnGUI()
        {
            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Text height is 2% of the screen height, using integer division; for example, 1080 *
            // 2 / 100 is 21 pixels.
            Rect rect = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(rect, text, style);
        }
    }
}
