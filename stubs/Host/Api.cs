// Stand-in for the CAD host's API, not the host: only the members that the add-in and the start call.
using System;
using System.Collections.Generic;
using System.Globalization;
namespace Autodesk.Revit.Attributes
{
	public enum TransactionMode { Manual }
	public class TransactionAttribute : Attribute { public TransactionAttribute(TransactionMode mode) { } }
}
namespace Autodesk.Revit.DB
{
	public class XYZ
	{
		public readonly double X, Y, Z;
		public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
		public static readonly XYZ BasisY = new XYZ(0, 1, 0), BasisZ = new XYZ(0, 0, 1);
		public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		public bool IsAlmostEqualTo(XYZ p) { var d = this - p; return d.X * d.X + d.Y * d.Y + d.Z * d.Z < 1e-18; }
		// Signed angle from this to right, counterclockwise about normal.
		public double AngleOnPlaneTo(XYZ r, XYZ n) => Math.Atan2(n.X * (Y * r.Z - Z * r.Y) + n.Y * (Z * r.X - X * r.Z) + n.Z * (X * r.Y - Y * r.X), X * r.X + Y * r.Y + Z * r.Z);
		public override string ToString() => $"({X}, {Y}, {Z})";
	}
	public class ElementId { public static readonly ElementId InvalidElementId = new ElementId(); }
	public class Element { public ElementId Id = new ElementId(); public string Name; }
	public class ElementSet { }
	public class ProjectLocationSet : List<ProjectLocation> { }
	public class ProjectPosition { public double EastWest, NorthSouth, Elevation, Angle; }
	/// <summary>A new document is a new project: one location, "Internal", which is active.</summary>
	public class Document
	{
		public ProjectLocationSet ProjectLocations = new ProjectLocationSet();
		public ProjectLocation ActiveProjectLocation;
		public Document() { ActiveProjectLocation = new ProjectLocation(this, "Internal", new XYZ(0, 0, 0), new ProjectPosition()); }
		/// <summary>
		/// GetElement here searches only the project locations, matching the id object by
		/// reference, while the host looks up any element of the document.
		/// </summary>
		public Element GetElement(ElementId id) => ProjectLocations.Find(l => l.Id == id);
	}
	public class ProjectLocation : Element
	{
		readonly Document doc;
		public XYZ Point;
		public ProjectPosition Position;
		public ProjectLocation(Document d, string name, XYZ point, ProjectPosition position) { doc = d; Name = name; SetProjectPosition(point, position); d.ProjectLocations.Add(this); }
		public ProjectLocation Duplicate(string name) => new ProjectLocation(doc, name, Point, Position);
		public void SetProjectPosition(XYZ point, ProjectPosition position) { Point = point; Position = position; }
	}
	public enum TransactionStatus { Started }
	public class Transaction : IDisposable
	{
		public Transaction(Document doc) { }
		/// <summary>
		/// Start here always returns Started and ignores the name and the document.
		/// </summary>
		public TransactionStatus Start(string name) => TransactionStatus.Started;
		/// <summary>
		/// Commit and Dispose do nothing here: every change is already in the document when it is
		/// made, and none is undone, unlike the host, which rolls back changes that are not
		/// committed.
		/// </summary>
		public void Commit() { }
		public void Dispose() { }
	}
}
namespace Autodesk.Revit.Creation
{
	public class Application { public DB.ProjectPosition NewProjectPosition(double eastWest, double northSouth, double elevation, double angle) => new DB.ProjectPosition { EastWest = eastWest, NorthSouth = northSouth, Elevation = elevation, Angle = angle }; }
}
namespace Autodesk.Revit.ApplicationServices
{
	public class ControlledApplication { }
	public class Application { public Creation.Application Create = new Creation.Application(); }
}
namespace Autodesk.Revit.UI
{
	public enum Result { Succeeded, Failed, Cancelled }
	public interface IExternalApplication { Result OnStartup(UIControlledApplication application); Result OnShutdown(UIControlledApplication application); }
	public interface IExternalCommand { Result Execute(ExternalCommandData commandData, ref string message, DB.ElementSet elements); }
	public class ExternalCommandData { public UIApplication Application; }
	public class UIApplication { public ApplicationServices.Application Application = new ApplicationServices.Application(); public UIDocument ActiveUIDocument; }
	public class UIDocument { public DB.Document Document; public Selection Selection = new Selection(); }
	public class Selection
	{
		// Stands in for a click in the drawing: prints the prompt and reads "x y z" (feet) from standard input;
		// an empty line or the end of input cancels, as Escape does in the host.
		public DB.XYZ PickPoint(string prompt)
		{
			Console.WriteLine(prompt);
			var p = (Console.ReadLine() ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) throw new OperationCanceledException();
			Func<int, double> v = i => double.Parse(p[i], CultureInfo.InvariantCulture);
			return new DB.XYZ(v(0), v(1), v(2));
		}
	}
	public class AddInId { public readonly Guid Guid; public AddInId(Guid guid) { Guid = guid; } }
	public class UIControlledApplication
	{
		public ApplicationServices.ControlledApplication ControlledApplication = new ApplicationServices.ControlledApplication();
		public AddInId ActiveAddInId;
		public List<RibbonPanel> Panels = new List<RibbonPanel>();
		/// <summary>
		/// The panel name is ignored here and not kept.
		/// </summary>
		public RibbonPanel CreateRibbonPanel(string name) { var p = new RibbonPanel(); Panels.Add(p); return p; }
	}
	public class RibbonPanel { public List<PushButtonData> Items = new List<PushButtonData>(); public void AddItem(PushButtonData item) => Items.Add(item); }
	public class PushButtonData
	{
		public string AssemblyName, ClassName;
		/// <summary>
		/// The button's name and text are dropped here, so two buttons with one name are not told
		/// apart.
		/// </summary>
		public PushButtonData(string name, string text, string assemblyName, string className) { AssemblyName = assemblyName; ClassName = className; }
	}
}
