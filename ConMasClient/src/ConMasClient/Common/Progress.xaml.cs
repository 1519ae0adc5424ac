/*
 * Shows a busy overlay with a message on top of a Grid and disables the Grid while work runs.
 * Start adds this control to the Grid across every row and column and remembers the Grid. End or
 * Error removes the control, re-enables the Grid and forgets it, and Progressing reports whether a
 * Grid is held. Message can be read or written from any thread because it goes through the
 * control's Dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConMasClient.Common
{
    /// <summary>
    /// Progress.xaml の相互作用ロジック
    /// </summary>
    public partial class Progress : UserControl
    {
        private Grid owner;

        #region メソッド

        #region コンストラクタ
        public Progress()
        {
            InitializeComponent();
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
        }
        #endregion

        #region 進行中かどうか
        /// <summary>
        /// 進行中かどうか
        /// </summary>
        public bool Progressing
        {
            get { return owner != null; }
        }
        #endregion

        #region 開始

        /// <summary>
        /// 開始
        /// </summary>
        /// <param name="owner">プログレスの表示先グリッド</param>
        public void Start(Grid owner, string message)
        {
            // Grid changes run on the Grid's own dispatcher, so Start can be called from a worker
            // thread. Invoke waits for the delegate, so the owner field is set only after the
            // overlay is in place.
            owner.Dispatcher.Invoke(delegate
            {
                owner.IsEnabled = false;
                labelMessage.Content = message;
                Grid.SetColumn(this, 0);
                Grid.SetRow(this, 0);
                if (0 < owner.RowDefinitions.Count)
                {
                    // Spanning all defined rows and columns lets the overlay cover the whole Grid.
                    // A Grid with no definitions has one implicit cell, so it needs no span.
                    Grid.SetRowSpan(this, owner.RowDefinitions.Count);
                }
                if (0 < owner.ColumnDefinitions.Count)
                {
                    Grid.SetColumnSpan(this, owner.ColumnDefinitions.Count);
                }
                // A control can have only one parent, so End or Error must run before Start is
                // used again.
                owner.Children.Add(this);
                owner.Cursor = Cursors.Wait;
            });
            this.owner = owner;
        }

        #endregion

        #region エラー

        public void Error(string msg)
        {
            // The error dialog is modal, so the overlay and the disabled Grid stay until the user
            // closes it. Unlike Start, this changes the Grid without Dispatcher.Invoke, so it must
            // be called on the Grid's thread.
            MessageBox.Error(msg);

            if (owner == null)
            {
                return;
            }
            owner.IsEnabled = true;
            owner.Children.Remove(this);
            owner.Cursor = Cursors.Arrow;
            owner = null;
        }

        #endregion

        #region 終了

        public void End()
        {
            // Returns early when no Start is active, so repeated End or Error calls do nothing.
            if (owner == null)
            {
                return;
            }
            owner.IsEnabled = true;
            owner.Children.Remove(this);
            owner.Cursor = Cursors.Arrow;
            owner = null;
        }

        #endregion

        #region 表示メッセージ
        /// <summary>
        /// 表示メッセージ
        /// </summary>
        public object Message
        {
            get
            {
                object output = "";
                this.Dispatcher.Invoke(delegate { output = labelMessage.Content; });
                return output;
            }
            set
            {
                this.Dispatcher.Invoke(delegate { labelMessage.Content = value; });
            }
        }
        #endregion

        #endregion
    }
}
