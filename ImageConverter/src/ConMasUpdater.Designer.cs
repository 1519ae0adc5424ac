namespace ImageConverter
{
    // コントロールのフィールドは ConMasUpdater.cs で宣言済み。ここでは生成・配置とイベントの接続のみを行う。
    public partial class ConMasUpdater
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.userPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.hostName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.portNoText = new System.Windows.Forms.TextBox();
            this.databaseLabel = new System.Windows.Forms.Label();
            this.databaseText = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.UserIdText = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.installFolderText = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.progressName = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.countLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.totalLabel = new System.Windows.Forms.Label();
            this.baseCountLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.baseTotalLabel = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.step2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.userPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // userPanel（接続先とインストールフォルダの入力）
            //
            this.userPanel.Controls.Add(this.label4);
            this.userPanel.Controls.Add(this.hostName);
            this.userPanel.Controls.Add(this.label5);
            this.userPanel.Controls.Add(this.portNoText);
            this.userPanel.Controls.Add(this.databaseLabel);
            this.userPanel.Controls.Add(this.databaseText);
            this.userPanel.Controls.Add(this.label6);
            this.userPanel.Controls.Add(this.UserIdText);
            this.userPanel.Controls.Add(this.passwordLabel);
            this.userPanel.Controls.Add(this.passwordText);
            this.userPanel.Controls.Add(this.label3);
            this.userPanel.Controls.Add(this.installFolderText);
            this.userPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.userPanel.Location = new System.Drawing.Point(0, 0);
            this.userPanel.Name = "userPanel";
            this.userPanel.Size = new System.Drawing.Size(504, 180);
            this.userPanel.TabIndex = 0;
            this.SetRow(this.label4, this.hostName, "ホスト名", "127.0.0.1", 0);
            this.SetRow(this.label5, this.portNoText, "ポート番号", "5432", 1);
            this.SetRow(this.databaseLabel, this.databaseText, "データベース", string.Empty, 2);
            this.SetRow(this.label6, this.UserIdText, "ユーザーID", string.Empty, 3);
            this.SetRow(this.passwordLabel, this.passwordText, "パスワード", string.Empty, 4);
            this.SetRow(this.label3, this.installFolderText, "インストールフォルダ", string.Empty, 5);
            this.passwordText.UseSystemPasswordChar = true;
            this.installFolderText.Width = 340;
            //
            // groupBox1（進捗）
            //
            this.groupBox1.Controls.Add(this.progressName);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Controls.Add(this.countLabel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.totalLabel);
            this.groupBox1.Controls.Add(this.baseCountLabel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.baseTotalLabel);
            this.groupBox1.Location = new System.Drawing.Point(12, 186);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 90);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "進捗";
            this.progressName.AutoSize = true;
            this.progressName.Location = new System.Drawing.Point(12, 20);
            this.progressName.Name = "progressName";
            this.progressBar1.Location = new System.Drawing.Point(12, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(340, 20);
            this.countLabel.Location = new System.Drawing.Point(360, 42);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(45, 16);
            this.countLabel.Text = "0";
            this.countLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label1.Location = new System.Drawing.Point(405, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(12, 16);
            this.label1.Text = "/";
            this.totalLabel.Location = new System.Drawing.Point(417, 42);
            this.totalLabel.Name = "totalLabel";
            this.totalLabel.Size = new System.Drawing.Size(45, 16);
            this.totalLabel.Text = "0";
            this.baseCountLabel.Location = new System.Drawing.Point(360, 64);
            this.baseCountLabel.Name = "baseCountLabel";
            this.baseCountLabel.Size = new System.Drawing.Size(45, 16);
            this.baseCountLabel.Text = "0";
            this.baseCountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label2.Location = new System.Drawing.Point(405, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 16);
            this.label2.Text = "/";
            this.baseTotalLabel.Location = new System.Drawing.Point(417, 64);
            this.baseTotalLabel.Name = "baseTotalLabel";
            this.baseTotalLabel.Size = new System.Drawing.Size(45, 16);
            this.baseTotalLabel.Text = "0";
            //
            // panelButtons
            //
            this.panelButtons.Controls.Add(this.step2);
            this.panelButtons.Controls.Add(this.button1);
            this.panelButtons.Controls.Add(this.button2);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(504, 44);
            this.panelButtons.TabIndex = 2;
            this.step2.Location = new System.Drawing.Point(392, 8);
            this.step2.Name = "step2";
            this.step2.Size = new System.Drawing.Size(100, 28);
            this.step2.TabIndex = 0;
            this.step2.Text = "実行";
            this.step2.UseVisualStyleBackColor = true;
            this.step2.Click += new System.EventHandler(this.convert_Click);
            // button1・button2 は処理が割り当てられていないため表示しない。
            this.button1.Name = "button1";
            this.button1.Visible = false;
            this.button2.Name = "button2";
            this.button2.Visible = false;
            //
            // ConMasUpdater
            //
            this.AcceptButton = this.step2;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 326);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.userPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ConMasUpdater";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ConMasUpdater";
            this.userPanel.ResumeLayout(false);
            this.userPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 入力欄の1行（ラベルとテキストボックス）を配置します。
        /// </summary>
        private void SetRow(System.Windows.Forms.Label label, System.Windows.Forms.TextBox text, string caption, string value, int row)
        {
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(12, 15 + row * 27);
            label.Text = caption;
            text.Location = new System.Drawing.Point(140, 12 + row * 27);
            text.Size = new System.Drawing.Size(200, 19);
            text.TabIndex = row;
            text.Text = value;
        }
    }
}
