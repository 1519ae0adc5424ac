/*
 * Gives a WPF DataGrid text column an editing TextBox that accepts only digit keys and a few
 * control keys. It can also cap the length and, in numeric mode, right-align the text and strip a
 * leading zero. GenerateEditingElement attaches four handlers to each new editor, and the Unloaded
 * handler detaches all four so that editors the grid drops do not keep them. Text that reaches the
 * box without passing the key filter, or that does not parse as an int, is cleared when the box
 * loses keyboard focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConMasClient.Controls
{
    public class DataGridNumberColumn : DataGridTextColumn
    {
        public DataGridNumberColumn()
        {
            // Zero means no length cap, because GenerateEditingElement applies MaxLength only when
            // it is positive.
            MaxLength = 0;
            IsNumeric = false;
        }
        public int MaxLength { get; set; }
        public bool IsNumeric { get; set; }
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            TextBox tb = (TextBox)base.GenerateEditingElement(cell, dataItem);
            // LostFocusイベントが行われないでセルで変更がされていた場合のDataGridEditEndingEventArgs対応
            tb.KeyDown += textBox_KeyDown;
            tb.TextChanged += textBox_TextChanged;
            tb.LostKeyboardFocus += textBox_LostKeyboardFocus;
            tb.Unloaded += textBox_Unloaded;

            if (MaxLength > 0)
            {
                tb.MaxLength = MaxLength; //最大桁数
            }
            if (IsNumeric)
            {
                tb.TextAlignment = TextAlignment.Right;  //右寄せ
            }

            return tb;
        }
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null) return;

            //数値入力で1文字以上かつ先頭が0の場合は0を取り除く
            if (IsNumeric && tb.Text.Length > 1 && tb.Text.Substring(0, 1) == "0")
            {
                var selectionPos = tb.SelectionStart;
                tb.Text = tb.Text.Substring(1);

                // The caret position is put back only when it was past the first character.
                if (selectionPos > 1)
                {
                    tb.SelectionStart = selectionPos;
                }
            }
        }

        private void textBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null) return;

            if (string.IsNullOrEmpty(tb.Text.Trim())) return;

            int intValue;
            // Blank text is left as is; anything else must parse as an int, so "99999999999",
            // which overflows int, is cleared.
            if (!int.TryParse(tb.Text.Trim(), out intValue))
            {
                tb.Clear();
            }
        }

        private void textBox_Unloaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null) return;

            tb.KeyDown -= textBox_KeyDown;
            tb.TextChanged -= textBox_TextChanged;
            tb.LostKeyboardFocus -= textBox_LostKeyboardFocus;
            tb.Unloaded -= textBox_Unloaded;
        }

        /// <summary>
        /// KeyDownハンドラ、キー入力チェック
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox == false) return;

            //テンキー含む数字キーの場合（0-9）
            if ((Key.D0 <= e.Key && e.Key <= Key.D9) || (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9))
            {
                // Modifiers must equal Shift exactly, so Shift with a digit is blocked while a
                // digit with other modifier combinations still passes.
                if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    e.Handled = true; //Shift + number key do not allowed
                }
                else
                {
                    e.Handled = false; //Allowed
                }
                return;
            }

            //制御キー
            //Delete	0x2E	Delete key
            //BackSpace	0x08	Backspace key
            //Tab	0x09	Tab key
            //Enter	0x0D	Enter key
            if (Key.Delete == e.Key || Key.Back == e.Key || Key.Tab == e.Key || Key.Return == e.Key)
            {
                e.Handled = false; //Allowed
                return;
            }

            // Other チェックOKでなかったらKeyDown処理しない
            e.Handled = true;
        }
    }
}
