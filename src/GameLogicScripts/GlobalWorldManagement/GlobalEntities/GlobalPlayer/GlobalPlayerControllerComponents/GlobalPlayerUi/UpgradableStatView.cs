/*
 * Holds inspector references for an upgradable stat's icon, title, level text, progress text and
 * progress sprite. Initialize just calls UpdateView, whose body is empty, so neither call changes
 * these widgets.
 */
using GameLogicScripts.GameDataManagement.TemplateSystem.Items;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.PlayerStats;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi
{
    public class UpgradableStatView : MonoBehaviour
    {
        public UISprite StatIcon;
        public UILabel StatTitle;
        public UILabel StatLevelInfo;
        public UILabel StatProgressInfo;
        public UISprite StatProgressSprite;

        public void Initialize()
        {
            UpdateView();
        }


        public void UpdateView()
        {
        }
    }
}
