/*
 * Exposes an ordered array of property-control toolbar buttons for internal implementers.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl
{
	internal interface IPropertiesControlToolBarButtonsOrder
	{
		PropertyControlToolBarButton[] Buttons { get;}
	}
}
