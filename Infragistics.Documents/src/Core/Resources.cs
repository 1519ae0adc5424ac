/*
 * Exposes the shared customizer and forwards string and object lookups by name to SR.
 */
using System;
using System.Runtime.InteropServices;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Provides access to resource strings contained in Resources.resx.
	/// </summary>
	/// <seealso cref="DocumentsCoreResourceCustomizer"/>
	public class Resources
	{
		public static DocumentsCoreResourceCustomizer Customizer
		{
			get
			{
				// Always the same static instance, so overrides set through it apply to every use
				// of Resources.Customizer.
				return ResourceCustomizerLocator.Customizer;
			}
		}

		#region Methods

		/// <summary>
		/// Returns a resource string based on the given parameters.
		/// </summary>
		/// <param name="name">String name.</param>
		/// <param name="args">Optional format string arguments.</param>
		/// <returns>Resource string.</returns>
		public static string GetString(string name, params Object[] args)
		{
            // Both overloads and GetObject pass the name through unchanged, so any lookup or
            // fallback behaviour comes from SR.
            return SR.GetString( name, args );
		}

		/// <summary>
		/// Returns a resource string based on the given parameters.
		/// </summary>
		/// <param name="name">String name.</param>
		/// <returns>Resource string.</returns>
		public static string GetString(string name)
		{
            return SR.GetString( name );
		}

		/// <summary>
		/// Returns a resource object based on the given parameters.
		/// </summary>
		/// <param name="name">Object name.</param>
		/// <returns>Resource object.</returns>
		public static object GetObject(String name)
		{
            return SR.GetObject( name );
		}

		#endregion //Methods
	}
}
