/*
 * Stores the last axis vector of one stick. ChangeAxisData replaces it and returns whether it
 * changed, so callers report only changes.
 */
namespace CoreScripts.InputManagement.ConcreteInputControllers
{
    using UnityEngine;

    public class GamepadStickInfo
    {
        public GamepadStickInfo(GamepadStickType stickType)
        {
            StickType = stickType;
        }

        public GamepadStickType StickType { get; private set; }

        public Vector2 AxisData { get; private set; }

        public bool ChangeAxisData(Vector2 axisData)
        {
            // Unity's Vector2 inequality is approximate, so differences of about 1e-5 or less
            // count as no change, and the stored value is then kept.
            if (AxisData != axisData)
            {
                AxisData = axisData;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
