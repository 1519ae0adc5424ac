/*
 * Shared base for load and save options that holds an optional package factory and resolves it
 * lazily, creating a default PackageFactory on first use if none was given.
 */
using Infragistics.Documents.Core.Packaging;

namespace Infragistics.Documents.Excel
{
	public abstract class WorkbookOptionsBase 
	{
		private IPackageFactory _packageFactory;
		private IPackageFactory _packageFactoryResolved;
		internal WorkbookOptionsBase(IPackageFactory packageFactory)
		{
			this.PackageFactory = packageFactory;
		}

		public IPackageFactory PackageFactory 
		{
			get
			{
				return this._packageFactory;
			}
			set
			{
				if (this._packageFactory == value)
					return;

				this._packageFactory = value;
				// Clearing the cached resolution makes the next PackageFactoryResolved read use
				// the new factory or a fresh default.
				this._packageFactoryResolved = null;
			}
		}

		internal IPackageFactory PackageFactoryResolved 
		{
			get
			{
				if (this._packageFactoryResolved == null)
					this._packageFactoryResolved = this.PackageFactory ?? new PackageFactory();
				return this._packageFactoryResolved;
			}
		}
	}
}
