/*
 * Plain data describing one camera setup: the camera type it targets, the draw range, fog,
 * background colour and clear flags.
 */
using GameLogicScripts.GameVisualManagement.GameCameras;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents
{
  public class PlayerCameraModeBase
  {
    public GameCameraType CameraType;

    public float StartDrawDistance;
    public float EndDrawDistance;
    public bool EndDrawDistanceControllerFromSettings;
    
    public bool FogControlFromCameraMode;
    public float DistPercentWhenStartFog;
    public Color FogColor;
    public Color BackgroundColor;
    public CameraClearFlags CamClearFlags;
  }  
}
