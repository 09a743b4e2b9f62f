/*
 * Owns one instance of each input controller and exposes it through the static Instance, so other
 * code reaches input through InputManager.Instance. The constructor builds the controllers once.
 * The owner must call ManualUpdate every frame with the frame's delta time so the stepped
 * controllers advance.
 */
using CoreScripts.InputManagement.ConcreteInputControllers;
using UnityEngine;

namespace CoreScripts.InputManagement
{
  public class InputManager
  {
    public static InputManager Instance;

    private MouseInputController _mouseInputController;
    private KeyboardInputController _keyboardInputController;
    private TouchScreenInputController _touchScreenInputController;
    private GamepadInputController _gamepadInputController;

    public InputManager ()
    {
      // Only the first construction registers itself. A later one logs an error and returns before
      // creating any controllers, so Instance still points at the first.
      if (Instance != null)
      {
        Debug.LogError ("Attempt of creating second InputManager");
        return;
      }
      Instance = this;

      _mouseInputController = new MouseInputController ();
      _keyboardInputController = new KeyboardInputController ();
      _touchScreenInputController = new TouchScreenInputController ();
      _gamepadInputController = new GamepadInputController ();
    }

    /// <summary>
    /// The touch, keyboard and gamepad controllers are stepped each frame; the mouse gets no
    /// per-frame update here.
    /// </summary>
    public void ManualUpdate (float deltaTime)
    {
      _touchScreenInputController.ManualUpdate(deltaTime);
      _keyboardInputController.ManualUpdate(deltaTime);
      _gamepadInputController.ManualUpdate(deltaTime);
    }

    public GamepadInputController GetGamepadInput ()
    {
      return _gamepadInputController;
    }

    public TouchScreenInputController GetTouchScreenInput ()
    {
      return _touchScreenInputController;
    }

    public KeyboardInputController GetKeyboardInput ()
    {
      return _keyboardInputController;
    }

  }
}
