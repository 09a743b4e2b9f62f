/*
 * Drives the tile-laying tool held by the player. A countdown triggers a rescan of what the
 * screen-centre ray hits within 5 units. The scan weighs the surface's building part, its holes,
 * the item already laid and the player's money, then shows a hint with the price or with the
 * reason tiles can't go there. While interact state is on, the target's Interact progress is fed
 * each frame and published to the UI; at 1 or more the price is paid and the interaction finished.
 * SetSelectedItem must run before the first update, since every path reads SelectedItem.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using CoreScripts.SoundManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
	public class TileToolController : ToolBaseController
	{
		public Transform TilePuttyTransform;

		/// <summary>
		/// Seconds until the next rescan; SetInteractState zeroes it so the next update rescans at
		/// once.
		/// </summary>
		private float _timer;
		private bool _isInteractState = false;

		public bool CanInteract { get; private set; }

		public bool IsEnoughMoney { get; private set; }

		private GameObject _lineOfSightGameObject;
		private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;

		private MeshRenderer _tileRenderer;

		/// <summary>
		/// Tool flag handed to StartInteract; -1 while no target is set.
		/// </summary>
		private int _objectInteractiveType;

		/// <summary>
		/// Cancels and clears the current target, so a target is only started under the new state
		/// by a rescan, which runs on the very next update because the timer is zeroed.
		/// </summary>
		public void SetInteractState(bool interactState)
		{
			_isInteractState = interactState;
			SetInteractiveObject(null, null);
			_timer = 0f;
		}

		protected override void OnItemSet()
		{
			if (_tileRenderer == null)
			{
				// The first MeshRenderer among the children is cached on first use; each item
				// change loads that item's surface material onto it.
				_tileRenderer = GetComponentInChildren<MeshRenderer>();
			}
			_tileRenderer.material = AssetResourcesManager.LoadMaterialFromReference(SelectedItem.SurfaceProperties.Material);
		}

		public override void OnObjectPulled()
		{
			// Hides the hint and drops both line-of-sight references without calling
			// CancelInteract on the target.
			ShowHint(false, null);
			_lineOfSightGameObject = null;
			_lineOfSightWorldInteractiveObject = null;
		}

		protected override void OnManualUpdate(float delta)
		{
			_timer -= delta;
			if (_timer <= 0)
			{
				// Rescans every 0.25 s while interacting and every 0.5 s when idle; with a 0.1 s
				// delta the idle rescan comes about every fifth frame.
				_timer = _isInteractState ? 0.25f : 0.5f;
				UpdateLineOfSightGameObject();
			}
			// Only a target set through SetInteractiveObject advances; when money was short no
			// target was set, so nothing progresses.
			if (_isInteractState && _lineOfSightWorldInteractiveObject != null)
			{
				var progress = _lineOfSightWorldInteractiveObject.Interact(delta);
                UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, "UpdateInteractProgress", progress));
				if (progress >= 1)
				{
				    // If PayPrice returns false the interaction is neither finished nor cleared,
				    // and the same check runs again on the next frame.
				    if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value, true))
				    {
				        SoundManager.Instance.StopGameFx("wallpaper_interaction", 0);
				        SoundManager.Instance.PlayGameFxForced("money");
				        _lineOfSightWorldInteractiveObject.FinishInteract();
				        // Clearing also nulls the remembered game object, so the next rescan
				        // judges the same surface afresh and can now report the tile as already
				        // laid.
				        SetInteractiveObject(null, null);
				    }
				}
			}
		}

		private void UpdateLineOfSightGameObject()
		{
			RaycastHit hit;
			if (PlayerWorldInteractionController.RaycastInCenterCameraIgnorePlayer(out hit, 5.0f))
			{
				if (hit.collider != null)
				{
					// Staying on the same collider keeps the running interaction and skips every
					// check below.
					if (hit.collider.gameObject == _lineOfSightGameObject)
					{
						return;
					}
					_lineOfSightGameObject = hit.collider.gameObject;
					// Cancels any previous interaction before the new collider is judged; the
					// target is set again further down only once every check passes.
					SetInteractiveObject(_lineOfSightGameObject, null);
					IsEnoughMoney = false;
					IBaseWorldInteractiveObject worldInteractiveObject = hit.collider.GetComponent<IBaseWorldInteractiveObject>();
					if (worldInteractiveObject != null)
					{
						int currentInteractionType = worldInteractiveObject.InteractiveType;

						if (!currentInteractionType.IsSet(InteractiveObjectTypes.NON_INTERACTIVE))
						{
							IsEnoughMoney = HardCurrency.Instance.GetTotalMoneyAmount() >= SelectedItem.BaseProperties.ShopPrice.Value;
							string hintMessage;

							if (worldInteractiveObject.InteractiveType.IsSet(ConstHelper.ToolSetTile))
							{
								var interactiveSurface = _lineOfSightGameObject.GetComponent<InteractiveSurface>();
								if (interactiveSurface != null)
								{
									// The item lists the building parts it may go on; the
									// surface's interaction type is set only when its part
									// matches.
									if (SelectedItem.SurfaceProperties.BuildingParts.Contains(interactiveSurface.BuildingPart))
									{
										interactiveSurface.CurrentInteractionType = ConstHelper.ToolSetTile;
										// Passes when the surface has no holes, or has holes that
										// are all puttied; holes not yet puttied lead to the
										// need-holes hint.
										if (interactiveSurface.CurrentSurfaceState == SurfaceState.WithHoles && interactiveSurface.CheckHolesIsPuttied() || interactiveSurface.CurrentSurfaceState != SurfaceState.WithHoles)
											{
												if (interactiveSurface.CurrentSurfaceState == SurfaceState.WithHoles)
												{
													// Without enough money the target stays unset, yet
													// CanInteract is true and the priced hint shows, so
													// nothing starts.
													if (IsEnoughMoney)
													{
														SetInteractiveObject(_lineOfSightGameObject, worldInteractiveObject, ConstHelper.ToolSetTile, SelectedItem);
													}
													CanInteract = true;
													// Example: a localized hint of Lay tile with a price
													// of 150 gives Lay tile 150$.
													hintMessage = string.Format("{0} {1}$", Localization.Get(worldInteractiveObject.Hint), SelectedItem.BaseProperties.ShopPrice.Value);
												}
												else
												{
													// Refuses laying the same tile again by comparing
													// the first names of this item and the one on the
													// surface; this relies on AppliedItem being set
													// whenever the surface is not in the WithHoles
													// state.
													if (SelectedItem.Names[0] != interactiveSurface.AppliedItem.Names[0])
													{
														if (IsEnoughMoney)
														{
															SetInteractiveObject(_lineOfSightGameObject, worldInteractiveObject, ConstHelper.ToolSetTile, SelectedItem);
														}
														CanInteract = true;
														hintMessage = string.Format("{0} {1}$", Localization.Get(worldInteractiveObject.Hint), SelectedItem.BaseProperties.ShopPrice.Value);
													}
													else
													{
														CanInteract = false;
														hintMessage = "ui-hint_tile_is_already_laid";
													}
												}
											}
											else
											{
												CanInteract = false;
												hintMessage = "ui-hint_need_plow_holes";
											}
									}
									else
									{
										CanInteract = false;
										hintMessage = "ui-hint_cant_apply_here";
									}
								}
								else
								{
									CanInteract = false;
									// A flagged object without an InteractiveSurface gets an empty
									// hint.
									hintMessage = string.Empty;
								}
							}
							else
							{
								CanInteract = false;
								hintMessage = GetHintMessageWhenCantInteract(currentInteractionType);
							}
							ShowHint(true, hintMessage);

							return;
						}
					}

					// Reached when the hit has no interactive component or is flagged
					// NON_INTERACTIVE; the clearing below also nulls the remembered object, so
					// such a collider is judged again on every rescan.
					_lineOfSightWorldInteractiveObject = null;
					CanInteract = false;
				}
			}
			ShowHint(false, null);
			// NON_INTERACTIVE is overwritten at once, because SetInteractiveObject sets the type
			// to its default of -1.
			_objectInteractiveType = InteractiveObjectTypes.NON_INTERACTIVE;
			SetInteractiveObject(null, null);
		}

		/// <summary>
		/// Cancels the previous target first, so at most one interaction runs at a time.
		/// StartInteract is called only in interact state, with the item's interaction coefficient,
		/// the tool flag and the item; a null target leaves CanInteract as it was.
		/// </summary>
		private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject, int toolInteractType = -1, ItemBase item = null)
		{
			if (_lineOfSightWorldInteractiveObject != null)
			{
				_lineOfSightWorldInteractiveObject.CancelInteract();
			}
			_objectInteractiveType = toolInteractType;
			_lineOfSightGameObject = go;
			_lineOfSightWorldInteractiveObject = interactiveObject;
			if (_lineOfSightWorldInteractiveObject != null)
			{
				CanInteract = true;
				if (_isInteractState)
				{
					_lineOfSightWorldInteractiveObject.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, _objectInteractiveType, item);
				}
			}
		}
	}
}
