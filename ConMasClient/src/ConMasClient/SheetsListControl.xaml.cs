/*
 * Defines a sheet list item. The base control lays out a thumbnail image over a centred text line,
 * and ItemSheetRow inherits that layout and adds plain storage for a sheet's identifiers, number,
 * thumbnail and image index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ConMasClient
{
    public partial class SheetsListControl : UserControl
    {
        public SheetsListControl()
        {
            InitializeComponent();
        }

        private void Test_Down(object sender, MouseButtonEventArgs e)
        {
        }
    }

    /// <summary>
    /// Each property is a simple backing field that raises no change notification, so values must
    /// be in place before anything reads or binds them.
    /// </summary>
    public class ItemSheetRow : SheetsListControl
    {

        private string _Def_top_id_sheet;
        public string Def_top_id_sheet
        {
            get { return _Def_top_id_sheet; }
            set { _Def_top_id_sheet = value; }
        }

        private string _BrId_sheet;
        public string BrId_sheet
        {
            get { return _BrId_sheet; }
            set { _BrId_sheet = value; }
        }

        private int _SheetNo;
        public int SheetNo
        {
            get { return _SheetNo; }
            set { _SheetNo = value; }
        }

        private BitmapImage _ThumbnailSheet;
        public BitmapImage ThumbnailSheet
        {
            get { return _ThumbnailSheet; }
            set { _ThumbnailSheet = value; }
        }

        public int ImageIndex { get; set; }

        public ItemSheetRow()
        {

        }
    }
}
