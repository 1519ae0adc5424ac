/*
 * Holds a set of localized button captions for the dialog and, after the dialog closes, the
 * pressed button's caption index in Result. The static properties read captions from a new
 * LanguageFile on every access and return a new object each time, so a result never carries over
 * between dialogs. The boolean properties interpret Result by position only, without checking
 * which set is in use.
 */
using LibConMas;
using System.Windows;
using System.Windows.Controls;

namespace ConMasClient.Common
{
    /// <summary>
    /// ダイアログボタンボタン情報
    /// </summary>
    public class MessageBoxButtons
    {
        /// <summary>
        /// Captions stays null with this constructor, so it must be set before Show or Cancel read
        /// its length.
        /// </summary>
        public MessageBoxButtons() { }

        public MessageBoxButtons(string[] captions)
        {
            Captions = captions;
        }

        /// <summary>
        /// ボタンのキャプション
        /// 配列数で表示されるボタンが変わる
        /// [0]OKのみ
        /// [0][1]はい、いいえ、OK、キャンセルなど
        /// [0][1][2]全てはい、はい、キャンセルなど
        /// </summary>
        public string[] Captions { get; set; }

        /// <summary>
        /// ダイアログ結果
        /// ボタン番号
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// OK
        /// </summary>
        public bool Ok
        {
            // Ok and Yes both test index 0, so they read the same for any set.
            get { return (Result == 0); }
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        public bool Cancel
        {
            // Cancel means the last caption: index 1 for two captions and 2 for three. For a
            // Yes/No set this makes Cancel true whenever No was chosen, and for OK alone it equals
            // Ok.
            get { return (Result == (Captions.Length -1)); }
        }

        /// <summary>
        /// はい
        /// </summary>
        public bool Yes
        {
            get { return (Result == 0); }
        }

        /// <summary>
        /// いいえ
        /// </summary>
        public bool No
        {
            get { return (Result == 1); }
        }

        public bool AllYes
        {
            // Index 2 is All Yes only in the Yes/No/All Yes set; in the Yes/No/Cancel set it is
            // the Cancel button.
            get { return (Result == 2); }
        }
        /// <summary>
        /// OKのみ
        /// </summary>
        public static MessageBoxButtons ButtonsOk
        {
            get
            {
                // Each getter reads captions from a new LanguageFile at the moment of access.
                string msgOk = new LanguageFile().MsgOk;
                string[] ss = { msgOk };
                return new MessageBoxButtons(ss);
            }
        }

        /// <summary>
        /// OK・キャンセル
        /// </summary>
        public static MessageBoxButtons ButtonsOkCancel
        {
            get
            {
                LanguageFile langFile = new LanguageFile();
                string msgOk = langFile.MsgOk;
                string msgCancel = langFile.MsgCancel;
                string[] ss = { msgOk, msgCancel };
                return new MessageBoxButtons(ss);

            }
        }

        /// <summary>
        /// はい・いいえ
        /// </summary>
        public static MessageBoxButtons ButtonsYesNo
        {
            get
            {
                LanguageFile langFile = new LanguageFile();
                string msgYes = langFile.MsgYes;
                string msgNo = langFile.MsgNo;
                string[] ss = { msgYes, msgNo };
                return new MessageBoxButtons(ss);

            }
        }

        /// <summary>
        /// はい・いいえ・キャンセル
        /// </summary>
        public static MessageBoxButtons ButtonsYesNoCancel
        {
            get
            {
                LanguageFile langFile = new LanguageFile();
                string msgYes = langFile.MsgYes;
                string msgNo = langFile.MsgNo;
                string msgCancel = langFile.MsgCancel;
                // This order fixes the Result values: Yes 0, No 1, Cancel 2.
                string[] ss = { msgYes, msgNo, msgCancel };
                return new MessageBoxButtons(ss);
            }
        }

        /// <summary>
        /// はい・いいえ・全てはい
        /// </summary>
        public static MessageBoxButtons ButtonsYesNoAllYes
        {
            get
            {
                LanguageFile langFile = new LanguageFile();
                string msgYes = langFile.MsgYes;
                string msgNo = langFile.MsgNo;
                string msgAllYes = langFile.MsgAllYes;
                // This order gives Yes 0, No 1 and All Yes 2, which the Yes, No and AllYes
                // properties rely on.
                string[] ss = { msgYes, msgNo, msgAllYes };
                return new MessageBoxButtons(ss);
            }
        }
    }
}
