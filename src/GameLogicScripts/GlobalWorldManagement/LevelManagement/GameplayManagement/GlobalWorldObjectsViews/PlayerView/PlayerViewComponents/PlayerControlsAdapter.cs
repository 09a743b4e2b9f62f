/*
 * Maps four input sources onto one shared set of player command objects: gamepad, on-screen
 * joystick, keyboard FPS controls and UI button events. The constructor creates every command once
 * and binds the movement ones to the player's movement controller. It also wires the joystick and
 * FPS controls back to this adapter. ConnectToControlsInput then plugs those controllers and the
 * adapter itself into the input manager and UI broadcaster, and DisconnectFromControlsInput undoes
 * it. Because commands are shared, for example the A button, the UI jump button and the keyboard
 * jump all run the same JumpCommand instance.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.EventBusController;
using CoreScripts.InputManagement;
using CoreScripts.InputManagement.ConcreteInputControllers;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerControls.InputCommands;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
  public class PlayerControlsAdapter 
    : IGamePadCommandsAdapter
    , IScreenMovementJoystickCommandsAdapter
    , IUiEventSubscriber
    , IPcFpsControlsAdapter
  {
    // input controllers
    private ScreenMovementJoystick _screenMovementJoystick;
    /// <summary>
    /// Created in the constructor and linked back to this adapter. They receive device input only
    /// after ConnectToControlsInput.
    /// </summary>
    private PcFpsControls _fpsControls;

    // input commands
    private OpenInventoryCommand _openInventoryCommand;
    private OpenCraftCommand _openCraftCommand;
    private OpenEquipmentCommand _openEquipmentCommand;
    private OpenShopCommand _openShopCommand;
    private GetItemFromGroundCommand _getItemFromGroundCommand;
    private StartAttackCommand _startAttackCommand;
    private StopAttackCommand _stopAttackCommand;
    private StartUseCommand _startUseCommand;
    private StopUseCommand _stopUseCommand;
    private OpenQuickInventoryCommand _openQuickInventoryCommand;
    private RotateItemTemplateCommand _rotateItemTemplateCommand;
    private CancelPlaceTemplateCommand _cancelPlaceTemplateCommand;
    private JumpCommand _jumpCommand;
    private MoveCommand _moveCommand;
    private RotateCommand _rotateCommand;
    private RotateConstantCommand _rotateConstantCommand;
    private RunCommand _runCommand;
    private StopRunCommand _stopRunCommand;

    /// <summary>
    /// The PlayerMovementController must already exist on the view controller, since the jump,
    /// move, rotate and run commands are bound to it here. The remaining commands take no
    /// constructor argument.
    /// </summary>
    public PlayerControlsAdapter(PlayerViewController playerViewController)
    {
      _openInventoryCommand = new OpenInventoryCommand();
      _openCraftCommand = new OpenCraftCommand();
      _openEquipmentCommand = new OpenEquipmentCommand();
      _openShopCommand = new OpenShopCommand();
      _getItemFromGroundCommand = new GetItemFromGroundCommand();
      _startAttackCommand = new StartAttackCommand();
      _stopAttackCommand = new StopAttackCommand();
      _startUseCommand = new StartUseCommand();
      _stopUseCommand = new StopUseCommand();
      _openQuickInventoryCommand = new OpenQuickInventoryCommand();
      _rotateItemTemplateCommand = new RotateItemTemplateCommand();
      _cancelPlaceTemplateCommand = new CancelPlaceTemplateCommand();

      PlayerMovementController playerMovementController = playerViewController.PlayerMovementController;
      _jumpCommand = new JumpCommand(playerMovementController);
      _moveCommand = new MoveCommand(playerMovementController);
      _rotateCommand = new RotateCommand(playerMovementController);
      _rotateConstantCommand = new RotateConstantCommand(playerMovementController);
      _runCommand = new RunCommand(playerMovementController);
      _stopRunCommand = new StopRunCommand(playerMovementController);

      _screenMovementJoystick = new ScreenMovementJoystick();
      _screenMovementJoystick.ConnectToScreenMovementJoystick(this);

      _fpsControls = new PcFpsControls();
      _fpsControls.ConnectToFpsControls(this);
    }

    /// <summary>
    /// Touch input feeds the joystick and the keyboard feeds the FPS controls, while the gamepad
    /// calls this adapter directly. The two UI subscriptions route clicked and pressed buttons into
    /// ReceiveUiEvent.
    /// </summary>
    public void ConnectToControlsInput()
    {
      InputManager.Instance.GetTouchScreenInput().ConnectToTouchScreen(_screenMovementJoystick);
      InputManager.Instance.GetKeyboardInput().ConnectToKeyboard(_fpsControls);
      InputManager.Instance.GetGamepadInput().ConnectToGamepad(this);
      
      UiEventsBroadcaster.Instance.Subscribe(UiEventType.UiButtonClicked, this);
      UiEventsBroadcaster.Instance.Subscribe(UiEventType.UiButtonPressed, this);
    }

    public void DisconnectFromControlsInput()
    {
      // Passing null detaches the touch, keyboard and gamepad controllers from the input sources.
      InputManager.Instance.GetTouchScreenInput().ConnectToTouchScreen(null);
      InputManager.Instance.GetKeyboardInput().ConnectToKeyboard(null);
      InputManager.Instance.GetGamepadInput().ConnectToGamepad(null);

      // After unsubscribing, ReceiveUiEvent is no longer called for either event type.
      UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.UiButtonClicked, this);
      UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.UiButtonPressed, this);
    }

    //GamePadCommandsAdapterImplementation
    public void OnLeftStickValueChanged(GamepadStickInfo stickInfo)
    {
      _moveCommand.Run(stickInfo.AxisData);
    }

    /// <summary>
    /// The right stick uses RotateConstantCommand, while the touch joystick's right input uses
    /// RotateCommand, so the two rotate through different commands.
    /// </summary>
    public void OnRightStickValueChanged(GamepadStickInfo stickInfo)
    {
      _rotateConstantCommand.Run(stickInfo.AxisData);
    }

    /// <summary>
    /// Only the press acts; the release is ignored, so each press jumps once.
    /// </summary>
    public void OnAButtonPressed(bool pressed)
    {
      if (pressed)
      {
        _jumpCommand.Run(null);
      }
    }

    /// <summary>
    /// B, X and Y map a press to a start command and a release to the matching stop command, so the
    /// action spans the time the button is held.
    /// </summary>
    public void OnBButtonPressed(bool pressed)
    {
      if (pressed)
      {
        _runCommand.Run(null);
      }
      else
      {
        _stopRunCommand.Run(null);
      }
    }

    public void OnXButtonPressed(bool pressed)
    {
      if (pressed)
      {
        _startUseCommand.Run(null);
      }
      else
      {
        _stopUseCommand.Run(null);
      }
    }

    public void OnYButtonPressed(bool pressed)
    {
      if (pressed)
      {
        _startAttackCommand.Run(null);
      }
      else
      {
        _stopAttackCommand.Run(null);
      }
    }
    
    //ScreenMovementJoystickCommandsAdapterImplementation
    public void OnJoystickLeftInputChanged(Vector2 joystickInput)
    {
      _moveCommand.Run(joystickInput);
    }
    
    public void OnJoystickRightInputChanged(Vector2 joystickInput)
    {
      _rotateCommand.Run(joystickInput);
    }
    
    //UiEventsImplementation
    public void ReceiveUiEvent(UiEventBase baseMessage)
    {
      // Messages are dispatched by exact, case-sensitive string comparison of MessageName. Names
      // that match no branch are ignored. The checks are separate ifs, but the names differ, so at
      // most one branch runs per message.
      if (baseMessage.MessageType == UiEventType.UiButtonClicked)
      {
        if (baseMessage.MessageName == "JumpButtonClicked")
        {
          _jumpCommand.Run(null);
        }

        if (baseMessage.MessageName == "ShopButtonClicked")
        {
          _openShopCommand.Run(null);
        }

        if (baseMessage.MessageName == "CraftButtonClicked")
        {
          _openCraftCommand.Run(null);
        }

        if (baseMessage.MessageName == "InventoryButtonClicked")
        {
          _openInventoryCommand.Run(null);
        }

        if (baseMessage.MessageName == "EquipmentButtonClicked")
        {
          _openEquipmentCommand.Run(null);
        }

        if (baseMessage.MessageName == "GetItemFromGroundClicked")
        {
          _getItemFromGroundCommand.Run(null);
        }

        if (baseMessage.MessageName == "QuickSlotClicked")
        {
          // The slot clicks use no command object. They publish a message on the InventoryEvents
          // topic with a null payload, named UseQuickSlotItem, UsePrimarySlotItem or
          // UseSecondarySlotItem.
          var testMessage = new BaseEventBusMessage(Topic.InventoryEvents, "UseQuickSlotItem", null);
          EventBus.Instance.Publish(Topic.InventoryEvents, testMessage);
        }

        if (baseMessage.MessageName == "PrimaryItemSlotClicked")
        {
          var testMessage = new BaseEventBusMessage(Topic.InventoryEvents, "UsePrimarySlotItem", null);
          EventBus.Instance.Publish(Topic.InventoryEvents, testMessage);
        }

        if (baseMessage.MessageName == "SecondaryItemSlotClicked")
        {
          var testMessage = new BaseEventBusMessage(Topic.InventoryEvents, "UseSecondarySlotItem", null);
          EventBus.Instance.Publish(Topic.InventoryEvents, testMessage);
        }

        if (baseMessage.MessageName == "QuickInventoryButtonClicked")
        {
          _openQuickInventoryCommand.Run(null);
        }

        if (baseMessage.MessageName == "RotateToRightButtonClicked")
        {
          // The same command rotates both ways: true for the right button, false for the left.
          _rotateItemTemplateCommand.Run(true);
        }

        if (baseMessage.MessageName == "RotateToLeftButtonClicked")
        {
          _rotateItemTemplateCommand.Run(false);
        }

        if (baseMessage.MessageName == "CancelPlaceButtonClicked")
        {
          _cancelPlaceTemplateCommand.Run(null);
        }
      }

      if (baseMessage.MessageType == UiEventType.UiButtonPressed)
      {
        if (baseMessage.MessageName == "UseButtonPressed")
        {
          // Messages with this name must be UiButtonPressedMessage instances, because the result
          // of the as-cast is read without a null check.
          UiButtonPressedMessage pressedMessage = baseMessage as UiButtonPressedMessage;
          if (pressedMessage.Pressed)
          {
            _startUseCommand.Run(null);
          }
          else
          {
            _stopUseCommand.Run(null);
          }
        }

        if (baseMessage.MessageName == "AttackButtonPressed")
        {
          UiButtonPressedMessage pressedMessage = baseMessage as UiButtonPressedMessage;
          if (pressedMessage.Pressed)
          {
            _startAttackCommand.Run(null);
          }
          else
          {
            _stopAttackCommand.Run(null);
          }
        }
      }
    }

    //IPcFpsControlsAdapterImplementation
    public void UpdateMovement(Vector2 moveDirection)
    {
      // Keyboard movement shares MoveCommand with the left stick and the on-screen joystick, so
      // whichever source reports last sets the direction.
      _moveCommand.Run(moveDirection);
    }

    /// <summary>
    /// Run, attack and use states from the keyboard reuse the same start/stop command pairs as the
    /// gamepad and UI buttons.
    /// </summary>
    public void RunState(bool runState)
    {
      if (runState)
      {
        _runCommand.Run(null);
      }
      else
      {
        _stopRunCommand.Run(null);
      }
    }

    public void AttackState(bool attackState)
    {
      if (attackState)
      {
        _startAttackCommand.Run(null);
      }
      else
      {
        _stopAttackCommand.Run(null);
      }
    }

    public void UseState(bool useState)
    {
      if (useState)
      {
        _startUseCommand.Run(null);
      }
      else
      {
        _stopUseCommand.Run(null);
      }
    }

    /// <summary>
    /// Uses the same JumpCommand as the A button and the UI jump button.
    /// </summary>
    public void OnJumpClicked()
    {
      _jumpCommand.Run(null);
    }
  }
}
