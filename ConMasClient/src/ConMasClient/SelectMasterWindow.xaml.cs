/*
 * Lets the user pick exactly one master table from the server and returns it through public
 * properties, along with a flag that says whether its fields match a master chosen earlier. The
 * caller fills txtMasterTableId, txtMasterKey, TopId, UserGroupList, Wc and RequestURL before
 * showing the window. On load, and on each Common or Report toggle, CreateDataList copies those
 * inputs into static fields, downloads the master list and the label list, filters both by user
 * group and binds a label tree. Picking a tree node fills the grid, clicking the check column
 * marks one master, and saving validates the choice and compares field layouts. Most working state
 * is static, so every instance shares it and each load rebuilds it.
 */
namespace ConMasClient
{
	using ConMasClient.Common;

	using LibConMas.ImageDb;
	using LibConMas.Utility;

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Media.Imaging;
	using System.Xml.Linq;

	using MessageBox = ConMasClient.Common.MessageBox;

	/// <summary>
	/// SelectMasterWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class SelectMasterWindow : Window
	{
		/// <summary>
		/// ファイル名
		/// </summary>
		public static readonly string Section = "SelectMasterWindow";

		/// <summary>
		/// 言語
		/// </summary>
		private LibConMas.LanguageFile La = new LibConMas.LanguageFile();

		/// <summary>
		/// 指定項目選択エンティティコレクション
		/// </summary>
		private static List<SelectMasterListValue> GridMasterTableList;

		/// <summary>
		/// 指定項目選択エンティティコレクション
		/// </summary>
		private static List<SelectMasterListValue> MasterTableAllList;

		/// <summary>
		/// Copy of txtMasterTableId taken by CreateDataList; it decides which row starts checked
		/// when no key was given, and it is the id whose fields GetBeforeField downloads.
		/// </summary>
		private static int FirstSelectMasterId;

		private static string FirstSelectMasterKey;

		/// <summary>
		/// CreateDataList always resets this to an empty string, so in the shown code the "all"
		/// node is the one preselected in the tree.
		/// </summary>
		private static string FirstSelectLabelId;

		/// <summary>
		/// Copy of UserGroupList read by the static filters; a single entry of -999 turns group
		/// filtering off.
		/// </summary>
		private static List<int> FirstUserGroupList;

		private static ConMasWebClient FirstWc;

		private static string FirstRequestURL;

		/// <summary>
		/// Input and output: before showing, -99 means no master was chosen earlier, which skips
		/// the field comparison; after a successful save it holds the chosen master's id.
		/// </summary>
		public int txtMasterTableId { get; set; }

		public string txtMasterKey { get; set; }

		public string txtMasterTableName { get; set; }

		/// <summary>
		/// Passed to GetMasterList when the master list is requested.
		/// </summary>
		public string TopId { get; set; }

		public List<int> UserGroupList { get; set; }

		public ConMasWebClient Wc { get; set; }

		public string RequestURL { get; set; }

		/// <summary>
		/// Result for the caller: true only when an earlier master existed and
		/// CheckBeforeAfterField found the same field count and matching types, false otherwise.
		/// </summary>
		public bool SameFiledType { get; set; }


		/// <summary>
		/// Icon paths indexed by a label's iconId minus one, so iconId 1 uses index 0 and iconId 10
		/// uses index 9.
		/// </summary>
		private static string[] iconsLabel = new string[10]; 
		/// <summary>
		/// Localized texts copied in the constructor so the static CreateTreeData can show them
		/// without the instance La.
		/// </summary>
		private static string CustomMasterMessage21;
		private static string CustomMasterMessage22;
		private static string CustomMasterMessage23;
		private static string CustomMasterMessage24;
		private static string CustomMasterMessage25;
		private static string CustomMasterMessage26;
		private static string stTreeNodeAll;
		private static string stTreeNodeNothing;
		/// <summary>
		/// Field-list replies for the earlier master and the newly chosen master, stored by
		/// GetBeforeField and GetAfterField and read by CheckBeforeAfterField.
		/// </summary>
		private static XElement XmlBeforeField;
		private static XElement XmlAfterField;
		/// <summary>
		/// Set by CreateDataList when an earlier master id was given; the save button compares
		/// fields only when it is true.
		/// </summary>
		private static bool CheckOn;

		public SelectMasterWindow()
		{
			this.InitializeComponent();

			CustomMasterMessage21 = La.CustomMasterMessage21;
			CustomMasterMessage22 = La.CustomMasterMessage22;
			CustomMasterMessage23 = La.CustomMasterMessage23;
			CustomMasterMessage24 = La.CustomMasterMessage24;
			CustomMasterMessage25 = La.CustomMasterMessage25;
			CustomMasterMessage26 = La.CustomMasterMessage26;
			stTreeNodeAll = La.TreeNodeAll;
			stTreeNodeNothing = La.TreeNodeNothing;

			// Columns are built in code so their headers come from La; the check column's header
			// text is what the cell-selection handler compares to detect clicks on that column,
			// and that handler, not the binding alone, keeps a single master checked.
			DataGridCheckBoxColumn ChkParent = new DataGridCheckBoxColumn();
			ChkParent.Header = La.XamDataGridCustomMasterParent1;
			ChkParent.IsReadOnly = false;
			ChkParent.Binding = new Binding("Checked");
			xamDataGridSelectMaster.Columns.Add(ChkParent);

			DataGridTextColumn MasterIdParent = new DataGridTextColumn();
			MasterIdParent.Header = La.XamDataGridCustomMasterParent2;
			MasterIdParent.IsReadOnly = true;
			MasterIdParent.Binding = new Binding("MasterTableId");
			xamDataGridSelectMaster.Columns.Add(MasterIdParent);

			DataGridTextColumn MasterNameParent = new DataGridTextColumn();
			MasterNameParent.Header = La.XamDataGridCustomMasterParent3;
			MasterNameParent.IsReadOnly = true;
			MasterNameParent.Binding = new Binding("MasterTableName");
			xamDataGridSelectMaster.Columns.Add(MasterNameParent);

			DataGridTextColumn MasterKeyParent = new DataGridTextColumn();
			MasterKeyParent.Header = La.XamDataGridCustomMasterParent4;
			MasterKeyParent.IsReadOnly = true;
			MasterKeyParent.Binding = new Binding("Key");
			xamDataGridSelectMaster.Columns.Add(MasterKeyParent);

			DataGridTextColumn MasterMobileSaveParent = new DataGridTextColumn();
			MasterMobileSaveParent.Header = La.XamDataGridCustomMasterParent5;
			MasterMobileSaveParent.IsReadOnly = true;
			MasterMobileSaveParent.Binding = new Binding("MobileSave");
			xamDataGridSelectMaster.Columns.Add(MasterMobileSaveParent);

			DataGridTextColumn MasterExpireParent = new DataGridTextColumn();
			MasterExpireParent.Header = La.XamDataGridCustomMasterParent6;
			MasterExpireParent.IsReadOnly = true;
			MasterExpireParent.Binding = new Binding("Expire");
			xamDataGridSelectMaster.Columns.Add(MasterExpireParent);

			DataGridTextColumn RegistrationDateParent = new DataGridTextColumn();
			RegistrationDateParent.Header = La.XamDataGridCustomMasterParent7;
			RegistrationDateParent.IsReadOnly = true;
			RegistrationDateParent.Binding = new Binding("RegistrationDate");
			xamDataGridSelectMaster.Columns.Add(RegistrationDateParent);

			DataGridTextColumn RegistrationUserParent = new DataGridTextColumn();
			RegistrationUserParent.Header = La.XamDataGridCustomMasterParent8;
			RegistrationUserParent.IsReadOnly = true;
			RegistrationUserParent.Binding = new Binding("RegistrationUser");
			xamDataGridSelectMaster.Columns.Add(RegistrationUserParent);

			DataGridTextColumn LatestUpdateDateParent = new DataGridTextColumn();
			LatestUpdateDateParent.Header = La.XamDataGridCustomMasterParent9;
			LatestUpdateDateParent.IsReadOnly = true;
			LatestUpdateDateParent.Binding = new Binding("LatestUpdateDate");
			xamDataGridSelectMaster.Columns.Add(LatestUpdateDateParent);

			DataGridTextColumn LatestUpdateUserParent = new DataGridTextColumn();
			LatestUpdateUserParent.Header = La.XamDataGridCustomMasterParent10;
			LatestUpdateUserParent.IsReadOnly = true;
			LatestUpdateUserParent.Binding = new Binding("LatestUpdateUser");
			xamDataGridSelectMaster.Columns.Add(LatestUpdateUserParent);

			// The static lists are replaced here, so opening a new window discards the rows of any
			// earlier one.
			GridMasterTableList = new List<SelectMasterListValue>();
			MasterTableAllList = new List<SelectMasterListValue>();

			Wc = new ConMasWebClient();
			FirstWc = new ConMasWebClient();

			iconsLabel[0] = "/ConMasClient;component/Images/label_01_16.png";
			iconsLabel[1] = "/ConMasClient;component/Images/label_02_16.png";
			iconsLabel[2] = "/ConMasClient;component/Images/label_03_16.png";
			iconsLabel[3] = "/ConMasClient;component/Images/label_04_16.png";
			iconsLabel[4] = "/ConMasClient;component/Images/label_05_16.png";
			iconsLabel[5] = "/ConMasClient;component/Images/label_06_16.png";
			iconsLabel[6] = "/ConMasClient;component/Images/label_07_16.png";
			iconsLabel[7] = "/ConMasClient;component/Images/label_08_16.png";
			iconsLabel[8] = "/ConMasClient;component/Images/label_09_16.png";
			iconsLabel[9] = "/ConMasClient;component/Images/label_10_16.png";
		}

		/// <summary>
		/// 言語を反映させる
		/// </summary>
		public void ReflectLanguage()
		{
			// Title and button texts come from La; the toggle buttons keep their XAML captions.
			this.lblSelectMasterTitle.Content = La.LblSelectMasterTitle;
			this.btnSaveSelectMaster.Content = La.BtnSaveSelectMaster;
			this.btnCancelSelectMaster.Content = La.ButtonDialogCancel;
			this.btnTreeClose.Content = La.BtnTreeClose;
			this.btnTreeOpen.Content = La.BtnTreeOpen;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.ReflectLanguage();

			// The wait cursor is always cleared in finally, and any exception from loading is
			// shown, so the window still opens, possibly with an empty tree and grid.
			Mouse.OverrideCursor = Cursors.Wait;

			try
			{
				// Master type 0 is the Common list, matching the Common toggle checked below.
				this.CreateDataList(0);
			}
			catch (Exception ex)
			{
				Mouse.OverrideCursor = null;
				MessageBox.Error(La.CustomMasterMessage14 + "\n" + ex.Message);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
			this.btnCommon.IsChecked = true;
			this.btnReport.IsChecked = false;
		}

		private void CreateDataList(int iMasterType)
		{
			// Copy the caller's inputs into static fields so the static tree builder and later
			// handlers read the same values, even when the user switches between Common and
			// Report.
			FirstSelectMasterId = this.txtMasterTableId;
			FirstSelectMasterKey = this.txtMasterKey;
			FirstSelectLabelId = "";

			// -99 marks that there is no earlier master; otherwise the earlier master's fields are
			// downloaded now for comparison at save time.
			if (this.txtMasterTableId != -99)
			{
				XmlBeforeField = null;
				this.GetBeforeField();
				CheckOn = true;
			}
			else
			{
				CheckOn = false;
			}

			// A new list is built, so later changes to the caller's UserGroupList do not alter the
			// filter.
			FirstUserGroupList = new List<int>();
			foreach (int userGroup in this.UserGroupList)
			{
				FirstUserGroupList.Add(userGroup);
			}

			FirstWc = this.Wc;
			FirstRequestURL = this.RequestURL.Trim();

			List<SelectMasterListValue> MasterTableGetList = new List<SelectMasterListValue>();
			FirstWc.ServerUrl = FirstRequestURL;

			FirstWc.Command = "GetMasterList";
			FirstWc.MasterType = iMasterType.ToString();
			XElement msgMasterTableGetList = FirstWc.GetMasterList(this.TopId);
			// Element("masters") is evaluated as soon as the query is built, so a reply without it
			// throws here and control goes to the catch, which reads error/code.
			try
			{
				var elementList = from elements in msgMasterTableGetList.Element("masters").Elements("master") select elements;
			}
			catch
			{
				// An empty code maps to -1; codes -1 through 5 each show their own localized
				// message with the code appended, and other codes show nothing; a non-numeric code
				// makes Int32.Parse throw out of this method.
				Int32 iRet = -1;
				String sRet = msgMasterTableGetList.Element("error").Element("code").Value;
				if (sRet != "")
				{
					iRet = Int32.Parse(sRet);
				}

				Mouse.OverrideCursor = null;
				if (iRet == -1)
				{
					MessageBox.Error(La.CustomMasterMessage14 + "\n[-1]");
				}
				else if (iRet == 1)
				{
					MessageBox.Error(La.CustomMasterMessage15 + "\n[1]");
				}
				else if (iRet == 2)
				{
					MessageBox.Error(La.CustomMasterMessage16 + "\n[2]");
				}
				else if (iRet == 3)
				{
					MessageBox.Error(La.CustomMasterMessage17 + "\n[3]");
				}
				else if (iRet == 4)
				{
					MessageBox.Error(La.CustomMasterMessage18 + "\n[4]");
				}
				else if (iRet == 5)
				{
					MessageBox.Error(La.CustomMasterMessage19 + "\n[5]");
				}
				MasterTableAllList.Clear();
				GridMasterTableList.Clear();
				this.xamDataGridSelectMaster.ItemsSource = null;
				this.DataContext = new
				{
					TreeData = new List<TreeViewItem>()
				};
				return;
			}
			foreach (XElement msgMasterTableGet in msgMasterTableGetList.Element("masters").Elements("master"))
			{
				SelectMasterListValue addMasterTableGetList = new SelectMasterListValue();
				addMasterTableGetList.MasterTableId = Int32.Parse(msgMasterTableGet.Element("masterId").Value);
				// When the caller gave a key, rows are matched by key only, otherwise by id; so
				// with a key given, a row with the same id but a different key stays unchecked.
				addMasterTableGetList.Key = msgMasterTableGet.Element("key").Value;

				// 新規か、新規以外か
				if (!string.IsNullOrEmpty(FirstSelectMasterKey))
				{
					// KeyIdが一致する場合
					if (FirstSelectMasterKey == addMasterTableGetList.Key)
					{
						addMasterTableGetList.Checked = true;
					}
				}
				else
				{
					// MasterIdが一致する場合
					if (FirstSelectMasterId == addMasterTableGetList.MasterTableId)
					{
						addMasterTableGetList.Checked = true;
					}
				}
				addMasterTableGetList.MasterTableName = msgMasterTableGet.Element("masterName").Value;
				addMasterTableGetList.MasterType = msgMasterTableGet.Element("masterType").Value;
				// Any mobileSave value other than "0", including an empty one, shows as on.
				if (msgMasterTableGet.Element("mobileSave").Value == "0")
				{
					addMasterTableGetList.MobileSave = La.TxtCustomMasterMobileSaveOff;
				}
				else
				{
					addMasterTableGetList.MobileSave = La.TxtCustomMasterMobileSaveOn;
				}
				// An expire date that parses is shown as yyyy/MM/dd; one that does not is logged
				// and the column stays blank.
				if (!string.IsNullOrEmpty(msgMasterTableGet.Element("expire").Value))
				{
					DateTime dt;
					if (DateTime.TryParse(msgMasterTableGet.Element("expire").Value, out dt))
					{
						addMasterTableGetList.Expire = dt.ToString("yyyy/MM/dd");
					}
					else
					{
						LibConMas.Log.Error(Section, "Date format is incorrect.");
					}
				}
				addMasterTableGetList.RegistrationDate = msgMasterTableGet.Element("registTime").Value;
				addMasterTableGetList.RegistrationUser = msgMasterTableGet.Element("registUser").Value;
				addMasterTableGetList.LatestUpdateDate = msgMasterTableGet.Element("updateTime").Value;
				addMasterTableGetList.LatestUpdateUser = msgMasterTableGet.Element("updateUser").Value;

				// Label and group ids are comma lists with empty pieces dropped, so "3,,7" gives
				// "3" and "7".
				if (msgMasterTableGet.Element("labelId").Value != "")
				{
					string[] labels = msgMasterTableGet.Element("labelId").Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string oneLabel in labels)
					{
						if (!string.IsNullOrEmpty(oneLabel))
						{
							addMasterTableGetList.Labels.Add(oneLabel);
						}
					}
				}
				if (msgMasterTableGet.Element("group").Value != "")
				{
					string[] groups = msgMasterTableGet.Element("group").Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string oneGroup in groups)
					{
						if (!string.IsNullOrEmpty(oneGroup))
						{
							addMasterTableGetList.Groups.Add(oneGroup);
						}
					}
				}
				MasterTableGetList.Add(addMasterTableGetList);
			}
			// Group filtering happens before the tree is built, so the grid only ever shows
			// masters that pass this user's group filter.
			this.CreateMasterAllList(MasterTableGetList);

			// Setting a new DataContext replaces the whole tree, which the XAML binds through
			// TreeData.
			List<TreeViewItem> treeData = CreateTreeData(iMasterType);
			
			this.DataContext = new
			{
				TreeData = treeData
			};
		}

		/// <summary>
		/// Downloads the field list of the earlier master into XmlBeforeField; on an error reply it
		/// shows the message and leaves XmlBeforeField unchanged.
		/// </summary>
		private void GetBeforeField()
		{
			// Command is set to "GetMasterList", while the request itself goes through
			// GetMasterFieldList with the earlier id and key.
			this.Wc.ServerUrl = this.RequestURL.Trim();
			this.Wc.Command = "GetMasterList";
			this.Wc.MasterId = FirstSelectMasterId.ToString();
			this.Wc.MasterKey = FirstSelectMasterKey;

			XElement msgMasterTableGetList = this.Wc.GetMasterFieldList();
			try
			{
				var elementList = from elements in msgMasterTableGetList.Element("masters").Elements("master") select elements;
			}
			catch
			{
				Int32 iRet = -1;
				String sRet = msgMasterTableGetList.Element("error").Element("code").Value;
				if (sRet != "")
				{
					iRet = Int32.Parse(sRet);
				}

				Mouse.OverrideCursor = null;
				if (iRet == -1)
				{
					MessageBox.Error(La.CustomMasterMessage14 + "\n[-1]");
				}
				else if (iRet == 1)
				{
					MessageBox.Error(La.CustomMasterMessage15 + "\n[1]");
				}
				else if (iRet == 2)
				{
					MessageBox.Error(La.CustomMasterMessage16 + "\n[2]");
				}
				else if (iRet == 3)
				{
					MessageBox.Error(La.CustomMasterMessage17 + "\n[3]");
				}
				else if (iRet == 4)
				{
					MessageBox.Error(La.CustomMasterMessage18 + "\n[4]");
				}
				else if (iRet == 5)
				{
					MessageBox.Error(La.CustomMasterMessage19 + "\n[5]");
				}
				return;
			}
			XmlBeforeField = msgMasterTableGetList;
		}

		/// <summary>
		/// Same request as GetBeforeField, for the newly chosen id and key; it returns false after
		/// showing the error so the save handler can keep the dialog open.
		/// </summary>
		private bool GetAfterField(int afterId, string afterKey)
		{
			this.Wc.ServerUrl = this.RequestURL.Trim();
			this.Wc.Command = "GetMasterList";
			this.Wc.MasterId = afterId.ToString();
			this.Wc.MasterKey = afterKey;

			XElement msgMasterTableGetList = this.Wc.GetMasterFieldList();
			try
			{
				var elementList = from elements in msgMasterTableGetList.Element("masters").Elements("master") select elements;
			}
			catch
			{
				Int32 iRet = -1;
				String sRet = msgMasterTableGetList.Element("error").Element("code").Value;
				if (sRet != "")
				{
					iRet = Int32.Parse(sRet);
				}

				Mouse.OverrideCursor = null;
				if (iRet == -1)
				{
					MessageBox.Error(La.CustomMasterMessage14 + "\n[-1]");
				}
				else if (iRet == 1)
				{
					MessageBox.Error(La.CustomMasterMessage15 + "\n[1]");
				}
				else if (iRet == 2)
				{
					MessageBox.Error(La.CustomMasterMessage16 + "\n[2]");
				}
				else if (iRet == 3)
				{
					MessageBox.Error(La.CustomMasterMessage17 + "\n[3]");
				}
				else if (iRet == 4)
				{
					MessageBox.Error(La.CustomMasterMessage18 + "\n[4]");
				}
				else if (iRet == 5)
				{
					MessageBox.Error(La.CustomMasterMessage19 + "\n[5]");
				}

				return false;
			}
			XmlAfterField = msgMasterTableGetList;

			return true;
		}

		/// <summary>
		/// Rebuilds MasterTableAllList from the downloaded rows using FirstUserGroupList. With the
		/// single -999 entry every master is kept. Otherwise a master with no groups is kept, and a
		/// master with groups is kept once if any user group matches; for example, user groups 2
		/// and 5 keep a master in groups "5,9" and drop one in "1,3".
		/// </summary>
		private void CreateMasterAllList(List<SelectMasterListValue> MasterTableGetList)
		{
			MasterTableAllList.Clear();
			foreach (SelectMasterListValue master in MasterTableGetList)
			{
				if (FirstUserGroupList.Count == 1 && FirstUserGroupList[0] == -999)
				{
					MasterTableAllList.Add(master);
				}
				else
				{
					if (0 < master.Groups.Count)
					{
						foreach (int userGroup in FirstUserGroupList)
						{
							if (master.Groups.Exists(chi => (chi == userGroup.ToString())))
							{
								MasterTableAllList.Add(master);
								break;
							}
						}
					}
					else
					{
						MasterTableAllList.Add(master);
					}
				}
			}
		}

		/// <summary>
		/// Static, so it works only from the copied static fields. It downloads the labels for the
		/// given master type, filters them by group and sorts them by displayNumber. It returns the
		/// fixed "all" and "no label" nodes followed by one subtree per top-level label, or an
		/// empty list when the label request fails.
		/// </summary>
		private static List<TreeViewItem> CreateTreeData(int iMasterType)
		{
			// ラベルListデータ作成
			List<LocalLabel> LocalLabelList = new List<LocalLabel>();
			List<LabelTreeData> labelList = new List<LabelTreeData>();
			List<TreeViewItem> retList = new List<TreeViewItem>();
			FirstWc.ServerUrl = FirstRequestURL;

			FirstWc.Command = "GetCustomMasterLabel";
			FirstWc.MasterType = iMasterType.ToString();
			XElement ReturnLocalLabelList = FirstWc.GetCustomMasterLabel();
			IEnumerable<XElement> msgLocalLabelList;
			try
			{
				msgLocalLabelList = from elements in ReturnLocalLabelList.Element("localLabels").Elements("localLabel") select elements;
			}
			catch
			{
				Int32 iRet = -1;
				String sRet = ReturnLocalLabelList.Element("error").Element("code").Value;
				if (sRet != "")
				{
					iRet = Int32.Parse(sRet);
				}

				Mouse.OverrideCursor = null;
				if (iRet == -1)
				{
					MessageBox.Error(CustomMasterMessage21 + "\n[-1]");
				}
				else if (iRet == 1)
				{
					MessageBox.Error(CustomMasterMessage22 + "\n[1]");
				}
				else if (iRet == 2)
				{
					MessageBox.Error(CustomMasterMessage23 + "\n[2]");
				}
				else if (iRet == 3)
				{
					MessageBox.Error(CustomMasterMessage24 + "\n[3]");
				}
				else if (iRet == 4)
				{
					MessageBox.Error(CustomMasterMessage25 + "\n[4]");
				}
				else if (iRet == 5)
				{
					MessageBox.Error(CustomMasterMessage26 + "\n[5]");
				}
				return retList;
			}
			foreach (XElement msgData in msgLocalLabelList)
			{
				LocalLabel oneLabel = new LocalLabel();
				oneLabel.labelId = msgData.Element("labelId").Value;
				// A missing or non-positive iconId falls back to 1, the first entry of iconsLabel.
				if (msgData.Element("iconId").Value == "")
				{
					oneLabel.iconId = 1;
				}
				else
				{
					oneLabel.iconId = Int32.Parse(msgData.Element("iconId").Value);
					if (oneLabel.iconId <= 0)
					{
						oneLabel.iconId = 1;
					}
				}
				oneLabel.name = msgData.Element("name").Value;
				oneLabel.group = msgData.Element("group").Value;
				oneLabel.upperLabelId = msgData.Element("upperLabelId").Value;
				// An empty displayNumber becomes -1, so such labels sort ahead of numbered ones.
				if (msgData.Element("displayNumber").Value == "")
				{
					oneLabel.displayNumber = -1;
				}
				else
				{
					oneLabel.displayNumber = Int32.Parse(msgData.Element("displayNumber").Value);
				}

				// Same group rule as CreateMasterAllList, applied to the label's own group list.
				if (FirstUserGroupList.Count == 1 && FirstUserGroupList[0] == -999)
				{
					LocalLabelList.Add(oneLabel);
				}
				else
				{
					// ラベルにグループ指定がある場合
					if (!string.IsNullOrEmpty(oneLabel.group))
					{
						string[] groups = oneLabel.group.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
						bool getflg = false;
						foreach (string group in groups)
						{
							foreach (int userGroup in FirstUserGroupList)
							{
								if (group == userGroup.ToString())
								{
									LocalLabelList.Add(oneLabel);
									getflg = true;
									break;
								}
							}
							if (getflg)
							{
								break;
							}
						}
					}
					// ラベルにグループ指定がない場合
					else
					{
						LocalLabelList.Add(oneLabel);
					}
				}
			}
			// Bubble sort ascending by displayNumber that swaps field values in place; only a
			// strictly smaller number moves up, so equal numbers keep server order. Example: 3,
			// -1, 2 ends as -1, 2, 3.
			if (1 < LocalLabelList.Count)
			{
				//並べ替え
				for (int Label1 = 0; Label1 < LocalLabelList.Count - 1; Label1++)
				{
					for (int Label2 = LocalLabelList.Count - 1; Label2 > Label1; Label2--)
					{
						if (LocalLabelList[Label2].displayNumber < LocalLabelList[Label2 - 1].displayNumber)
						{
							LocalLabel memolabel = new LocalLabel();
							memolabel.labelId = LocalLabelList[Label2].labelId;
							memolabel.iconId = LocalLabelList[Label2].iconId;
							memolabel.name = LocalLabelList[Label2].name;
							memolabel.group = LocalLabelList[Label2].group;
							memolabel.upperLabelId = LocalLabelList[Label2].upperLabelId;
							memolabel.displayNumber = LocalLabelList[Label2].displayNumber;

							LocalLabelList[Label2].labelId = LocalLabelList[Label2 - 1].labelId;
							LocalLabelList[Label2].iconId = LocalLabelList[Label2 - 1].iconId;
							LocalLabelList[Label2].name = LocalLabelList[Label2 - 1].name;
							LocalLabelList[Label2].group = LocalLabelList[Label2 - 1].group;
							LocalLabelList[Label2].upperLabelId = LocalLabelList[Label2 - 1].upperLabelId;
							LocalLabelList[Label2].displayNumber = LocalLabelList[Label2 - 1].displayNumber;

							LocalLabelList[Label2 - 1].labelId = memolabel.labelId;
							LocalLabelList[Label2 - 1].iconId = memolabel.iconId;
							LocalLabelList[Label2 - 1].name = memolabel.name;
							LocalLabelList[Label2 - 1].group = memolabel.group;
							LocalLabelList[Label2 - 1].upperLabelId = memolabel.upperLabelId;
							LocalLabelList[Label2 - 1].displayNumber = memolabel.displayNumber;
						}
					}
				}
			}

			// Labels with an empty upperLabelId are the roots; CreateLabelTreeLoop attaches their
			// children later, and a label whose parent id is not in the filtered list never
			// appears.
			foreach (LocalLabel thisLabel in LocalLabelList)
			{
				if (thisLabel.upperLabelId == "")
				{
					LabelTreeData memoLabel = new LabelTreeData();
					memoLabel.LabelId = thisLabel.labelId;
					memoLabel.Name = thisLabel.name;
					memoLabel.IconId = thisLabel.iconId;
					labelList.Add(memoLabel);
				}
			}

			// 全て追加
			TreeViewItem ti = new TreeViewItem();
			// Uid -99 marks the node that shows every visible master;
			// treeLabel_SelectedItemChanged branches on these Uid values.
			ti.Header = stTreeNodeAll;
			ti.Uid = "-99";
			ti.IsExpanded = true;
			if (FirstSelectLabelId == "")
			{
				ti.IsSelected = true;
			}
			retList.Add(ti);
			// ラベルなし追加
			TreeViewItem tb = new TreeViewItem();
			tb.Header = stTreeNodeNothing;
			// Uid -1 marks the node for masters that carry no label.
			tb.Uid = "-1";
			tb.IsExpanded = true;
			retList.Add(tb);
			// Treeアイテム追加
			foreach (LabelTreeData thisLabel in labelList)
			{
				TreeViewItem parentNode = new TreeViewItem();
				// A label node's Uid is its labelId, which the selection handler compares with
				// each master's Labels.
				parentNode.Header = CreateTreeViewPanel(thisLabel.Name, iconsLabel[thisLabel.IconId - 1]);
				parentNode.Uid = thisLabel.LabelId;
				parentNode.IsExpanded = true;
				if (FirstSelectLabelId == parentNode.Uid)
				{
					parentNode.IsSelected = true;
				}
				LabelTreeData parent = new LabelTreeData();
				parent.LabelId = thisLabel.LabelId;
				parent.Name = thisLabel.Name;
				parent.IconId = thisLabel.IconId;
				retList.Add(CreateLabelTreeLoop(LocalLabelList, parentNode, parent));
			}

			return retList;
		}

		/// <summary>
		/// Depth-first builder: every label whose upperLabelId equals the parent's id becomes a
		/// child node and is recursed into, and the same parent node is returned with its children
		/// filled in; children keep the sorted displayNumber order.
		/// </summary>
		private static TreeViewItem CreateLabelTreeLoop(List<LocalLabel> LocalLabelList, TreeViewItem treeParent, LabelTreeData lblParent)
		{
			foreach (LocalLabel thisLabel in LocalLabelList)
			{
				if (thisLabel.upperLabelId == lblParent.LabelId)
				{
					TreeViewItem childNode = new TreeViewItem();
					childNode.Header = CreateTreeViewPanel(thisLabel.name, iconsLabel[thisLabel.iconId - 1]);
					childNode.Uid = thisLabel.labelId;
					childNode.IsExpanded = true;
					if (FirstSelectLabelId == childNode.Uid)
					{
						childNode.IsSelected = true;
					}
					LabelTreeData child = new LabelTreeData();
					child.LabelId = thisLabel.labelId;
					child.Name = thisLabel.name;
					child.IconId = thisLabel.iconId;

					treeParent.Items.Add(CreateLabelTreeLoop(LocalLabelList, childNode, child));
				}
			}
			return treeParent;
		}

		/// <summary>
		/// Builds a node header of icon followed by name; the icon path is a relative pack path
		/// into this assembly's Images folder.
		/// </summary>
		private static StackPanel CreateTreeViewPanel(string txtLabelName, string txtIconPath)
		{
			var iconPath = txtIconPath;
			Image defaultImageIcon = new Image();
			BitmapImage defaultBitmapIcon = new BitmapImage();
			defaultBitmapIcon.BeginInit();
			defaultBitmapIcon.UriSource = new Uri(iconPath, UriKind.Relative);
			defaultBitmapIcon.EndInit();
			defaultImageIcon.VerticalAlignment = VerticalAlignment.Center;
			defaultImageIcon.Margin = new Thickness(0, 0, 4, 0);
			defaultImageIcon.Source = defaultBitmapIcon;

			TextBlock defaultTextBlock = new TextBlock();
			defaultTextBlock.VerticalAlignment = VerticalAlignment.Center;
			defaultTextBlock.MinWidth = 50;
			defaultTextBlock.Text = txtLabelName;

			return new StackPanel
			{
				Orientation = System.Windows.Controls.Orientation.Horizontal,
				Children = { defaultImageIcon, defaultTextBlock }
			};
		}

		/// <summary>
		/// Refills the grid for the chosen tree node: "-99" shows all visible masters, "-1" those
		/// with no labels, and any other Uid those whose Labels contain that id. The grid rows are
		/// the same objects as MasterTableAllList, so Checked state carries across nodes.
		/// </summary>
		private void treeLabel_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;

				// グリッドデータ作成
				GridMasterTableList.Clear();
				string chooseLabelId = "";
				// If nothing is selected, the cast yields null and the outer catch swallows the
				// exception, leaving the grid unchanged.
				chooseLabelId = (treeLabel.SelectedItem as TreeViewItem).Uid.ToString();
				if (chooseLabelId == "-99")
				{
					// Clearing ItemsSource first makes the grid rebind to the new collection.
					this.xamDataGridSelectMaster.ItemsSource = null;
					this.xamDataGridSelectMaster.ItemsSource = new ObservableCollection<SelectMasterListValue>(MasterTableAllList);
				}
				else if (chooseLabelId == "-1")
				{
					foreach (SelectMasterListValue master in MasterTableAllList)
					{
						if (master.Labels.Count == 0)
						{
							GridMasterTableList.Add(master);
						}
					}
					this.xamDataGridSelectMaster.ItemsSource = new ObservableCollection<SelectMasterListValue>(GridMasterTableList);
				}
				else
				{
					// SerchCheck is cleared on every master first, so each master is added to the
					// grid at most once per selection.
					foreach (SelectMasterListValue master in MasterTableAllList)
					{
						master.SerchCheck = false;
					}
					foreach (SelectMasterListValue master in MasterTableAllList)
					{
						if (!master.SerchCheck)
						{
							foreach (string label in master.Labels)
							{
								if (label == chooseLabelId)
								{
									GridMasterTableList.Add(master);
									master.SerchCheck = true;
								}
							}
						}
					}

					this.xamDataGridSelectMaster.ItemsSource = new ObservableCollection<SelectMasterListValue>(GridMasterTableList);
				}

				// 更新日時で降順ソート
				try
				{
					// The sort goes on the view, not the list, with the latest LatestUpdateDate
					// first; any failure is ignored and the unsorted rows still show.
					ICollectionView cv = CollectionViewSource.GetDefaultView(this.xamDataGridSelectMaster.ItemsSource);
					if (cv != null && cv.CanSort)
					{
						cv.SortDescriptions.Clear();
						cv.SortDescriptions.Add(new SortDescription("LatestUpdateDate", ListSortDirection.Descending));
					}
				}
				catch
				{

				}

				// GridMasterTableList stays empty for the "-99" node, so the checked master is
				// preselected and scrolled to only under "-1" or a label node.
				foreach (SelectMasterListValue master in GridMasterTableList)
				{
					if (master.Checked)
					{
						this.xamDataGridSelectMaster.SelectedItems.Clear();
						this.xamDataGridSelectMaster.SelectedItems.Add(master);
						this.xamDataGridSelectMaster.ScrollIntoView(xamDataGridSelectMaster.SelectedItem);
						break;
					}
				}
			}
			catch
			{
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Depth-first walk over a tree node's descendants that appends every master tagged with
		/// any descendant label to GridMasterTableList; it relies on SerchCheck having been reset
		/// and skips masters already added.
		/// </summary>
		private void CreateListDataLoop(TreeViewItem tree)
		{
			foreach (TreeViewItem childNode in tree.Items)
			{
				string chooseLabelId = childNode.Uid.ToString();
				foreach (SelectMasterListValue master in MasterTableAllList)
				{
					if (!master.SerchCheck)
					{
						foreach (string label in master.Labels)
						{
							if (label == chooseLabelId)
							{
								GridMasterTableList.Add(master);
								master.SerchCheck = true;
							}
						}
					}
				}
				if (0 < childNode.Items.Count)
				{
					CreateListDataLoop(childNode);
				}
			}
		}

		private void btnTreeClose_Clicked(object sender, RoutedEventArgs e)
		{
			this.BatchTreeView(false);
		}
		private void btnTreeOpen_Clicked(object sender, RoutedEventArgs e)
		{
			this.BatchTreeView(true);
		}

		/// <summary>
		/// Expands or collapses every node; the tree's items are the TreeViewItem objects from
		/// CreateTreeData, so they can be set directly.
		/// </summary>
		private void BatchTreeView(bool openClose)
		{
			foreach (TreeViewItem childNode in treeLabel.Items)
			{
				childNode.IsExpanded = openClose;
				if (0 < childNode.Items.Count)
				{
					BatchTreeViewLoop(childNode, openClose);
				}
			}
		}

		private void BatchTreeViewLoop(TreeViewItem tree, bool openClose)
		{
			foreach (TreeViewItem childNode in tree.Items)
			{
				childNode.IsExpanded = openClose;
				if (0 < childNode.Items.Count)
				{
					BatchTreeViewLoop(childNode, openClose);
				}
			}
		}

		/// <summary>
		/// Counts checked masters across the whole filtered list, not just the current grid; the
		/// three output properties are set only when the save succeeds.
		/// </summary>
		private void btnSaveIntermission_Click(object sender, RoutedEventArgs e)
		{
			int chkCnt = 0;
			int checkedId = 0;
			string checkedKey = null;
			string checkedName = null;
			foreach (SelectMasterListValue master in MasterTableAllList)
			{
				if (master.Checked)
				{
					checkedId = master.MasterTableId;
					checkedKey = master.Key;
					checkedName = master.MasterTableName;
					chkCnt++;
				}
			}

			// Zero or several checked masters show an error and keep the dialog open.
			if (chkCnt != 1)
			{
				MessageBox.Error(La.CustomMasterMessage2);
				return;
			}

			// When an earlier master exists, the new master's fields are downloaded and compared;
			// if that download fails, the dialog stays open.
			if (CheckOn)
			{
				if (!this.GetAfterField(checkedId, checkedKey))
				{
					return;
				}

				this.SameFiledType = this.CheckBeforeAfterField();
			}
			else
			{
				this.SameFiledType = false;
			}

			this.txtMasterTableId = checkedId;
			this.txtMasterKey = checkedKey;
			this.txtMasterTableName = checkedName;
			this.DialogResult = true;
			this.Close();
		}

		/// <summary>
		/// Returns true when the field layouts match. Field counts are compared first, each taken
		/// from the last master element of its reply. Then each field of the first new master is
		/// looked up by fieldNo among the first earlier master's fields and must have the same
		/// type; a field number absent from the earlier list does not count as a mismatch. Example:
		/// earlier 1:text, 2:number and new 1:text, 2:date both have two fields, but field 2
		/// differs, so the result is false. Any missing element throws and gives false.
		/// </summary>
		private bool CheckBeforeAfterField()
		{
			try
			{
				var AfterFieldlements = from elements in XmlAfterField.Element("masters").Elements("master") select elements;
				var BeforeFieldlements = from elements in XmlBeforeField.Element("masters").Elements("master") select elements;
				Int32 fieldCntAfter = 0;
				Int32 fieldCntBefore = 0;
				// フィールド数比較
				foreach (XElement aField in AfterFieldlements)
				{
					fieldCntAfter = (from elements in aField.Elements("fields").Elements("field") select elements).Count();
				}
				foreach (XElement bField in BeforeFieldlements)
				{
					fieldCntBefore = (from elements in bField.Elements("fields").Elements("field") select elements).Count();
				}
				if (fieldCntAfter != fieldCntBefore)
				{
					return false;
				}

				// フィールド番号比較
				foreach (XElement aField in AfterFieldlements)
				{
					var aList = from elements in aField.Elements("fields").Elements("field") select elements;
					foreach (XElement aElement in aList)
					{
						foreach (XElement bField in BeforeFieldlements)
						{
							var bList = from elements in bField.Elements("fields").Elements("field") select elements;
							foreach (XElement bElement in bList)
							{
								// A matching fieldNo with the same type ends the search for this
								// field; a different type ends the whole comparison.
								if (aElement.Element("fieldNo").Value == bElement.Element("fieldNo").Value)
								{
									if (aElement.Element("type").Value == bElement.Element("type").Value)
									{
										break;
									}
									else
									{
										return false;
									}
								}
							}
							// Only the first earlier master element is searched.
							break;
						}
					}
					// Only the first new master element is checked.
					break;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		private void btnCancelIntermission_Click(object sender, RoutedEventArgs e)
		{
			// A DialogResult of false tells the caller nothing was chosen.
			this.DialogResult = false;
			this.Close();
		}

		/// <summary>
		/// Reloads the list and tree for master type 0, then sets the toggles so exactly one stays
		/// checked, whatever the click did to the button's own state.
		/// </summary>
		private void btnCommon_Clicked(object sender, RoutedEventArgs e)
		{
			Mouse.OverrideCursor = Cursors.Wait;

			try
			{
				this.CreateDataList(0);
			}
			catch (Exception ex)
			{
				Mouse.OverrideCursor = null;
				MessageBox.Error(La.CustomMasterMessage14 + "\n" + ex.Message);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
			this.btnCommon.IsChecked = true;
			this.btnReport.IsChecked = false;
		}

		/// <summary>
		/// Same as the Common handler, for master type 1.
		/// </summary>
		private void btnReport_Clicked(object sender, RoutedEventArgs e)
		{
			Mouse.OverrideCursor = Cursors.Wait;

			try
			{
				this.CreateDataList(1);
			}
			catch (Exception ex)
			{
				Mouse.OverrideCursor = null;
				MessageBox.Error(La.CustomMasterMessage14 + "\n" + ex.Message);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
			this.btnCommon.IsChecked = false;
			this.btnReport.IsChecked = true;
		}

		/// <summary>
		/// Acts only when the current column is the check column, matched by its localized header.
		/// In the grid, the clicked row's Checked flips and every other row is cleared. Then, in
		/// MasterTableAllList, the clicked master is set and all others are cleared, so masters
		/// outside the current label node cannot stay checked.
		/// </summary>
		private void xamDataGridSelectMaster_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				DataGridColumn dgCol = this.xamDataGridSelectMaster.CurrentColumn;
				if (dgCol != null)
				{
					if (dgCol.Header.ToString() == La.XamDataGridCustomMasterParent1)
					{
						SelectMasterListValue master = this.xamDataGridSelectMaster.SelectedItem as SelectMasterListValue;
						foreach (SelectMasterListValue item in this.xamDataGridSelectMaster.Items)
						{
							if (item == master)
							{
								if (!item.Checked)
								{
									item.Checked = true;
								}
								else
								{
									item.Checked = false;
								}
							}
							else
							{
								item.Checked = false;
							}
						}
						foreach (SelectMasterListValue item in MasterTableAllList)
						{
							if (item == master)
							{
								item.Checked = true;
							}
							else
							{
								item.Checked = false;
							}
						}
						// Redraws the rows so the check column shows the changed values.
						this.xamDataGridSelectMaster.Items.Refresh();
					}
				}
			}
			catch
			{
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}
	}
}
