// Stand-in for the host program's start: loads the add-in that a manifest names, starts it, presses each
// push button it put on the ribbon in a new project, and prints the project's locations.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		var m = XElement.Load(args[0]);
		var app = new UIControlledApplication { ActiveAddInId = new AddInId(new Guid((string)m.Element("AddInId"))) };
		var ext = (IExternalApplication)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), (string)m.Element("Assembly"))).GetType((string)m.Element("FullClassName")));
		Console.WriteLine("OnStartup: " + ext.OnStartup(app));
		var doc = new Document();
		foreach (var b in app.Panels.SelectMany(p => p.Items))
		{
			string message = null;
			var data = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument { Document = doc } } };
			Console.WriteLine(b.ClassName + ": " + ((IExternalCommand)Activator.CreateInstance(Assembly.LoadFrom(b.AssemblyName).GetType(b.ClassName))).Execute(data, ref message, new ElementSet()));
		}
		foreach (var l in doc.ProjectLocations)
			Console.WriteLine($"{l.Name}{(l == doc.ActiveProjectLocation ? " (current)" : "")} at {l.Point}: EastWest {l.Position.EastWest}, NorthSouth {l.Position.NorthSouth}, Elevation {l.Position.Elevation}, Angle {l.Position.Angle}");
		ext.OnShutdown(app);
	}
}
