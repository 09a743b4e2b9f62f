/*
 * Receives button callbacks: a click, and a press change that carries the button and a pressed
 * flag.
 */
namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
    public interface IUiButtonLinkedView
    {
        void ButtonClicked(UiButtonController button);
        void ButtonPressed(UiButtonController button, bool pressed);
    }
}
