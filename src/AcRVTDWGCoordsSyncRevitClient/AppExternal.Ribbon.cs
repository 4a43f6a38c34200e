/*
 * Adds a ribbon panel holding one push button that runs CmdACCSXMLImport from AssemblyPath.
 */
using Autodesk.Revit.UI;
namespace AcRVTDWGCoordsSyncRevitClient
{
	internal partial class AppExternal
	{
		void AddRibbon()
		{
			TheAppUI.CreateRibbonPanel("Coordinates Sync").AddItem(new PushButtonData("CmdACCSXMLImport", "Import Shared Coordinates", AssemblyPath, typeof(CmdACCSXMLImport).FullName));
		}
	}
}
