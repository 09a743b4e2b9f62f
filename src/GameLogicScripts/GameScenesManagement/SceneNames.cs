/*
 * Enum of three scene identifiers numbered 0 to 2 in declaration order.
 */
namespace GameLogicScripts.GameScenesManagement
{
    public enum SceneNames
    {
        CORE_SCENE_NAME,

        MAIN_LOCATION_SCENE_NAME,
        HOUSE_2_LOCATION_SCENE_NAME,
    }
}
