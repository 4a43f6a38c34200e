using System.IO;
using System.Xml.Serialization;
namespace AcRVTDWGDataFormats
{
	public enum CoordSysUnits { ft_dec, in_dec, m, cm, mm }

	/// <summary>
	/// A coordinate system with Z up: its origin in Units and its rotation in the XY plane in radians.
	/// </summary>
	public class CoordSysZup
	{
		public double OriginX, OriginY, OriginZ, RotationInXYPlane;
		public CoordSysUnits Units;

		public static CoordSysZup FromXmlFile(string fileName)
		{
			using (var stream = File.OpenRead(fileName))
				return (CoordSysZup)new XmlSerializer(typeof(CoordSysZup)).Deserialize(stream);
		}
	}
}
