/*
 * Tests drive the import command against the stub host. Run writes the XML to a file, puts the
 * point picks on standard input, and starts a WinForms timer that answers whatever form is open:
 * the file dialog gets the file's path typed in and accepted, and any other form gets the chosen
 * DialogResult. The tests then check which project locations exist and their positions in feet. On
 * the failing and cancelled paths only the "Internal" location may remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AcRVTDWGCoordsSyncRevitClient;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

public class AddInTests
{
	/// <summary>
	/// The origin is (1, 2, 3) in the given units and the rotation is π/2, so AssertPosition
	/// expects EastWest = f, NorthSouth = 2f and Elevation = 3f, where f is one unit in feet.
	/// </summary>
	static string Zup(string units) => $"<CoordSysZup><OriginX>1</OriginX><OriginY>2</OriginY><OriginZ>3</OriginZ><RotationInXYPlane>1.5707963267948966</RotationInXYPlane><Units>{units}</Units></CoordSysZup>";

	/// <summary>
	/// Yields the control and then all of its descendants, depth first.
	/// </summary>
	static IEnumerable<Control> Controls(Control control) => control.Controls.Cast<Control>().SelectMany(Controls).Prepend(control);

	// Runs the import command on doc with the picks on standard input; the file dialog gets the
	// file written from xml, and each message box the answer.
	static Result Run(Document doc, string picks, string name, string xml, DialogResult answer = DialogResult.Yes)
	{
		// A full path, so the text typed into the dialog names the file wherever the dialog's
		// folder is.
		var file = Path.GetFullPath(name + ".xml");
		File.WriteAllText(file, xml);
		Console.SetIn(new StringReader(picks));
		// Ticks run on the UI thread while the command's modal forms pump messages, and the timer
		// keeps firing, so each form that opens in turn gets answered.
		var timer = new Timer { Interval = 300, Enabled = true };
		timer.Tick += (s, e) =>
		{
			var form = Application.OpenForms.Cast<Form>().LastOrDefault();
			// The file dialog is the form with an editable (DropDown) combo box; message boxes
			// have none.
			var box = form == null ? null : Controls(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
			if (box != null) { box.Text = file; form.AcceptButton.PerformClick(); }
			else if (form != null) form.DialogResult = answer;
		};
		string message = null;
		// The finally block disposes the timer so that it cannot answer forms opened by later
		// tests.
		try { return ((IExternalCommand)new CmdACCSXMLImport()).Execute(new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument { Document = doc } } }, ref message, new ElementSet()); }
		finally { timer.Dispose(); }
	}

	static void AssertPosition(ProjectLocation location, double feet, double angle)
	{
		Assert.Equal(feet, location.Position.EastWest, 9);
		Assert.Equal(2 * feet, location.Position.NorthSouth, 9);
		Assert.Equal(3 * feet, location.Position.Elevation, 9);
		Assert.Equal(angle, location.Position.Angle, 9);
	}

	[Fact]
	public void StartRunsTheRibbonButtonOfTheManifestsAddIn()
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader(""));
		// Runs the stub host's Main with the manifest; the empty input cancels the first pick, so
		// the command reports Cancelled.
		typeof(Document).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "AcRVTDWGCoordsSyncRevitClient.addin" } });
		Assert.Contains("OnStartup: Succeeded", output.ToString());
		Assert.Contains(typeof(CmdACCSXMLImport).FullName + ": Cancelled", output.ToString());
	}

	[Fact]
	public void ImportAddsLocationNamedAfterFileAtPickedOrigin()
	{
		var doc = new Document();
		Assert.Equal(Result.Succeeded, Run(doc, "1 2 3\n0 3 3\n", "Site A", Zup("m")));
		Assert.Equal(new[] { "Internal", "Site A" }, doc.ProjectLocations.Select(l => l.Name));
		var site = doc.ProjectLocations[1];
		// Picks from (1,2,3) to (0,3,3) point along (-1,1,0), which is π/4 counterclockwise from
		// +Y; the expected angle is π/2 − π/4 = π/4, and 1 m is 1/0.3048 ft.
		AssertPosition(site, 1 / 0.3048, Math.PI / 4);
		// The new location's Point is the first pick, unchanged.
		Assert.Equal(new[] { 1.0, 2, 3 }, new[] { site.Point.X, site.Point.Y, site.Point.Z });
		AssertPosition(doc.ProjectLocations[0], 0, 0);
	}

	[Theory]
	[InlineData("ft_dec", 1.0)]
	[InlineData("in_dec", 1 / 12.0)]
	[InlineData("cm", 1 / 30.48)]
	[InlineData("mm", 1 / 304.8)]
	public void UnitsConvertToFeet(string units, double feet)
	{
		var doc = new Document();
		// The second pick lies straight along +Y, so the expected angle is the file's π/2.
		Assert.Equal(Result.Succeeded, Run(doc, "0 0 0\n0 1 0\n", "Site " + units, Zup(units)));
		AssertPosition(doc.ProjectLocations[1], feet, Math.PI / 2);
	}

	[Fact]
	public void FileNamedAsLocationButForCaseOverwritesIt()
	{
		var doc = new Document();
		// "INTERNAL" matches "Internal" when case is ignored, so the existing location is moved
		// and none is added.
		Assert.Equal(Result.Succeeded, Run(doc, "0 0 0\n0 1 0\n", "INTERNAL", Zup("ft_dec")));
		AssertPosition(doc.ProjectLocations.Single(), 1, Math.PI / 2);
	}

	/// <summary>
	/// The cases are: no picks, which cancels; equal picks; picks that differ in Z; a No answer;
	/// and a root element other than CoordSysZup.
	/// </summary>
	[Theory]
	[InlineData("", "<CoordSysZup/>", DialogResult.Yes, Result.Cancelled)]
	[InlineData("0 0 0\n0 0 0\n", "<CoordSysZup/>", DialogResult.Yes, Result.Failed)]
	[InlineData("0 0 0\n0 1 1\n", "<CoordSysZup/>", DialogResult.Yes, Result.Failed)]
	[InlineData("0 0 0\n0 1 0\n", "<CoordSysZup/>", DialogResult.No, Result.Cancelled)]
	[InlineData("0 0 0\n0 1 0\n", "<Other/>", DialogResult.Yes, Result.Failed)]
	public void ErrorPathsAddNoLocation(string picks, string xml, DialogResult answer, Result expected)
	{
		var doc = new Document();
		Assert.Equal(expected, Run(doc, picks, "Site B", xml, answer));
		Assert.Single(doc.ProjectLocations);
	}
}
