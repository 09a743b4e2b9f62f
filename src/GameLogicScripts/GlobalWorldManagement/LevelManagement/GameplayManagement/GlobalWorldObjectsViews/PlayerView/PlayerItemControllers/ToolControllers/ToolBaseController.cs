/*
 * Base for pooled hand-held tool views. Initialize caches the transform and the player's world
 * interaction controller, then calls the OnInitialize hook; SetSelectedItem stores the item and
 * then calls OnItemSet; ManualUpdate forwards to OnManualUpdate. Subclasses raycast through the
 * cached controller and read SelectedItem, so Initialize and SetSelectedItem must both run before
 * the first ManualUpdate.
 */
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerViewComponents;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.InteractiveObjects.WorldInteractive;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerItemControllers.ToolControllers
{
	public class ToolBaseController : MonoBehaviour, IPoolObject
	{
		protected Transform CachedTransform;

		protected ItemBase SelectedItem;
		protected PlayerWorldInteractionController PlayerWorldInteractionController;

		public void Initialize()
		{
			CachedTransform = transform;
			// Reaches the player through LevelManager, so the gameplay manager and its player must
			// exist when Initialize runs.
			PlayerWorldInteractionController = LevelManager.Instance.GameplayManager.Player.WorldInteractionController;
			OnInitialize();
		}

		public void SetSelectedItem(ItemBase selectedItem)
		{
			SelectedItem = selectedItem;
			OnItemSet();
		}
		protected virtual void OnItemSet()
		{

		}

		public virtual void OnObjectPulled()
		{

		}

		public virtual void OnObjectGetFromPull()
		{

		}

		public void ManualUpdate(float deltaTime)
		{
			OnManualUpdate(deltaTime);
		}

		public Transform GetCachedTransform()
		{
			return CachedTransform;
		}

		/// <summary>
		/// A hide event carries no payload; a show event carries the message run through
		/// Localization.Get.
		/// </summary>
		public void ShowHint(bool show, string message = null)
		{
			UiEventsBroadcaster.Instance.Publish(UiEventType.InteractWithObject,
				!show
					? new UiEventBase(UiEventType.InteractWithObject, "HideInteractionHint", null)
					: new UiEventBase(UiEventType.InteractWithObject, "ShowInteractionHint", Localization.Get(message)));
		}

		/// <summary>
		/// Checks in order: all three surface tool flags together, then the putty flag, then the
		/// flag value 16; the first match wins and a type matching none yields an empty string. A
		/// type with only ToolPainting set fails the first test, since all three flags are
		/// required.
		/// </summary>
		protected string GetHintMessageWhenCantInteract(int interactType)
		{
			if (interactType.IsSet(ConstHelper.ToolPainting) &&
			    interactType.IsSet(ConstHelper.ToolWallpapering) &&
				interactType.IsSet(ConstHelper.ToolSetTile))
			{
				return "ui-hint_need_wallpapers_or_paint_or_tile";
			}
			if (interactType.IsSet(InteractiveObjectTypes.TOOL_INTERACT_APPLY_PUTTY))
			{
				return "ui-hint_need_putty";
			}
			if (interactType.IsSet(16))
			{
				return "ui-hint_need_mop";
			}
			return string.Empty;
		}

		protected virtual void OnInitialize()
		{
		}

		protected virtual void OnManualUpdate(float delta)
		{
		}
	}
}
