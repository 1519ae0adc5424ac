/*
 * Registers the designer-configured service installers for installation tools.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace IReporterService
{
	[RunInstaller(true)]
	public partial class ProjectInstaller : Installer
	{
		public ProjectInstaller()
		{
			InitializeComponent();
		}
	}
}
