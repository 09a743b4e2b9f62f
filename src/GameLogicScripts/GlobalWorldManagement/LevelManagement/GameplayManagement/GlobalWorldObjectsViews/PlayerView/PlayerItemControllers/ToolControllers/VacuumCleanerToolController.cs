/*
 * Drives the vacuum tool. A timed rescan looks for an object within 5 units of the screen-centre
 * ray whose interactive type has the 8192 flag, and makes it the target. While interact state is
 * on, the target's Interact progress is fed each frame and published to the UI, and at 1 or more
 * the interaction is finished and the target cleared. No price is paid.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
	public class VacuumCleanerToolController : ToolBaseController
	{
		private float _timer;
		private bool _isInteractState = false;

		public bool CanInteract { get; private set; }

		private GameObject _lineOfSightGameObject;
		private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;

		protected override void OnManualUpdate(float delta)
		{
			_timer -= delta;
			if (_timer <= 0)
			{
				_timer = _isInteractState ? 0.25f : 0.5f;
				UpdateLineOfSightGameObject();
			}
			// Equals(null) also catches a target whose Unity object has been destroyed, which the
			// interface reference test alone does not.
			if (_isInteractState && _lineOfSightWorldInteractiveObject != null && !_lineOfSightWorldInteractiveObject.Equals(null))
			{
				var progress = _lineOfSightWorldInteractiveObject.Interact(delta);
                UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, "UpdateInteractProgress", progress));
				if (progress >= 1)
				{
					_lineOfSightWorldInteractiveObject.FinishInteract();
					// Clearing nulls the remembered object, so the next rescan can pick the same
					// object again if it still carries the flag.
					SetInteractiveObject(null, null);
				}
			}
		}

		public void SetInteractState(bool interactState)
		{
			_isInteractState = interactState;
			SetInteractiveObject(null, null);
			_timer = 0f;
		}

		/// <summary>
		/// A target in sight is interactable at once, so StartUse can begin; unlike the paid tools, the
		/// hint is shown only while interact state is on.
		/// </summary>
		private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject)
		{
			if (_lineOfSightWorldInteractiveObject != null && !_lineOfSightWorldInteractiveObject.Equals(null))
			{
				_lineOfSightWorldInteractiveObject.CancelInteract();
			}
			_lineOfSightGameObject = go;
			_lineOfSightWorldInteractiveObject = interactiveObject;
			if (_lineOfSightWorldInteractiveObject != null)
			{
				CanInteract = true;
				if (_isInteractState)
				{
					// Uses the same 8192 flag the rescan tests for, and passes no item.
					_lineOfSightWorldInteractiveObject.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, 8192, null);
					ShowHint(true, _lineOfSightWorldInteractiveObject.Hint);
				}
			}
			else
			{
				CanInteract = false;
				ShowHint(false, null);
			}
		}

		private void UpdateLineOfSightGameObject()
		{
			RaycastHit hit;
			if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out hit, 5.0f))
			{
				if (hit.collider != null)
				{
					// Keeps the running interaction while the aim stays on the same collider.
					if (hit.collider.gameObject == _lineOfSightGameObject)
					{
						return;
					}
					IBaseWorldInteractiveObject worldInteractiveObject = hit.collider.GetComponent<IBaseWorldInteractiveObject>();
					if (worldInteractiveObject != null)
					{
						if (worldInteractiveObject.InteractiveType.IsSet(8192))
						{
							SetInteractiveObject(hit.collider.gameObject, worldInteractiveObject);
							return;
						}
					}
				}
			}
			// A miss, a hit without an interactive component, or one lacking the flag all clear
			// the target, hide the hint and set CanInteract to false.
			SetInteractiveObject(null, null);
		}
	}
}
