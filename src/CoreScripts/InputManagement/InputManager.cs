using CoreScripts.InputManagement.ConcreteInputControllers;
using UnityEngine;

namespace CoreScripts.InputManagement
{
  /// <summary>
  /// Hand-updated input hub; only the first instance becomes Instance, and a later one logs an
  /// error and leaves its controllers null.
  /// </summary>
  public class InputManager
  {
    public static InputManager Instance;

    private MouseInputController _mouseInputController;
    private KeyboardInputController _keyboardInputController;
    private TouchScreenInputController _touchScreenInputController;

    public InputManager ()
    {
      if (Instance != null)
      {
        Debug.LogError ("Attempt of creating second InputManager");
        return;
      }
      Instance = this;

      _mouseInputController = new MouseInputController ();
      _keyboardInputController = new KeyboardInputController ();
      _touchScreenInputController = new TouchScreenInputController ();
    }

    /// <summary>
    /// Only the touch controller is stepped each frame; mouse and keyboard get no per-frame update
    /// here.
    /// </summary>
    public void ManualUpdate (float deltaTime)
    {
      _touchScreenInputController.ManualUpdate(deltaTime);
    }

    /// <summary>
    /// Always returns null, so callers must handle a missing gamepad.
    /// </summary>
    public GamepadInputController GetGamepadInput ()
    {
      return null;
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
