/*
 * Supplies the fixed font names and colour palette offered for items, plus a palette variant that
 * adds a "no fill" entry. The palette is built once during static initialization, and Color_Black
 * is captured while it is built. The "no fill" entry is created only when ColorsWithUnspecified is
 * read, and that read also stores it in Color_NoFill.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Helpers;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    public static class InputParamerterValuesDefinition
    {
        public static readonly string[] FontNames = new[] { "Arial", "Verdana", "HiraKakuProN-W3", "HiraMinProN-W3" , "STHeitiK-Light", "STHeitiSC-Light" };
        /// <summary>
        /// Assigned inside the Colors initializer below rather than here, so it holds the Black
        /// entry (Id 0) as soon as Colors exists.
        /// </summary>
        public static readonly ColorDefinition Color_Black;
        /// <summary>
        /// Stays null until ColorsWithUnspecified is first read; every read replaces it with a
        /// newly built entry whose Name comes from the language file at that moment.
        /// </summary>
        public static ColorDefinition Color_NoFill;
        public static ColorDefinition[] ColorsWithUnspecified
        {
            get
            {
                var sourceClors = InputParamerterValuesDefinition.Colors;
                // Id -1 lies outside the palette's range of 0 to 14, so it cannot collide with a
                // real colour.
                var colorUnspecified = new ColorDefinition { Id = -1, Name = CommonObjects.LanguageFile.ItemBackgroundColorNoFill };
                Color_NoFill = colorUnspecified;
                return CommonHelperMethods.GetCollectionWithUnspecified(sourceClors, colorUnspecified).ToArray();
            }
        }

        /// <summary>
        /// Array order is the display order and does not follow Id: Black, with Id 0, sits third,
        /// and each Id from 0 to 14 appears once.
        /// </summary>
        public static readonly ColorDefinition[] Colors = new[]
            {
                new ColorDefinition{Id = 1, Name = "White", RGB = new ColorUnitValues(255, 255, 255) },
                new ColorDefinition{Id = 2, Name = "Gray", RGB = new ColorUnitValues(125, 125, 125) },
                Color_Black =  new ColorDefinition{Id = 0, Name = "Black", RGB = new ColorUnitValues(0, 0, 0) },
                new ColorDefinition{Id = 3, Name = "LightYellow", RGB = new ColorUnitValues(255, 255, 153) },
                new ColorDefinition{Id = 4, Name = "Yellow", RGB = new ColorUnitValues(255, 255, 0) },
                new ColorDefinition{Id = 5, Name = "Orange", RGB = new ColorUnitValues( 255, 153, 0) },
                new ColorDefinition{Id = 6, Name = "Red", RGB = new ColorUnitValues(255, 0, 0) },
                new ColorDefinition{Id = 7, Name = "Pink", RGB = new ColorUnitValues(255, 102, 153) },
                new ColorDefinition{Id = 8, Name= "VioletRed", RGB = new ColorUnitValues(204, 0, 255) },
                new ColorDefinition{Id = 9, Name = "Purple", RGB = new ColorUnitValues(102, 153, 255) },
                new ColorDefinition{Id = 10, Name = "Blue", RGB = new ColorUnitValues(0, 51, 255) },
                new ColorDefinition{Id = 11, Name = "LightBlue", RGB = new ColorUnitValues(153, 204, 255) },
                new ColorDefinition{Id = 12, Name = "LightGreen", RGB = new ColorUnitValues(102, 255, 0) },
                new ColorDefinition{Id = 13, Name = "Green", RGB = new ColorUnitValues(0, 102, 0) },
                new ColorDefinition{Id = 14, Name = "Brown", RGB = new ColorUnitValues(153, 102, 0) },
            };
    }
}
