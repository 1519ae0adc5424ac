/*
 * Holds the single static customizer instance that Resources.Customizer returns.
 */
using Infragistics.Documents.Core;

internal static class ResourceCustomizerLocator
{
	internal static readonly DocumentsCoreResourceCustomizer Customizer = new DocumentsCoreResourceCustomizer();
}
