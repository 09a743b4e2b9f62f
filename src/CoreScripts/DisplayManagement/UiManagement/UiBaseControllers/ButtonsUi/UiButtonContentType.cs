/*
 * Three-member enum in which BackgroundSprite is 0, IconSprite is 1 and Label is 2.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
    public enum UiButtonContentType
    {
        BackgroundSprite,
        IconSprite,
        Label
    }
}
