/*
 * Keeps a Japanese font name, written in full-width characters, in one static field.
 */
namespace Infragistics.Documents.Excel
{
    internal static class UnicodeStrings
    {
        public static string MSPGothicJPName = "ＭＳ Ｐゴシック";
    }
}
