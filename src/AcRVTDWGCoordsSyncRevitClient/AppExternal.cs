/*
 * Revit add-in that stores the host application handles at startup and adds a command that sets a
 * project's shared coordinates. The user picks two points: an origin and a point along the +Y
 * direction. The command then reads a coordinate system from a chosen XML file. It creates a
 * project location named after the file, or overwrites one with that name, and positions it so the
 * picked origin takes the file's origin and rotation. Every edit runs inside one transaction that
 * is committed only at the end, so any earlier return or exception leaves it uncommitted.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Reflection;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using AcRVTDWGDataFormats;
using System.IO;
namespace AcRVTDWGCoordsSyncRevitClient
{
  internal partial class AppExternal : IExternalApplication
		{
	  public static string AssemblyPath { get; private set; }
	  public static UIControlledApplication TheAppUI { get; private set; }
  public static Autodesk.Revit.ApplicationServices.ControlledApplication TheApp { get; private set; }
  public static AddInId TheAddInId { get; private set; }

  /// <summary>
  /// The handles go into static properties before AddRibbon runs, so they are already set for any
  /// code that reads them afterwards.
  /// </summary>
  public Result OnStartup(UIControlledApplication application)
		{
			TheAppUI = application;
			TheApp = application.ControlledApplication;
			TheAddInId = application.ActiveAddInId;
			AssemblyPath = Assembly.GetExecutingAssembly().Location;

      AddRibbon();

      return Result.Succeeded;
		}

		public Result OnShutdown(UIControlledApplication application)
		{
			return Result.Succeeded;
		}
	}

	[Transaction(TransactionMode.Manual)]
	internal class CmdACCSXMLImport : IExternalCommand
	{
		public UIApplication _appUI;
		public Autodesk.Revit.ApplicationServices.Application _app;
		public UIDocument _docUI;
		public Document _doc;

		Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			_appUI = commandData.Application;
			_app = _appUI.Application;
			_docUI = commandData.Application.ActiveUIDocument;
			_doc = _docUI.Document;

			try
			{

				using (Transaction transaction = new Transaction(_doc))
				{
					// If Start does not report Started, the block is skipped and the command still
					// returns Succeeded without any change.
					if (transaction.Start("Set Project Position") == TransactionStatus.Started)
					{
						//Get active Project Location Set
						ProjectLocation theCurrLoc = _doc.ActiveProjectLocation;
						ProjectLocationSet theLocs = _doc.ProjectLocations;

						XYZ destPt1 = null;
						XYZ destPt2 = null;

						// Any exception from picking, such as pressing Esc, ends the command as
						// Cancelled.
						try { destPt1 = _docUI.Selection.PickPoint("Select ORIGIN Point to align to"); }
						catch { return Result.Cancelled; }

						try { destPt2 = _docUI.Selection.PickPoint("Select a Point on +Y (Up) Direction to align to"); }
						catch { return Result.Cancelled; }

						if (destPt2.IsAlmostEqualTo(destPt1))
						{
							System.Windows.Forms.MessageBox.Show("ERROR: Same point as Origin selected - aborting command!");
							return Result.Failed;
						}

						// The tolerance is 1e-7 feet. Points picked on a sloped work plane differ
						// in Z, which would make the direction vector non-horizontal.
						if (Math.Abs(destPt2.Z - destPt1.Z) > 0.0000001)
						{
							System.Windows.Forms.MessageBox.Show("ERROR: Points have different Elevations - probably a non-horizontal Workplane active!");
							return Result.Failed;
						}

						XYZ vector = destPt2 - destPt1;

						// Counterclockwise angle about +Z from +Y to the picked direction, in
						// radians from 0 up to 2π. A direction along +X gives 3π/2.
						double rotationToNorth = XYZ.BasisY.AngleOnPlaneTo(vector, XYZ.BasisZ);

						//Select XML file for read
						System.Windows.Forms.OpenFileDialog od = new System.Windows.Forms.OpenFileDialog();
						od.Filter = "Shared Reference Point XML files (*.xml)|*.xml";
						od.RestoreDirectory = true;

						if (od.ShowDialog() != DialogResult.OK)
						{ return Result.Cancelled; }

						CoordSysZup cSYS = CoordSysZup.FromXmlFile(od.FileName);

						// The file name becomes the location name: "Site A.xml" gives "Site A".
						string newLocName = Path.GetFileNameWithoutExtension(od.FileName);

						//Find existing ProjectLocation with the same Name
						ElementId existLocationId = ElementId.InvalidElementId;

						string question = string.Format("Are you sure to create the NEW Shared Coordinates '{0}'?", newLocName);
						// The first name match wins and is case-insensitive under the current
						// culture. The prompt also says when the match is the active location.
						foreach (ProjectLocation projLoc in theLocs)
						{
							if (projLoc.Name.Equals(newLocName, StringComparison.CurrentCultureIgnoreCase))
							{
								existLocationId = projLoc.Id;
								if (existLocationId == theCurrLoc.Id)
								{
									question = string.Format("Are you sure to overwrite the EXISTING (also CURRENT) Shared Coordinates '{0}'?", newLocName);
								}
								else
									question = string.Format("Are you sure to overwrite the EXISTING Shared Coordinates '{0}'?", newLocName);
								break;
							}
						}

						if (System.Windows.Forms.MessageBox.Show(question, "User Confirmation", MessageBoxButtons.YesNo) == DialogResult.No)
							return Result.Cancelled;

						//No Overwrite. DUplicate current one with specified Name
						ProjectLocation projLocation = null;
						if (existLocationId == ElementId.InvalidElementId)
							projLocation = theCurrLoc.Duplicate(newLocName);
						else
							projLocation = _doc.GetElement(existLocationId) as ProjectLocation;

						//Unit conversions:
						double feetPerUnit = 1.0;
						// Units not listed keep the factor 1.0 and are treated as feet. With m, an
						// OriginX of 10 becomes about 32.81 feet.
						switch (cSYS.Units)
						{
							case CoordSysUnits.ft_dec: feetPerUnit = 1.0; break;
							case CoordSysUnits.in_dec: feetPerUnit = 0.0833333333333333333; break;
							case CoordSysUnits.m: feetPerUnit = 3.28083989501312; break;
							case CoordSysUnits.cm: feetPerUnit = 0.0328083989501312; break;
							case CoordSysUnits.mm: feetPerUnit = 0.00328083989501312; break;
						}

						//New Position
						ProjectPosition newPosition = _app.Create.NewProjectPosition(feetPerUnit * cSYS.OriginX, feetPerUnit * cSYS.OriginY, feetPerUnit * cSYS.OriginZ, cSYS.RotationInXYPlane - rotationToNorth);
						// The picked origin is the project point that receives the new shared
						// position.
						projLocation.SetProjectPosition(destPt1, newPosition);

						System.Windows.Forms.MessageBox.Show(string.Format("Successfully set Shared Coordinates '{0}'", newLocName));

						transaction.Commit();
					}
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(string.Format("ERROR! Exception = {0}", ex.Message));
				return Result.Failed;
			}

			return Result.Succeeded;
		}
	}
}
