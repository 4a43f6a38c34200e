namespace Autodesk.Aecc
{
	/// <summary>
	/// Internal use only.
	/// </summary>
	/// <exclude />
	internal class AssemblyInformation
	{
		/// <summary>
		/// Constants are compile-time values, so any assembly referencing them keeps the old text
		/// until it is rebuilt.
		/// </summary>
		public const string BuildTag = "C3D_628_20260228_0612";

		public const string Comments = "";

		public const string CompanyName = "Example Software, Inc.";

		public const string ProductName = "Example Civil 3D";

		public const string ProductVersion = "13.9.628.0";

		public const string LegalTrademarks = "";

		public const string CopyrightNotice = "©Example Software, Inc. 1998-2026. All rights reserved.";

		public const string FileVersion = "13.9.628.0";

		public const string ReleaseYear = "2027";
	}
}
