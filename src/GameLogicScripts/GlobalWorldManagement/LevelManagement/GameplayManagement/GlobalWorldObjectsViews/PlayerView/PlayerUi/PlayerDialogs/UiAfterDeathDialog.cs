using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.GooglePlayManagement;
using CoreScripts.DataManagement.GameUtilitiesManagement.TimeManagement;
using CoreScripts.Debugger;
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers;
using CoreScripts.MessagingSystem.BaseMessagingClasses;
using CoreScripts.MessagingSystem.BaseMessagingClasses.Analytics;
using GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.ItemBaseManagement;
using GameLogicScripts.GameDataManagement.TemplateSystem.Items.Weapon.BaseWeapon;
using GameLogicScripts.GlobalWorldManagement.LevelManagement;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.GlobalWorldObjectsViews.PlayerView.PlayerUi.PlayerDialogs
{
	/// <summary>
	/// Acknowledgement dialog: the OK button only closes it.
	/// </summary>
	public class UiAfterDeathDialog : UiBaseDialogView
	{
		public GameObject OkButton;

		protected override void OnInitialize(Dictionary<string, object> showParams)
		{
			// Assigning with "=" replaces any onClick handler already on the button rather than
			// adding to it.
			UIEventListener.Get(OkButton).onClick = OkButtonClicked;
		}

		private void OkButtonClicked(GameObject go)
		{
			Close();
		}
	}
}
