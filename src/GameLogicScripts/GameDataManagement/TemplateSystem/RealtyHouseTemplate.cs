/*
 * Describes a house from a JSON object: its location, ownership and selling flags, price data,
 * comfort coefficient limits, display names and room templates. Every value is filled once in the
 * constructor, and missing fields fall back to the defaults passed to MyJsonHelper.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace GameLogicScripts.GameDataManagement.TemplateSystem
{
	public class RealtyHouseTemplate
	{
		public RealtyHouseTemplate(JSONObject jsonObject)
		{
			GameLocationName = MyJsonHelper.GetStringField(jsonObject, "game_location_name", string.Empty);
			PlayerIsOwnerByDefault = MyJsonHelper.GetBoolField(jsonObject, "player_is_owner_by_default", false);
			PlayerCanSellIt = MyJsonHelper.GetBoolField(jsonObject, "player_can_sell_it", true);
			StartPrice = MyJsonHelper.GetIntField(jsonObject, "start_price", 0);
			PriceRange = MyJsonHelper.GetRange(jsonObject, "price_range", 0, 1);
			// Abs keeps the maximum non-negative even when the JSON gives a negative value.
			MaxComfortCoefficient = Mathf.Abs(MyJsonHelper.GetFloatField(jsonObject, "max_comfort_coefficient", 1));
			// The minimum scales the maximum by how far the start price sits above the range floor
			// compared with how far it sits below the ceiling. For example, start 100, range 50 to
			// 200 and maximum 1 give -1 * 50 / 100 = -0.5. The float multiply runs first, so the
			// division is not integer division.
			MinComfortCoefficient = -MaxComfortCoefficient * (StartPrice - PriceRange.Min) / (PriceRange.Max - StartPrice);

			Names = MyJsonHelper.GetListStringField(jsonObject, "names");
			LocalizedName = MyJsonHelper.GetStringField(jsonObject, "localized_name", string.Empty);
			LocalizedDescription = MyJsonHelper.GetStringField(jsonObject, "localized_description", string.Empty);
			IconName = MyJsonHelper.GetStringField(jsonObject, "icon_name", string.Empty);

			var roomTemplatesJson = MyJsonHelper.ConvertToDictStringObject(jsonObject, "room_templates");
			RoomTemplates = new List<HouseRoomTemplate>();
			foreach (var roomTemplateJsonPair in roomTemplatesJson)
			{
				// Each entry of room_templates becomes one HouseRoomTemplate built from its key
				// and value, in the dictionary's enumeration order.
				RoomTemplates.Add(new HouseRoomTemplate(roomTemplateJsonPair.Key, roomTemplateJsonPair.Value));
			}
		}

		public string GameLocationName { get; private set; }

		public bool PlayerIsOwnerByDefault { get; private set; }
		public bool PlayerCanSellIt { get; private set; }

		public int StartPrice { get; private set; }
		public IntRange PriceRange { get; private set; }

		public float MaxComfortCoefficient { get; private set; }
		public float MinComfortCoefficient { get; private set; }

		public List<string> Names { get; private set; }
		public string LocalizedName { get; private set; }
		public string LocalizedDescription { get; private set; }
		public string IconName { get; private set; }
		public List<HouseRoomTemplate> RoomTemplates { get; private set; }
	}
}
