/*
 * Dialog whose only behaviour is closing itself when its OK button is clicked; the show parameters
 * are ignored.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerDialogs
{
	public class UiAfterDeathDialog : UiBaseDialogView
	{
		public GameObject OkButton;

		protected override void OnInitialize(Dictionary<string, object> showParams)
		{
			// Assigning with = replaces any earlier click handler, so initializing again doesn't
			// stack calls.
			UIEventListener.Get(OkButton).onClick = OkButtonClicked;
		}

		private void OkButtonClicked(GameObject go)
		{
			Close();
		}
	}
}
