/*
 * Shows a form's code, memo and note values in a dialog whose text boxes bind to a Data object.
 * The constructor creates DetailData and makes it the inner grid's DataContext. Values placed in
 * it appear in the boxes, and edits flow back into it through WPF's default two-way TextBox
 * binding when a box loses focus. On load, each note label takes its name from Global and every
 * text box takes the configured text font. OK only closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using ConMasClient.Common;

namespace ConMasClient
{
	/// <summary>
	/// Interaction logic for NotesWindow.xaml
	/// </summary>
	public partial class NotesWindow : Window
	{
		/// <summary>
		/// Each setter stores the value and raises PropertyChanged with the property's own name,
		/// which lets a value set after binding reach the matching text box.
		/// </summary>
		public class Data : System.ComponentModel.INotifyPropertyChanged
		{
			public string Code {
				get { return code; }
				set {
					code = value;
					OnPropertyChanged("Code");
				}
			}

			public string Memo {
				get { return memo; }
				set {
					memo = value;
					OnPropertyChanged("Memo");
				}
			}

			public string Notes0 {
				get {	return notes[0];	}
				set {
					notes[0] = value;
					OnPropertyChanged("Notes0");
				}
			}
			public string Notes1 {
				get { return notes[1];	}
				set {
					notes[1] = value;
					OnPropertyChanged("Notes1");
				}
			}
			public string Notes2 {
				get { return notes[2]; }
				set {
					notes[2] = value;
					OnPropertyChanged("Notes2");
				}
			}
			public string Notes3 {
				get { return notes[3]; }
				set {
					notes[3] = value;
					OnPropertyChanged("Notes3");
				}
			}
			public string Notes4 {
				get { return notes[4]; }
				set {
					notes[4] = value;
					OnPropertyChanged("Notes4");
				}
			}
			public string Notes5 {
				get { return notes[5]; }
				set {
					notes[5] = value;
					OnPropertyChanged("Notes5");
				}
			}
			public string Notes6 {
				get { return notes[6]; }
				set {
					notes[6] = value;
					OnPropertyChanged("Notes6");
				}
			}
			public string Notes7 {
				get { return notes[7]; }
				set {
					notes[7] = value;
					OnPropertyChanged("Notes7");
				}
			}
			public string Notes8 {
				get { return notes[8]; }
				set {
					notes[8] = value;
					OnPropertyChanged("Notes8");
				}
			}
			public string Notes9 {
				get { return notes[9]; }
				set {
					notes[9] = value;
					OnPropertyChanged("Notes9");
				}
			}

			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

			protected virtual void OnPropertyChanged(string propertyName)
			{
				// Copying the event to a local means the null check and the call see the same
				// delegate list.
				var handler = PropertyChanged;
				if (handler != null)
					handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}

			string code = "";
			string memo = "";
			/// <summary>
			/// Notes0 to Notes9 index this array directly, so it needs at least ten slots; its
			/// entries start as null while code and memo start empty.
			/// </summary>
			string[] notes = new string[LibConMas.ImageDb.BlankReport.NotesCount];
		}

		public Data DetailData {	get;	set;	}

		public NotesWindow()
		{
			this.InitializeComponent();

			DetailData = new Data();
			// Only the inner grid gets this context, so all the bound text boxes resolve against
			// DetailData.
			grid.DataContext = DetailData;
		}

		private void buttonOk_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			var global = Global.Instance;
			// Label i names note i, matching the textBoxNote i bound to Notes i.
			labelNote0.Content = global.GetBlankReportNoteName(0);
			labelNote1.Content = global.GetBlankReportNoteName(1);
			labelNote2.Content = global.GetBlankReportNoteName(2);
			labelNote3.Content = global.GetBlankReportNoteName(3);
			labelNote4.Content = global.GetBlankReportNoteName(4);
			labelNote5.Content = global.GetBlankReportNoteName(5);
			labelNote6.Content = global.GetBlankReportNoteName(6);
			labelNote7.Content = global.GetBlankReportNoteName(7);
			labelNote8.Content = global.GetBlankReportNoteName(8);
			labelNote9.Content = global.GetBlankReportNoteName(9);

			// Only TextBox children of the inner grid get the configured font and size; the labels
			// keep the default.
			var font = Config.Instance.TextViewFont;
			var fontFamily = new System.Windows.Media.FontFamily(font.Name);
			foreach (var child in grid.Children) {
				var textBox = child as TextBox;
				if (textBox != null) {
					textBox.FontFamily = fontFamily;
					textBox.FontSize = font.Size;
				}
			}
		}
	}

}
