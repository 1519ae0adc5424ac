/*
 * Groups the text layout and typeface options of an input field, with a copy constructor that
 * takes over every value of another FontSetting.
 */
using ConMasDesigner.Domain.Enums;

namespace ConMasDesigner.Domain.Entities
{
    public class FontSetting
    {
        public FontSetting()
        {
        }

        /// <summary>
        /// Copies field by field. Color is a class, so the copy shares the same ColorDefinition
        /// instance with the source rather than owning its own.
        /// </summary>
        public FontSetting(FontSetting another)
        {
            TextAlign = another.TextAlign;
            TextVerticalAlign = another.TextVerticalAlign;
            Font = another.Font;
            FontSize = another.FontSize;
            FontWeight = another.FontWeight;
            Color = another.Color;
            AutoFontSizeAdjustment = another.AutoFontSizeAdjustment;
        }

        public TextAlignment TextAlign { get; set; }

        public TextVerticalAlignment TextVerticalAlign { get; set; }

        public string Font { get; set; }

        /// <summary>
        ///     単位: px
        /// </summary>
        public int FontSize { get; set; }

        public FontWeight FontWeight { get; set; }

        public ColorDefinition Color { get; set; }

        public AutomaticFontSizeAdjustment AutoFontSizeAdjustment { get; set; }
    }
}
