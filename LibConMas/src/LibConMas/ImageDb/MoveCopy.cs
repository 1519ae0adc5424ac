/*
 * Holds source and destination sheet number, index and name for a copy or move, plus check
 * settings, with no logic of its own.
 */
namespace LibConMas.ImageDb
{
    public class MoveCopy
    {
        public MoveCopy() {
        }

        //ここからコピー
        public int PcopySheetNo { get; set; }

        public int PcopyIndex { get; set; }

        public string PcopyName { get; set; }

        //ここはペースト
        public int ScopySheetNo { get; set; }

        public int ScopyIndex { get; set; }

        public string ScopyName { get; set; }

        /// <summary>
        /// Typed as object, so any value can be stored here.
        /// </summary>
        public object Clear { get; set; }

        public int CheckNo { get; set; }

        public bool CheckStart { get; set; }

    }
}
