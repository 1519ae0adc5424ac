/*
 * Shows a modal text prompt: the caller sets Message for the label and Prompt for the starting
 * text, opens it as a dialog, and reads Prompt back when the result is true. OK keeps the window
 * open and shows an error while the text is empty, unless AcceptEmpty has been set. Cancel always
 * closes with false.
 */
using System.Windows;
using System.Windows.Controls;
using LibConMas;

namespace ConMasClient.Common
{
	/// <summary>
	/// PromptWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class PromptWindow : Window
	{
		LanguageFile La = new LanguageFile();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PromptWindow()
		{
			InitializeComponent();
			AcceptEmpty = false;

			// Button captions come from the language file at construction, because the XAML leaves
			// both buttons without content.
			btnPromptOk.Content = La.BtnPromptOk;
			btnPromptCancel.Content = La.BtnPromptCancel;
		}

		/// <summary>
		/// 空入力を許可する
		/// </summary>
		public bool AcceptEmpty
		{
			get;
			set;
		}

		/// <summary>
		/// プロンプト文字列
		/// </summary>
		public string Prompt
		{
			get { return xamTextEditorPrompt.Text; }
			set { xamTextEditorPrompt.Text = value; }
		}

		/// <summary>
		/// コメント文字列
		/// </summary>
		public string Message
		{
			get { return labelMessage.Content.ToString(); }
			set { labelMessage.Content = value; }
		}

		/// <summary>
		/// おっけーボタンクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOk_Click(object sender, RoutedEventArgs e)
		{
			// Only an exactly empty string is refused; text of spaces alone passes. Returning
			// without setting DialogResult keeps the dialog open.
			if (Prompt == "" && !AcceptEmpty)
			{
				MessageBox.Error("内容が入力されていません。");
				return;
			}
			this.DialogResult = true;
		}

		/// <summary>
		/// キャンセルボタンクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
	}
}
