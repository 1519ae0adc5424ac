/*
 * Keeps a map from resource name to replacement text. Setting null removes an override, and
 * looking up a name with no override returns null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Allows the resource strings contained in Resources.resx to be customized.
	/// </summary>
	/// <seealso cref="Resources"/>
	[ComVisibleAttribute(false)]
	public sealed class DocumentsCoreResourceCustomizer
    {
        private Dictionary<string, string> customizedStrings;

        /// <summary>
        /// Created on first use, so a customizer that is never touched holds no dictionary.
        /// </summary>
        private Dictionary<string, string> CustomizedStrings
        {
            get
            {
                if ( customizedStrings == null )
                {
                    customizedStrings = new Dictionary<string, string>();
                }

                return customizedStrings;
            }
        }

        public string GetCustomizedString( string name )
        {
            if ( CustomizedStrings.ContainsKey( name ) )
            {
                return CustomizedStrings[name];
            }

            return null;
        }

        public void ResetAllCustomizedStrings()
        {
            // Uses the field rather than the property, so resetting an unused customizer doesn't
            // allocate the map.
            if ( customizedStrings != null )
            {
                customizedStrings.Clear();
            }
        }

        public void ResetCustomizedString( string name )
        {
            SetCustomizedString( name, null );
        }

        public void SetCustomizedString( string name, string customizedText)
        {
            // Removing first lets a second set of the same name replace the text instead of Add
            // throwing on the duplicate key. A null name throws from the dictionary.
            if ( CustomizedStrings.ContainsKey( name ) )
            {
                CustomizedStrings.Remove( name );
            }

            if ( customizedText != null )
            {
                CustomizedStrings.Add( name, customizedText );
            }
        }
	}
}
