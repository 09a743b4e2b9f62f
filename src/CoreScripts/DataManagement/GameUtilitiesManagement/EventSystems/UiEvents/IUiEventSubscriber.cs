/*
 * Contract for objects that take UI events, each passed as a UiEventBase.
 */
namespace CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents
{
    public interface IUiEventSubscriber
    {
        void ReceiveUiEvent(UiEventBase uiEvent);
    }
}
