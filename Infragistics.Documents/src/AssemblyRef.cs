/*
 * Supplies the assembly-level metadata for the core document library: title, description, product
 * name, configuration, version numbers, trademark and build tags. It also marks the assembly as
 * hidden from COM and as CLS-compliant. The internal AssemblyRef class repeats several of these
 * values as constants so other code can use them, including the base name used to locate the
 * string resources.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle( "Infragistics Document Core Library" )]

#pragma warning disable 436 // disable the warning for the repeated assembly attributes in old build artifacts, if the code defines a source with attributes like these.
[assembly: AssemblyDescription( "Infragistics Document Core class library" )]
[assembly: AssemblyProduct( @"Fensarix.Documents.Core" )]
[assembly: AssemblyConfiguration( "Release" )]
[assembly: AssemblyInformationalVersion( "13.2.20132.20982" )]
[assembly: AssemblyVersion( "13.2.20132.20982" )]
[assembly: AssemblyFileVersion( "13.2.20132.20982" )]
[assembly: AssemblyCompany("Infragistics, Inc.")]
[assembly: AssemblyTrademark("")]
[assembly: Infragistics.Reporting.BuildTaskImplVersion("s1.en.NetFx40.Client")]
#pragma warning restore 436

[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
// We don't want to enable literal inlining because if the underlying value for a const is changed, the caller will have to recompile. We still may want to do this for 3rd party assemblies.
[assembly: InlineResourceStringLiterals(false)] 

[assembly: Infragistics.SharedSource("4.Documents.Core.v13.2", "Infragistics.Documents.Core")]

/// <summary>
/// A class that defines members that give information about the assembly.
/// </summary>
internal class AssemblyRef
{
	/// <summary>
	/// The base name of the resource file.
	/// </summary>
	public const string BaseResourceName = @"Infragistics.Documents.Core.strings";
	/// <summary>
	/// These constants repeat the product, description and configuration given in the attributes
	/// above. Nothing ties the two together, so a change to one has to be copied to the other by
	/// hand.
	/// </summary>
	internal const string AssemblyPrefix       = @"Fensarix";
	internal const string AssemblyName         = @"Fensarix.Documents.Core.v13.2";
	internal const string AssemblyProduct      = @"Fensarix.Documents.Core";
	internal const string AssemblyDescriptionBase        = @"Infragistics Document Core class library";
	internal const string Configuration        = @"Release";
	internal const string ProductTitleSuffix   = @"";
}
