/*
 * Drives the wallpaper tool held by the player. A countdown triggers a rescan of the collider hit
 * by the screen-centre ray within 5 units. The scan checks the wallpapering flag, the surface's
 * building part, its holes, the item already applied and the player's money, then shows a priced
 * hint or the reason pasting is refused. While interact state is on, a looping interaction sound
 * plays and the target's progress is fed each frame and published to the UI; at 1 or more the
 * price is paid, the sound gives way to a money sound and the interaction is finished.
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
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
	public class WallpaperToolController : ToolBaseController
	{
		private float _timer;
		private bool _isInteractState = false;

		public bool CanInteract { get; private set; }

		public bool IsEnoughMoney { get; private set; }

		private GameObject _lineOfSightGameObject;
		private IBaseWorldInteractiveObject _lineOfSightWorldInteractiveObject;

		private MeshRenderer _walpaperRenderer;

		private int _objectInteractiveType;

		/// <summary>
		/// Switching state cancels any target; the next update rescans and, if interact state is
		/// now on, starts both the interaction and its sound.
		/// </summary>
		public void SetInteractState(bool interactState)
		{
			_isInteractState = interactState;
			SetInteractiveObject(null, null);
			_timer = 0f;
		}

		protected override void OnItemSet()
		{
			if (_walpaperRenderer == null)
			{
				// Caches the first child MeshRenderer once; every item change reloads that item's
				// surface material onto it.
				_walpaperRenderer = GetComponentInChildren<MeshRenderer>();
			}
			_walpaperRenderer.material = AssetResourcesManager.LoadMaterialFromReference(SelectedItem.SurfaceProperties.Material);
		}

		public override void OnObjectPulled()
		{
			// Hides the hint and forgets the target without cancelling it or stopping its sound.
			ShowHint(false, null);
			_lineOfSightGameObject = null;
			_lineOfSightWorldInteractiveObject = null;
		}

		protected override void OnManualUpdate(float delta)
		{
			_timer -= delta;
			if (_timer <= 0)
			{
				// 0.25 s between rescans while interacting, 0.5 s while idle.
				_timer = _isInteractState ? 0.25f : 0.5f;
				UpdateLineOfSightGameObject();
			}
			if (_isInteractState && _lineOfSightWorldInteractiveObject != null)
			{

				var progress = _lineOfSightWorldInteractiveObject.Interact(delta);
                UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject, new UiEventBase(UiEventType.InteractWithObject, "UpdateInteractProgress", progress));
				if (progress >= 1)
				{
					// A failed payment leaves the target and its sound running; payment is tried
					// again on each frame while progress stays at 1 or more.
					if (HardCurrency.Instance.PayPrice(SelectedItem.BaseProperties.ShopPrice.Value, true))
					{
					    SoundManager.Instance.StopGameFx("wallpaper_interaction", 0);
					    SoundManager.Instance.PlayGameFxForced("money");
						_lineOfSightWorldInteractiveObject.FinishInteract();
						// Also nulls the remembered object, so the next rescan judges the same
						// wall again and now finds this wallpaper already pasted.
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
					// Same collider as before: the running interaction and its sound carry on
					// untouched.
					if (hit.collider.gameObject == _lineOfSightGameObject)
					{
						return;
					}
					_lineOfSightGameObject = hit.collider.gameObject;
					// Cancels the old target and stops its sound before judging the new hit; the
					// target is set again only once every check passes.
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

							if (worldInteractiveObject.InteractiveType.IsSet(ConstHelper.ToolWallpapering))
							{
								var interactiveSurface = _lineOfSightGameObject.GetComponent<InteractiveSurface>();
								if (interactiveSurface != null)
								{
									// Set on every surface found, before the building-part check,
									// whereas the tile tool sets it only after the part matches.
									interactiveSurface.CurrentInteractionType = ConstHelper.ToolWallpapering;
									if (SelectedItem.SurfaceProperties.BuildingParts.Contains(interactiveSurface.BuildingPart))
									{
										// True when the surface has no holes or its holes are all
										// puttied; a WithHoles surface with unputtied holes gets
										// the need-holes hint.
										if (interactiveSurface.CurrentSurfaceState == SurfaceState.WithHoles && interactiveSurface.CheckHolesIsPuttied() || interactiveSurface.CurrentSurfaceState != SurfaceState.WithHoles)
										{
											if (interactiveSurface.CurrentSurfaceState == SurfaceState.WithHoles)
											{
												// Short of money, the target stays unset: the priced
												// hint still shows and CanInteract is true, but
												// nothing starts.
												if (IsEnoughMoney)
												{
													SetInteractiveObject(_lineOfSightGameObject, worldInteractiveObject, ConstHelper.ToolWallpapering, SelectedItem);
												}
												CanInteract = true;
												hintMessage = string.Format("{0} {1}$", Localization.Get(worldInteractiveObject.Hint),
													SelectedItem.BaseProperties.ShopPrice.Value);

												
											}
											else
											{
												// Refuses the same wallpaper twice by comparing the
												// first names of this item and the applied one;
												// AppliedItem must be set for any surface not in the
												// WithHoles state.
												if (SelectedItem.Names[0] != interactiveSurface.AppliedItem.Names[0])
												{
													if (IsEnoughMoney)
													{
														SetInteractiveObject(_lineOfSightGameObject, worldInteractiveObject, ConstHelper.ToolWallpapering, SelectedItem);
													}
													CanInteract = true;
													hintMessage = string.Format("{0} {1}$", Localization.Get(worldInteractiveObject.Hint), SelectedItem.BaseProperties.ShopPrice.Value);
												}
												else
												{
													CanInteract = false;
													hintMessage = Localization.Get("ui-hint_wallpaper_already_pasted");
												}
											}
										}
										else
										{
											CanInteract = false;
											hintMessage = Localization.Get("ui-hint_need_plow_holes");
										}
									}
									else
									{
										CanInteract = false;
										hintMessage = Localization.Get("ui-hint_cant_apply_here");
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
					// NON_INTERACTIVE.
					_lineOfSightWorldInteractiveObject = null;
					CanInteract = false;
				}
			}
			ShowHint(false, null);
			_objectInteractiveType = InteractiveObjectTypes.NON_INTERACTIVE;
			SetInteractiveObject(null, null);
		}

		/// <summary>
		/// Stops the interaction sound and cancels the old target before replacing it, so at most
		/// one interaction and one sound run. In interact state a new target gets the sound and
		/// StartInteract with the item's coefficient, the tool flag and the item; a null target
		/// leaves CanInteract as it was.
		/// </summary>
		private void SetInteractiveObject(GameObject go, IBaseWorldInteractiveObject interactiveObject, int toolInteractType = -1, ItemBase item = null)
		{
			if (_lineOfSightWorldInteractiveObject != null)
			{
                SoundManager.Instance.StopGameFx("wallpaper_interaction", 0);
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
				    SoundManager.Instance.PlayGameFxForced("wallpaper_interaction");
					_lineOfSightWorldInteractiveObject.StartInteract(SelectedItem.HandyToolsProperties.InteractionCoefficient, _objectInteractiveType, item);
				}
			}
		}
	}
}
