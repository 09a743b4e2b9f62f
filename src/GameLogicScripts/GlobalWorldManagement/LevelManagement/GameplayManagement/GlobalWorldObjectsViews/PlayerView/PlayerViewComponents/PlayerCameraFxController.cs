/*
 * Sets up and drives the player's camera stack and screen effects. The constructor finds the main,
 * long-distance and hands cameras among the player's children and builds the normal and underwater
 * mode presets. It then initializes camera shaking and screen effects, applies the normal mode,
 * and moves the sound listener onto the main camera; ManualDestroy hands that listener back. Death
 * and respawn camera tilts run as coroutines on the player object. The death tilt ends by
 * announcing respawn and opening the after-death dialog, and ManualUpdate forwards the owner's
 * frame delta to the screen effects.
 */
using CoreScripts;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameVisualManagement.Effects;
using GameLogicScripts.GameVisualManagement.GameCameras;
using UnityEngine;
using System.Collections;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
  // a player camera controller
  public class PlayerCameraFxController
  {
    /// <summary>
    /// Filled by InitCameras from the player's child cameras according to their CameraType; each
    /// stays null if no child of that type exists.
    /// </summary>
    public GameCameraController PlayerCamera;
    public GameCameraController PlayerLongDistanceCamera;
    public GameCameraController PlayerHandsCamera;
    public CameraShaking CameraShaking;
    public ScreenEffectsController ScreenEffects { get; private set; }

    // a link on a player controller
    private PlayerViewController _player;

    // camera modes
    private PlayerCameraModeBase _mainCameraNormalMode;
    /// <summary>
    /// Presets built once in InitCameraModes and handed out by SetCamerasMode, which always applies
    /// the main and long-distance presets of one mode as a pair.
    /// </summary>
    private PlayerCameraModeBase _longDistanceCameraNormalMode;
    private PlayerCameraModeBase _mainCameraUnderwaterMode;
    private PlayerCameraModeBase _longDistanceCameraUnderwaterMode;

    public PlayerCameraFxController(PlayerViewController playerViewController)
    {
      _player = playerViewController;
      
      // Both calls must come before SetCamerasMode below, which uses the found cameras and the
      // built presets.
      InitCameras();
      InitCameraModes();

      // GetComponent searches only the player's own GameObject, unlike the child search in
      // InitCameras.
      CameraShaking = _player.GetComponent<CameraShaking>();
      CameraShaking.Initialize(_player.PlayerMovementController);

      ScreenEffects = _player.GetComponent<ScreenEffectsController>();
      ScreenEffects.Initialize(_player);

      SetCamerasMode(PlayerCameraMode.Normal);
      
      // connect the sound manager to the current camera
      SoundManager.Instance.ReparentSoundListener(PlayerCamera.transform);
    }

    /// <summary>
    /// Only the main and hands cameras switch between deferred and forward rendering; the
    /// long-distance camera keeps whatever path it already has.
    /// </summary>
    public void SetRenderingMode(bool useDefferedRendering)
    {
      if (useDefferedRendering)
      {
        PlayerCamera.GetCamera().renderingPath = RenderingPath.DeferredShading;
        PlayerHandsCamera.GetCamera().renderingPath = RenderingPath.DeferredShading;
      }
      else
      {
        PlayerCamera.GetCamera().renderingPath = RenderingPath.Forward;
        PlayerHandsCamera.GetCamera().renderingPath = RenderingPath.Forward;
      }
    }
    
    private void InitCameraModes()
    {
      // Normal camera view
      _mainCameraNormalMode = new PlayerCameraModeBase();
      _mainCameraNormalMode.CameraType = GameCameraType.PlayerMain;
      _mainCameraNormalMode.StartDrawDistance = 0.1f;
      _mainCameraNormalMode.EndDrawDistance = 500f;
      _mainCameraNormalMode.CamClearFlags = CameraClearFlags.Depth;
      _mainCameraNormalMode.BackgroundColor = Color.black;
      _mainCameraNormalMode.FogControlFromCameraMode = true;
      _mainCameraNormalMode.FogColor = Color.grey;
      _mainCameraNormalMode.DistPercentWhenStartFog = 0.7f;

      _longDistanceCameraNormalMode = new PlayerCameraModeBase();
      _longDistanceCameraNormalMode.CameraType = GameCameraType.PlayerLongDistance;
      // The long-distance range starts at 500, exactly where the main camera's range ends, so the
      // two cameras split the view at 500 units (0.1–500 near, 500–2000 far).
      _longDistanceCameraNormalMode.StartDrawDistance = 500f;
      _longDistanceCameraNormalMode.EndDrawDistance = 2000;
      _longDistanceCameraNormalMode.CamClearFlags = CameraClearFlags.Nothing;
      _longDistanceCameraNormalMode.BackgroundColor = Color.black;
      _longDistanceCameraNormalMode.FogControlFromCameraMode = true;
      _longDistanceCameraNormalMode.FogColor = Color.grey;
      _longDistanceCameraNormalMode.DistPercentWhenStartFog = 0f;

      // Underwater camera view
      _mainCameraUnderwaterMode = new PlayerCameraModeBase();
      _mainCameraUnderwaterMode.CameraType = GameCameraType.PlayerMain;
      _mainCameraUnderwaterMode.StartDrawDistance = 0.1f;
      // Underwater the main camera sees only 15 units and the long-distance range shrinks to
      // 15–16. The background and main fog share the colour (0.1, 0.3, 0.4), while long-distance
      // fog stays grey.
      _mainCameraUnderwaterMode.EndDrawDistance = 15;
      _mainCameraUnderwaterMode.CamClearFlags = CameraClearFlags.Depth;
      _mainCameraUnderwaterMode.BackgroundColor = new Color(0.1f, 0.3f, 0.4f);
      _mainCameraUnderwaterMode.FogControlFromCameraMode = true;
      _mainCameraUnderwaterMode.FogColor = new Color(0.1f, 0.3f, 0.4f);
      _mainCameraUnderwaterMode.DistPercentWhenStartFog = 0f;
      
      _longDistanceCameraUnderwaterMode = new PlayerCameraModeBase();
      _longDistanceCameraUnderwaterMode.CameraType = GameCameraType.PlayerLongDistance;
      _longDistanceCameraUnderwaterMode.StartDrawDistance = 15;
      _longDistanceCameraUnderwaterMode.EndDrawDistance = 16;
      _longDistanceCameraUnderwaterMode.CamClearFlags = CameraClearFlags.Nothing;
      _longDistanceCameraUnderwaterMode.BackgroundColor = new Color(0.1f, 0.3f, 0.4f);
      _longDistanceCameraUnderwaterMode.FogControlFromCameraMode = true;
      _longDistanceCameraUnderwaterMode.FogColor = Color.grey;
      _longDistanceCameraUnderwaterMode.DistPercentWhenStartFog = 0f;
    }
    
    // init player cameras links
    private void InitCameras()
    {
      // Each camera found is initialized before its type is read. If two children share a type,
      // the later one overwrites the earlier. PlayerMain and PlayerLongDistance must be present
      // because the constructor uses them right afterwards.
      GameCameraController[] children = _player.GetComponentsInChildren<GameCameraController>();

      foreach(GameCameraController child in children)
      {
        child.Initialize();
        
        if (child.CameraType == GameCameraType.PlayerMain)
        {
          PlayerCamera = child;
          continue;
        }

        if (child.CameraType == GameCameraType.PlayerLongDistance)
        {
          PlayerLongDistanceCamera = child;
          continue;
        }

        if (child.CameraType == GameCameraType.PlayerHands)
        {
          PlayerHandsCamera = child;
        }
      }
    }

    /// <summary>
    /// Only Normal is requested in this class; any value other than Normal or Underwater leaves
    /// both cameras in their current mode.
    /// </summary>
    private void SetCamerasMode(PlayerCameraMode camMode)
    {
      switch (camMode)
      {
        case PlayerCameraMode.Normal:
          PlayerCamera.SetMode(_mainCameraNormalMode);
          PlayerLongDistanceCamera.SetMode(_longDistanceCameraNormalMode);
          break;
        case PlayerCameraMode.Underwater:
          PlayerCamera.SetMode(_mainCameraUnderwaterMode);
          PlayerLongDistanceCamera.SetMode(_longDistanceCameraUnderwaterMode);
          break;
        default:
          break;
      }
    }

    // play player death animation
    public void ShowDeathAnimation()
    {
      // The coroutine runs on the player's MonoBehaviour, so it stops if that object is
      // deactivated or destroyed, and the respawn event below is then never published.
      _player.StartCoroutine(ProcessDeathAnimation());
    }

    //play player respawn animation
    public void ShowRespawnAnimation()
    {
      _player.StartCoroutine(ProcessRespawnAnimation());
    }

    /// <summary>
    /// Clears all local pitch, yaw and roll of the main camera, which undoes the death tilt at once
    /// without the respawn animation.
    /// </summary>
    public void ResetCameraRotation()
    {
      Transform camGo = PlayerCamera.transform;
      camGo.localRotation = Quaternion.identity;
    }

    private IEnumerator ProcessDeathAnimation()
    {
      Transform camGo = PlayerCamera.transform;
      Quaternion camRotStart = camGo.localRotation;

      // Keeps the current yaw and roll and sets only pitch to -90 degrees, so the camera turns to
      // look straight up.
      Vector3 tempRot = camGo.localRotation.eulerAngles;
      tempRot.x = -90;

      Quaternion camRotFinish = Quaternion.Euler(tempRot);

      float animTime = 0;
      // animTime accumulates seconds, so the tilt lasts about one second at any frame rate; at 60
      // fps that is about 60 steps of 0.0167. Quaternion.Lerp clamps t to 1, so the last step
      // lands exactly on the target even when animTime overshoots.
      while (animTime < 1)
      {
        animTime += Time.deltaTime;
        yield return new WaitForEndOfFrame();

        camGo.localRotation = Quaternion.Lerp(camRotStart, camRotFinish, animTime);
      }

      // After a further half second, publishes the respawn event with no payload and opens the
      // after-death dialog.
      yield return new WaitForSeconds(0.5f);

      _player.GlobalPlayer.ModelViewEventBroadcaster.Publish("on_player_respawn", null, null);
      GameManager.Instance.DisplayManager.ShowDialogView("AfterDeathDialog", null);
    }

    private IEnumerator ProcessRespawnAnimation()
    {
      Transform camGo = PlayerCamera.transform;
      Quaternion camRotStart = camGo.localRotation;

      Vector3 tempRot = camGo.localRotation.eulerAngles;
      // Puts pitch back to 0 while keeping yaw and roll, reversing the death tilt over the same
      // one-second lerp.
      tempRot.x = 0;

      Quaternion camRotFinish = Quaternion.Euler(tempRot);

      float animTime = 0;
      while (animTime < 1)
      {
        animTime += Time.deltaTime;
        yield return new WaitForEndOfFrame();

        camGo.localRotation = Quaternion.Lerp(camRotStart, camRotFinish, animTime);
      }

      yield return new WaitForSeconds(0.5f);
    }

    public ParticleSystem GetBulletTracer()
    {
      return ScreenEffects.BulletTracer;
    }

    /// <summary>
    /// Forwards the owner's delta to the screen effects.
    /// </summary>
    public void ManualUpdate(float deltaTime)
    {
      ScreenEffects.ManualUpdate(deltaTime);
    }

    public void ManualDestroy()
    {
      // Pairs with the reparenting done in the constructor.
      SoundManager.Instance.ReturnSoundListener();
    }
  }
}
