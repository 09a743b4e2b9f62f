/*
 * Label widget that shows a discount as "+N%", where N is the percent rounded down to a multiple
 * of 5 and then raised by 5. A value of zero or less disables the widget.
 */
using CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.WidgetsUi;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.ShopManagement.ShopUi
{
	public class UiShopDiscountTabWidgetView : UiBaseWidgetView
	{
		[SerializeField] private UILabel _plusPercentLabel;


		public void SetDiscountPercent(float percentsAmount)
		{
			if (percentsAmount > 0)
			{
				var percent = percentsAmount;

				// For example, 12 gives 10 + 5 = 15, and an exact 15 gives 20.
				var roundedPercents = (percent - (percent % 5)) + 5;
				_plusPercentLabel.text = "+" + roundedPercents + "%";
			}
			else
			{
				Disable(false);
			}
		}
	}
}
