/*
 * Draws an on-screen joystick that appears where a touch begins and moves its thumb as the touch
 * drags. Initialize caches the transform and game object, subscribes to joystick-move UI events
 * and hides the stick, so it must run before any event arrives. Each event goes from
 * ReceiveUiEvent to OnJoystickMove, which anchors, drags or hides the stick, and OnDestroy drops
 * the subscription.
 */
using System;
using CoreScripts;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.DisplayManagement;
using GameLogicScripts.GameDataManagement.CommonGameUi.ConcreteUiEvents;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD
{
	public class UiJoystickController : MonoBehaviour, IUiEventSubscriber
	{
		public Transform ThumbSpriteTransform;

		private Transform _cachedTransform;
	
		private GameObject _cachedGameObject;

		private Vector3 _joystickInitialPosition;

		private SettingsManager _settingsManager;

		private static readonly Vector2 Offset = new Vector2(0.5f, 0.5f);

		public void Initialize()
		{
			_cachedTransform = transform;
		
			_cachedGameObject = gameObject;
		
			UiEventsBroadcaster.Instance.Subscribe(UiEventType.ScreenJoystickMove, this);

			_settingsManager = GameManager.Instance.DataManager.ResourcesManager.SettingsManager;

			_cachedGameObject.SetActive(false);
		}

		/// <summary>
		/// Subtracting Offset puts the screen centre at zero: a touch at (0.75, 0.5) becomes (0.25,
		/// 0), which on a camera 1920 pixels wide gives x 480 before the pixel adjustment scales
		/// it. A null or zero position hides the stick.
		/// </summary>
		private void OnJoystickMove(Vector2? touchPosition)
		{
			if (touchPosition != null && touchPosition != Vector2.zero)
			{
				Vector3 screenPos =
					UICamera.currentCamera.ViewportToScreenPoint(touchPosition.Value - Offset) * DisplayManager.Instance.GetUiPixelSizeAdjustement();

				// A hidden stick means a new touch, so the base is anchored here and the thumb
				// reset; while it is shown, the thumb sits at the offset from that anchor.
				if (!_cachedGameObject.activeSelf)
				{
					_joystickInitialPosition = screenPos;
				
					_cachedTransform.localPosition = _joystickInitialPosition;

					ThumbSpriteTransform.localPosition = Vector3.zero;
				
					_cachedGameObject.SetActive(true);
				}
				else
				{
					ThumbSpriteTransform.localPosition = screenPos - _joystickInitialPosition;
				}
				
			}
			else
			{
				_cachedGameObject.SetActive(false);
			}
		}

		public void ReceiveUiEvent(UiEventBase uiEvent)
		{
			if (uiEvent.MessageType == UiEventType.ScreenJoystickMove)
			{
				UiJoystickMoveMessage message = uiEvent as UiJoystickMoveMessage;
				
				OnJoystickMove(message.JoystickPos);
			}
		}

		private void OnDestroy()
		{
			UiEventsBroadcaster.Instance.Unsubscribe(UiEventType.ScreenJoystickMove, this);
		}
	}
}
