/*
 * UI event of type ScreenJoystickMove that carries a named on-screen joystick's position as a
 * Vector2, set once in the constructor.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using UnityEngine;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents
{
  public class UiJoystickMoveMessage : UiEventBase
  {
    public Vector2 JoystickPos { get; protected set; }

    public UiJoystickMoveMessage(string messageName, Vector2 joystickPos)
    {
      MessageName = messageName;
      MessageType = UiEventType.ScreenJoystickMove;
      JoystickPos = joystickPos;
    }
  }
}
