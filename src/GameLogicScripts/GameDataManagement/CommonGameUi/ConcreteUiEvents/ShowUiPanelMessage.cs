/*
 * UI event of type ShowUiView that asks for a panel to be shown by name. Unlike the other messages
 * here it sets no MessageName, and ShowParams defaults to null.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class ShowUiPanelMessage : UiEventBase
  {
    public string PanelName { get; protected set; }

    public Dictionary<string, object> ShowParams  { get; protected set; }

    public ShowUiPanelMessage(string panelName, Dictionary<string,object> showParams = null)
    {
      MessageType = UiEventType.ShowUiView;
      PanelName = panelName;
      ShowParams = showParams;
    }
  }
}
