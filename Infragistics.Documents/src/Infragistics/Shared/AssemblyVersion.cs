using System;

namespace Infragistics.Shared
{
	internal sealed class AssemblyVersion
	{
		public const string MajorMinor = "13.2";
		public const string Build = "20132";
		public const string Revision = "20982";
		/// <summary>
		/// Joins the three parts with dots at compile time, giving "13.2.20132.20982".
		/// </summary>
		public const string Version = MajorMinor + "." + Build + "." + Revision;

		public const string ToolBoxBitmapFolder = "ToolboxBitmaps.CLR2.";

		public const string CompanyName = "Infragistics Inc.";

		public const string EndCopyrightYear = "2013";
		public const string SatelliteContractVersion = "13.2.0.0";

		public const string Configuration = "Release";

		/// <summary>
		/// The private constructor blocks instances, so the class only holds constants.
		/// </summary>
		private AssemblyVersion()
		{
		}
		internal const string PublicKeyToken = "7dd5c3163f2cd0cb";
	}
}
