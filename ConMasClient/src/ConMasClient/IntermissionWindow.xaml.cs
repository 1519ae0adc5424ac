/*
 * Edits up to ten break periods stored as two parallel comma-separated lists of "HH:MM" times, one
 * for start times and one for end times. The caller sets txtIntermissionStart and
 * txtIntermissionEnd before the window is shown. On Loaded, ReflectLanguage fills the localized
 * captions, and InitWiondow clears all forty text boxes and copies the list entries into the rows
 * in order. The save button checks each row whose start-hour box has text, pads every part to two
 * digits, rebuilds both lists with no gaps, writes them back to the two properties and closes with
 * DialogResult true. Cancel closes with DialogResult false and leaves both properties as the
 * caller set them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;
using MessageBox = ConMasClient.Common.MessageBox;

namespace ConMasClient
{
    /// <summary>
    /// IntermissionWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class IntermissionWindow : Window
    {
        public string Section;
        /// <summary>
        /// Holds comma-separated start times such as "12:00,15:00". It must be non-null before the
        /// window loads because InitWiondow splits it. After a successful save it holds only the
        /// filled rows, in row order.
        /// </summary>
        public string txtIntermissionStart { get; set; }        // 休憩枠の開始時間
        /// <summary>
        /// Parallel to txtIntermissionStart: entry n here is the end of the break whose start is
        /// entry n there. At load it must have at least as many entries as the start list, each in
        /// the same "H:M" shape.
        /// </summary>
        public string txtIntermissionEnd { get; set; }          // 休憩枠の終了時間

        /// <summary>
        /// 言語ファイル操作クラス定義
        /// </summary>
        LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// Only builds the controls from the XAML and reads neither list. The two properties can
        /// therefore be set after construction, as long as that happens before the window is shown
        /// and Loaded fires.
        /// </summary>
        public IntermissionWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the empty Content that the XAML gives the title label and both buttons with
        /// strings from La. The row labels and the ":" and "～" separators keep their fixed XAML
        /// text.
        /// </summary>
        public void ReflectLanguage() {
            lblInterTitle.Content = La.BtnIntermission;
            btnSaveIntermission.Content = La.ButtonDialogOk;
            btnCancelIntermission.Content = La.ButtonDialogCancel;
        }
        #region ウィンドウロード時処理
        /// <summary>
        /// ウィンドウロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Captions are applied before the boxes are filled. Both steps run on Loaded rather
            // than in the constructor, so the caller's values for the two properties are already
            // in place when they are read.
            ReflectLanguage();

            // 表示用コントロールの初期化
            InitWiondow();

        }
        #endregion
        #region ウィンドウ初期化
        /// <summary>
        /// ウィンドウ初期化
        /// </summary>
        private void InitWiondow() {
            // Every box is cleared first, so rows with no matching list entry show blank rather
            // than stale text. The loop below only writes rows that have data and never clears
            // anything itself.
            IntermissionStartH1.Text            = "";
            IntermissionStartM1.Text            = "";
            IntermissionEndH1.Text              = "";
            IntermissionEndM1.Text              = "";

            // Rows 2 to 10 are cleared the same way, four boxes per row, in the order start hour,
            // start minute, end hour, end minute.
            IntermissionStartH2.Text            = "";
            IntermissionStartM2.Text            = "";
            IntermissionEndH2.Text              = "";
            IntermissionEndM2.Text              = "";

            IntermissionStartH3.Text            = "";
            IntermissionStartM3.Text            = "";
            IntermissionEndH3.Text              = "";
            IntermissionEndM3.Text              = "";

            IntermissionStartH4.Text            = "";
            IntermissionStartM4.Text            = "";
            IntermissionEndH4.Text              = "";
            IntermissionEndM4.Text              = "";

            IntermissionStartH5.Text            = "";
            IntermissionStartM5.Text            = "";
            IntermissionEndH5.Text              = "";
            IntermissionEndM5.Text              = "";

            IntermissionStartH6.Text            = "";
            IntermissionStartM6.Text            = "";
            IntermissionEndH6.Text              = "";
            IntermissionEndM6.Text              = "";

            IntermissionStartH7.Text            = "";
            IntermissionStartM7.Text            = "";
            IntermissionEndH7.Text              = "";
            IntermissionEndM7.Text              = "";

            IntermissionStartH8.Text            = "";
            IntermissionStartM8.Text            = "";
            IntermissionEndH8.Text              = "";
            IntermissionEndM8.Text              = "";

            IntermissionStartH9.Text            = "";
            IntermissionStartM9.Text            = "";
            IntermissionEndH9.Text              = "";
            IntermissionEndM9.Text              = "";

            IntermissionStartH10.Text           = "";
            IntermissionStartM10.Text           = "";
            IntermissionEndH10.Text             = "";
            IntermissionEndM10.Text             = "";

            string[] StartKyuukaiArray;
            string[] EndKyuukaiArray;

            // Splitting on ',' keeps empty entries. "09:00,,15:00" gives three entries with the
            // middle one empty, so row 2 stays blank while rows 1 and 3 are filled. An empty
            // property gives a single empty entry, and every row stays blank.
            StartKyuukaiArray                       = txtIntermissionStart.Split(',');
            // The end list is split on its own. Its entries past the length of the start list are
            // never read.
            EndKyuukaiArray                         = txtIntermissionEnd.Split(',');
            // The row count comes from the start list only. The end list is indexed at the same
            // positions, which is why both lists need matching lengths.
            int count                               = StartKyuukaiArray.Count();

            // Rows are numbered 1 to 10 to match the control names, so list position i - 1 feeds
            // row i. Entries past the tenth are never shown. With a count of 3, rows 4 to 10 stay
            // as they were cleared above.
            for (int i = 1; i <= 10; i++) {
                // A row is filled only when its start entry exists and is non-empty. The end entry
                // at that position is not tested here, so it must already be a complete "H:M"
                // value.
                if(i <= count && StartKyuukaiArray[i - 1] != "") {
                    // Each entry is split on ':' and only parts 0 and 1 are used. "9:05" puts "9"
                    // in the hour box and "05" in the minute box exactly as written, with no
                    // padding; padding happens only on save.
                    string[] strStartTimeArray      = StartKyuukaiArray[i - 1].Split(':');
                    string[] strEndTimeArray        = EndKyuukaiArray[i - 1].Split(':');
                    // This if-chain maps the loop index onto the named controls of one row.
                    // Another row would need new controls in the XAML, a branch here, a block in
                    // the save handler and a higher loop bound.
                    if (i == 1) {
                        IntermissionStartH1.Text    = strStartTimeArray[0];
                        IntermissionStartM1.Text    = strStartTimeArray[1];
                        IntermissionEndH1.Text      = strEndTimeArray[0];
                        IntermissionEndM1.Text      = strEndTimeArray[1];
                    } else if (i == 2) {
                        IntermissionStartH2.Text    = strStartTimeArray[0];
                        IntermissionStartM2.Text    = strStartTimeArray[1];
                        IntermissionEndH2.Text      = strEndTimeArray[0];
                        IntermissionEndM2.Text      = strEndTimeArray[1];
                    } else if (i == 3) {
                        IntermissionStartH3.Text    = strStartTimeArray[0];
                        IntermissionStartM3.Text    = strStartTimeArray[1];
                        IntermissionEndH3.Text      = strEndTimeArray[0];
                        IntermissionEndM3.Text      = strEndTimeArray[1];
                    } else if (i == 4) {
                        IntermissionStartH4.Text    = strStartTimeArray[0];
                        IntermissionStartM4.Text    = strStartTimeArray[1];
                        IntermissionEndH4.Text      = strEndTimeArray[0];
                        IntermissionEndM4.Text      = strEndTimeArray[1];
                    } else if (i == 5) {
                        IntermissionStartH5.Text    = strStartTimeArray[0];
                        IntermissionStartM5.Text    = strStartTimeArray[1];
                        IntermissionEndH5.Text      = strEndTimeArray[0];
                        IntermissionEndM5.Text      = strEndTimeArray[1];
                    } else if (i == 6) {
                        IntermissionStartH6.Text    = strStartTimeArray[0];
                        IntermissionStartM6.Text    = strStartTimeArray[1];
                        IntermissionEndH6.Text      = strEndTimeArray[0];
                        IntermissionEndM6.Text      = strEndTimeArray[1];
                    } else if (i == 7) {
                        IntermissionStartH7.Text    = strStartTimeArray[0];
                        IntermissionStartM7.Text    = strStartTimeArray[1];
                        IntermissionEndH7.Text      = strEndTimeArray[0];
                        IntermissionEndM7.Text      = strEndTimeArray[1];
                    } else if (i == 8) {
                        IntermissionStartH8.Text    = strStartTimeArray[0];
                        IntermissionStartM8.Text    = strStartTimeArray[1];
                        IntermissionEndH8.Text      = strEndTimeArray[0];
                        IntermissionEndM8.Text      = strEndTimeArray[1];
                    } else if (i == 9) {
                        IntermissionStartH9.Text    = strStartTimeArray[0];
                        IntermissionStartM9.Text    = strStartTimeArray[1];
                        IntermissionEndH9.Text      = strEndTimeArray[0];
                        IntermissionEndM9.Text      = strEndTimeArray[1];
                    } else if (i == 10) {
                        // Row 10 is the last branch. With more than ten list entries, the extra
                        // ones are dropped on load. Because the save rebuilds the lists only from
                        // the boxes, they also disappear from the lists written back.
                        IntermissionStartH10.Text   = strStartTimeArray[0];
                        IntermissionStartM10.Text   = strStartTimeArray[1];
                        IntermissionEndH10.Text     = strEndTimeArray[0];
                        IntermissionEndM10.Text     = strEndTimeArray[1];
                    }
                }
            }
        }
        #endregion
        #region 保存ボタンクリック処理
        /// <summary>
        /// 保存ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveIntermission_Click(object sender, RoutedEventArgs e)
        {
            // Both lists grow as rows pass validation. When no row has a start hour they stay
            // empty, and the empty pair is written back as the result.
            string strStart                         = "";
            string strEnd                           = "";

            // A row counts only when its start-hour box has text. The other three boxes of a row
            // with an empty start hour are ignored even if they hold values, and that row is left
            // out of the result.
            if (IntermissionStartH1.Text != "") {
                // Once the start hour is set, the start minute, end hour and end minute must all
                // be present. A half-filled row such as "12" : "" ～ "13" : "00" stops the save.
                if (IntermissionStartM1.Text == "" || IntermissionEndH1.Text == "" || IntermissionEndM1.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    // Every failure returns at once after showing ClusterMessage17, without
                    // touching the properties or DialogResult. The window stays open, and rows
                    // that were checked earlier are not saved either.
                    return;
                } else {
                    // All four parts must pass IsNumericInt before any int.Parse call below. The
                    // range checks then parse the same text again with int.Parse.
                    if (IsNumericInt(IntermissionStartH1.Text) == false || IsNumericInt(IntermissionStartM1.Text) == false || IsNumericInt(IntermissionEndH1.Text) == false || IsNumericInt(IntermissionEndM1.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    // Hours are accepted from 0 to 23 inclusive. "24" is rejected, while "0" and
                    // "00" both pass.
                    if (int.Parse(IntermissionStartH1.Text) < 0 || 23 < int.Parse(IntermissionStartH1.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    // Minutes are accepted from 0 to 59. "60" fails here even though it fits the
                    // two-character box.
                    if (int.Parse(IntermissionStartM1.Text) < 0 || 59 < int.Parse(IntermissionStartM1.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    // The end hour uses the same 0 to 23 bound as the start hour, and the end
                    // minute below uses the same 0 to 59 bound as the start minute.
                    if (int.Parse(IntermissionEndH1.Text) < 0 || 23 < int.Parse(IntermissionEndH1.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM1.Text) < 0 || 59 < int.Parse(IntermissionEndM1.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    // Row 1 is the first candidate, so it assigns rather than appends. Padding
                    // turns hour "9" and minute "5" into "09:05", while a typed end of "17" and
                    // "30" gives "17:30" unchanged.
                    strStart                        = TextBoxLimit0(IntermissionStartH1.Text) + ":" + TextBoxLimit0(IntermissionStartM1.Text);
                    strEnd                          = TextBoxLimit0(IntermissionEndH1.Text) + ":" + TextBoxLimit0(IntermissionEndM1.Text);
                }
            } 

            // Rows 2 to 10 repeat the row 1 checks unchanged. The only difference is how a valid
            // row joins the lists built so far.
            if (IntermissionStartH2.Text != "") {
                if (IntermissionStartM2.Text == "" || IntermissionEndH2.Text == "" || IntermissionEndM2.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH2.Text) == false || IsNumericInt(IntermissionStartM2.Text) == false || IsNumericInt(IntermissionEndH2.Text) == false || IsNumericInt(IntermissionEndM2.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH2.Text) < 0 || 23 < int.Parse(IntermissionStartH2.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM2.Text) < 0 || 59 < int.Parse(IntermissionStartM2.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH2.Text) < 0 || 23 < int.Parse(IntermissionEndH2.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM2.Text) < 0 || 59 < int.Parse(IntermissionEndM2.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    // An empty strStart means no earlier row was kept, so this row becomes the
                    // first entry with no leading comma. With row 1 blank and row 2 at 10:00, the
                    // list is just "10:00".
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH2.Text) + ":" + TextBoxLimit0(IntermissionStartM2.Text);
                    } else {
                        // Otherwise the row is appended after a comma. Rows 1 and 2 at 09:00 and
                        // 10:00 give "09:00,10:00".
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH2.Text) + ":" + TextBoxLimit0(IntermissionStartM2.Text);
                    }
                    // The end list has its own emptiness test, but both lists are always extended
                    // in the same branch. Their entry counts therefore stay equal, and entry n of
                    // each describes the same break.
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH2.Text) + ":" + TextBoxLimit0(IntermissionEndM2.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH2.Text) + ":" + TextBoxLimit0(IntermissionEndM2.Text);
                    }
                }
            }

            // Blank rows in between leave no empty entry. With rows 1 and 3 filled and row 2
            // blank, the save produces two entries, which appear in rows 1 and 2 on the next load.
            if (IntermissionStartH3.Text != "") {
                if (IntermissionStartM3.Text == "" || IntermissionEndH3.Text == "" || IntermissionEndM3.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH3.Text) == false || IsNumericInt(IntermissionStartM3.Text) == false || IsNumericInt(IntermissionEndH3.Text) == false || IsNumericInt(IntermissionEndM3.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH3.Text) < 0 || 23 < int.Parse(IntermissionStartH3.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM3.Text) < 0 || 59 < int.Parse(IntermissionStartM3.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH3.Text) < 0 || 23 < int.Parse(IntermissionEndH3.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM3.Text) < 0 || 59 < int.Parse(IntermissionEndM3.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH3.Text) + ":" + TextBoxLimit0(IntermissionStartM3.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH3.Text) + ":" + TextBoxLimit0(IntermissionStartM3.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH3.Text) + ":" + TextBoxLimit0(IntermissionEndM3.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH3.Text) + ":" + TextBoxLimit0(IntermissionEndM3.Text);
                    }
                }
            }

            // Validation runs strictly in row order. If row 2 is incomplete and row 4 is out of
            // range, the single message comes from row 2 and row 4 is never reached.
            if (IntermissionStartH4.Text != "") {
                if (IntermissionStartM4.Text == "" || IntermissionEndH4.Text == "" || IntermissionEndM4.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH4.Text) == false || IsNumericInt(IntermissionStartM4.Text) == false || IsNumericInt(IntermissionEndH4.Text) == false || IsNumericInt(IntermissionEndM4.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH4.Text) < 0 || 23 < int.Parse(IntermissionStartH4.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM4.Text) < 0 || 59 < int.Parse(IntermissionStartM4.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH4.Text) < 0 || 23 < int.Parse(IntermissionEndH4.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM4.Text) < 0 || 59 < int.Parse(IntermissionEndM4.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH4.Text) + ":" + TextBoxLimit0(IntermissionStartM4.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH4.Text) + ":" + TextBoxLimit0(IntermissionStartM4.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH4.Text) + ":" + TextBoxLimit0(IntermissionEndM4.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH4.Text) + ":" + TextBoxLimit0(IntermissionEndM4.Text);
                    }
                }
            }

            // Each row is checked completely before it is added. A failure in this row throws away
            // the entries already gathered from rows 1 to 4, because strStart and strEnd are
            // locals.
            if (IntermissionStartH5.Text != "") {
                if (IntermissionStartM5.Text == "" || IntermissionEndH5.Text == "" || IntermissionEndM5.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH5.Text) == false || IsNumericInt(IntermissionStartM5.Text) == false || IsNumericInt(IntermissionEndH5.Text) == false || IsNumericInt(IntermissionEndM5.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH5.Text) < 0 || 23 < int.Parse(IntermissionStartH5.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM5.Text) < 0 || 59 < int.Parse(IntermissionStartM5.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH5.Text) < 0 || 23 < int.Parse(IntermissionEndH5.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM5.Text) < 0 || 59 < int.Parse(IntermissionEndM5.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH5.Text) + ":" + TextBoxLimit0(IntermissionStartM5.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH5.Text) + ":" + TextBoxLimit0(IntermissionStartM5.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH5.Text) + ":" + TextBoxLimit0(IntermissionEndM5.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH5.Text) + ":" + TextBoxLimit0(IntermissionEndM5.Text);
                    }
                }
            }

            // MaxLength in the XAML limits each box to two typed characters, so "123" cannot be
            // typed here. Two-character values such as "99" still reach the range checks and are
            // rejected there.
            if (IntermissionStartH6.Text != "") {
                if (IntermissionStartM6.Text == "" || IntermissionEndH6.Text == "" || IntermissionEndM6.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH6.Text) == false || IsNumericInt(IntermissionStartM6.Text) == false || IsNumericInt(IntermissionEndH6.Text) == false || IsNumericInt(IntermissionEndM6.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH6.Text) < 0 || 23 < int.Parse(IntermissionStartH6.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM6.Text) < 0 || 59 < int.Parse(IntermissionStartM6.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH6.Text) < 0 || 23 < int.Parse(IntermissionEndH6.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM6.Text) < 0 || 59 < int.Parse(IntermissionEndM6.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH6.Text) + ":" + TextBoxLimit0(IntermissionStartM6.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH6.Text) + ":" + TextBoxLimit0(IntermissionStartM6.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH6.Text) + ":" + TextBoxLimit0(IntermissionEndM6.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH6.Text) + ":" + TextBoxLimit0(IntermissionEndM6.Text);
                    }
                }
            }

            // Non-digit text such as "ab" fails IsNumericInt and shows the same message as a
            // missing or out-of-range part. The message does not say which row or box caused it.
            if (IntermissionStartH7.Text != "") {
                if (IntermissionStartM7.Text == "" || IntermissionEndH7.Text == "" || IntermissionEndM7.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH7.Text) == false || IsNumericInt(IntermissionStartM7.Text) == false || IsNumericInt(IntermissionEndH7.Text) == false || IsNumericInt(IntermissionEndM7.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH7.Text) < 0 || 23 < int.Parse(IntermissionStartH7.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM7.Text) < 0 || 59 < int.Parse(IntermissionStartM7.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH7.Text) < 0 || 23 < int.Parse(IntermissionEndH7.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM7.Text) < 0 || 59 < int.Parse(IntermissionEndM7.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH7.Text) + ":" + TextBoxLimit0(IntermissionStartM7.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH7.Text) + ":" + TextBoxLimit0(IntermissionStartM7.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH7.Text) + ":" + TextBoxLimit0(IntermissionEndM7.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH7.Text) + ":" + TextBoxLimit0(IntermissionEndM7.Text);
                    }
                }
            }

            // Values are padded only after all four checks pass, so padding is only ever applied
            // to text already accepted as an hour or minute.
            if (IntermissionStartH8.Text != "") {
                if (IntermissionStartM8.Text == "" || IntermissionEndH8.Text == "" || IntermissionEndM8.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH8.Text) == false || IsNumericInt(IntermissionStartM8.Text) == false || IsNumericInt(IntermissionEndH8.Text) == false || IsNumericInt(IntermissionEndM8.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH8.Text) < 0 || 23 < int.Parse(IntermissionStartH8.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM8.Text) < 0 || 59 < int.Parse(IntermissionStartM8.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH8.Text) < 0 || 23 < int.Parse(IntermissionEndH8.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM8.Text) < 0 || 59 < int.Parse(IntermissionEndM8.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH8.Text) + ":" + TextBoxLimit0(IntermissionStartM8.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH8.Text) + ":" + TextBoxLimit0(IntermissionStartM8.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH8.Text) + ":" + TextBoxLimit0(IntermissionEndM8.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH8.Text) + ":" + TextBoxLimit0(IntermissionEndM8.Text);
                    }
                }
            }

            // The start-hour box alone decides the case. A row with a start hour and nothing else
            // is an error, while a row with only end values counts as empty and is skipped.
            if (IntermissionStartH9.Text != "") {
                if (IntermissionStartM9.Text == "" || IntermissionEndH9.Text == "" || IntermissionEndM9.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH9.Text) == false || IsNumericInt(IntermissionStartM9.Text) == false || IsNumericInt(IntermissionEndH9.Text) == false || IsNumericInt(IntermissionEndM9.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH9.Text) < 0 || 23 < int.Parse(IntermissionStartH9.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM9.Text) < 0 || 59 < int.Parse(IntermissionStartM9.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH9.Text) < 0 || 23 < int.Parse(IntermissionEndH9.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM9.Text) < 0 || 59 < int.Parse(IntermissionEndM9.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH9.Text) + ":" + TextBoxLimit0(IntermissionStartM9.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH9.Text) + ":" + TextBoxLimit0(IntermissionStartM9.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH9.Text) + ":" + TextBoxLimit0(IntermissionEndM9.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH9.Text) + ":" + TextBoxLimit0(IntermissionEndM9.Text);
                    }
                }
            }

            // Row 10 is the last row checked. Once it passes or is skipped, the gathered lists are
            // final.
            if (IntermissionStartH10.Text != "") {
                if (IntermissionStartM10.Text == "" || IntermissionEndH10.Text == "" || IntermissionEndM10.Text == "") {
                    //エラーメッセージを表示
                    MessageBox.Error(La.ClusterMessage17);
                    return;
                } else {
                    if (IsNumericInt(IntermissionStartH10.Text) == false || IsNumericInt(IntermissionStartM10.Text) == false || IsNumericInt(IntermissionEndH10.Text) == false || IsNumericInt(IntermissionEndM10.Text) == false) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartH10.Text) < 0 || 23 < int.Parse(IntermissionStartH10.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionStartM10.Text) < 0 || 59 < int.Parse(IntermissionStartM10.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndH10.Text) < 0 || 23 < int.Parse(IntermissionEndH10.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (int.Parse(IntermissionEndM10.Text) < 0 || 59 < int.Parse(IntermissionEndM10.Text)) {
                        //エラーメッセージを表示
                        MessageBox.Error(La.ClusterMessage17);
                        return;
                    }
                    if (string.IsNullOrEmpty(strStart)) {
                        strStart                    = TextBoxLimit0(IntermissionStartH10.Text) + ":" + TextBoxLimit0(IntermissionStartM10.Text);
                    } else {
                        strStart                    = strStart + "," + TextBoxLimit0(IntermissionStartH10.Text) + ":" + TextBoxLimit0(IntermissionStartM10.Text);
                    }
                    if (string.IsNullOrEmpty(strEnd)) {
                        strEnd                      = TextBoxLimit0(IntermissionEndH10.Text) + ":" + TextBoxLimit0(IntermissionEndM10.Text);
                    } else {
                        strEnd                      = strEnd + "," + TextBoxLimit0(IntermissionEndH10.Text) + ":" + TextBoxLimit0(IntermissionEndM10.Text);
                    }
                }
            }

            // The properties are written only here, after all ten rows have passed or been
            // skipped. A caller reading them after ShowDialog returns true sees the rebuilt lists,
            // which are empty strings when no row was filled.
            txtIntermissionStart                    = strStart;
            txtIntermissionEnd                      = strEnd;
            // Setting DialogResult to true ends a window opened with ShowDialog and becomes that
            // call's return value. WPF throws InvalidOperationException when the window was not
            // shown as a dialog.
            DialogResult                            = true;
            this.Close();
        }
        #endregion
        #region 入力文字列が数値に変換できるか調べる
        /// <summary>
        /// 入力文字列が数値に変換できるか調べる
        /// </summary>
        /// <param name="stTarget"></param>
        /// <returns></returns>
        public static bool IsNumericInt(string stTarget) {
            int result;
            // Parses with NumberStyles.None under the invariant culture, so only plain digits are
            // accepted. Null or empty text returns false, and the parsed value itself is discarded.
            return int.TryParse(stTarget, NumberStyles.None, CultureInfo.InvariantCulture, out result);
        }
        #endregion
        #region テキストボックスの文字数チェック
        /// <summary>
        /// テキストボックスの文字数チェック
        /// </summary>
        /// <param name="stText"></param>
        /// <returns></returns>
        public string TextBoxLimit0(string stText) {
            // Reads Length directly, so the argument must not be null; the callers here pass
            // TextBox.Text. It pads with '0' on the left up to two characters: "7" becomes "07",
            // an empty string becomes "00", and text of two or more characters is returned
            // unchanged.
            int lenMaxText = stText.Length;

            if (lenMaxText < 2) {
                // The loop adds one '0' for each missing character: twice for empty text, once for
                // a single character, and not at all otherwise.
                for (int i = lenMaxText; i < 2; i++) {
                    stText                          = "0" + stText;
                }
            }
            return stText;
        }
        #endregion
        #region 取消ボタンクリック処理
        /// <summary>
        /// 取消ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelIntermission_Click(object sender, RoutedEventArgs e)
        {
            // Closing with false leaves txtIntermissionStart and txtIntermissionEnd exactly as the
            // caller set them, since only the save path writes them.
            DialogResult                            = false;
            this.Close();
        }
        #endregion
    }
}
