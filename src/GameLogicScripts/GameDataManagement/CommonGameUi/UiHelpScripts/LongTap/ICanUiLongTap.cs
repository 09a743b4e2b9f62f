/*
 * Callbacks for a long tap: a start that passes its duration, a cancellation, and a completion
 * that passes a GameObject.
 */
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts.LongTap
{
    public interface ICanUiLongTap
    {
        void OnLongTapStart(float longTapDuration);
        void OnLongTapCanceled();
        void OnLongTap(GameObject go);
    }
}
