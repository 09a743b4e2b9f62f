/*
 * Stats dialog: initialization creates an empty list of stat views, repositions the grid, wires
 * the close button and shows the grid; UpdateStats refreshes each view held in the list.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.EventSystems.UiEvents;
using CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents;
using GameLogicScripts.GlobalWorldManagement.GlobalEntities.GlobalPlayer.GlobalPlayerControllerComponents.GlobalPlayerUi;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerHUD;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerDialogs
{
	public class UiCharacterStatsDialogView : UiBaseDialogView
	{
		public GameObject StatsCategoryButton;

		public UIGrid StatsGridPlacer;

		public GameObject StatItemPrefab;
		public GameObject CloseWindowButton;

		private List<UpgradableStatView> _statViews;

		protected override void OnInitialize(Dictionary<string, object> showParams)
		{
			InitStats();
			// += adds this handler alongside any others already on the button.
			UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
			// Called directly with null to show the grid on open; the handler never reads its
			// argument.
			OnStatsClicked(null);
		}

		private void InitStats()
		{
			_statViews = new List<UpgradableStatView>();
			// Lays out the grid's children once during initialization.
			StatsGridPlacer.Reposition();
		}

		private void UpdateStats()
		{
			foreach (var view in _statViews)
			{
				view.UpdateView();
			}
		}

		private void OnStatsClicked(GameObject go)
		{
			StatsGridPlacer.gameObject.SetActive(true);
		}

		private void OnCloseClicked(GameObject go)
		{
			Close();
		}
	}
}
