/*
 * Main window of the designer: the local definitions (ImageDb), the sheets of the open definition
 * (TopReport) and the clusters of the chosen sheet. A definition is opened from the local database
 * or a definition file (BlankReportFile) or made from PDF pages or an Excel form definition, and saved to
 * the local database, a definition file or the server. Each dialog is opened from the menu of the
 * thing its inputs come from (definition, sheet, cluster) and its result is written back there.
 * Holds the captions (La), the "convert to xlsx" choice of the Excel import (cbxChangeXlsx) and the
 * EdgeOCR view models of the open definition (ViewModel).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ConMasClient.Common;
using ConMasClient.ViewModels;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using LibConMas;
using LibConMas.ImageDb;
using LibConMas.Imaging;
using LibConMas.Utility;
using Microsoft.Win32;
using TopReport = ConMasClient.Data.TopReport;

namespace ConMasClient
{
	public partial class MainWindow : Window
	{
		public static readonly string Section = "MainWindow";

		public LanguageFile La { get; private set; }

		public MainWindowViewModel ViewModel { get; private set; }

		/// <summary>
		/// 開いている定義
		/// </summary>
		public TopReport TopReport { get; private set; }

		/// <summary>
		/// ログイン画面（サーバーとの通信に使う）
		/// </summary>
		readonly LoginDesigner login;

		/// <summary>
		/// シートごとの背景画像
		/// </summary>
		readonly Dictionary<BlankReport, ConMasImage> images = new Dictionary<BlankReport, ConMasImage>();

		/// <summary>
		/// 開いている定義の音声設定
		/// </summary>
		Grammar grammar = new Grammar();

		string sortId = "update";
		string sortType = "desc";

		public MainWindow() : this(null)
		{
		}

		public MainWindow(LoginDesigner login)
		{
			InitializeComponent();
			this.login = login;
			this.La = new LanguageFile();
			this.ViewModel = new MainWindowViewModel();
			this.ViewModel.MessageBoxShowError = text => Common.MessageBox.Error(text);
		}

		ImageDb ImageDb { get { return Global.Instance.ImageDb; } }

		BlankReport CurrentSheet { get { return lstSheets.SelectedItem as BlankReport; } }

		BlankCluster CurrentCluster { get { return dgClusters.SelectedItem as BlankCluster; } }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.Title = La.LblAppTitle;
			this.cbxChangeXlsx.Content = La.CbxImportDefinitionExcelCom;
			this.cbxChangeXlsx.IsChecked = LibConMasConfig.Instance.ImportDefinitionExcelCom;
			// Excel ライセンスが無い場合は Excel の取り込みを使えない
			this.menuFromExcel.IsEnabled = login != null && login.ExcelLicense;
			RefreshLocalList();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			login?.Dispose();
		}

		#region 定義

		void RefreshLocalList()
		{
			var list = new List<BlankReport>();
			ImageDb.GetBlankReportList(list);
			IEnumerable<BlankReport> sorted = sortId == "name" ? list.OrderBy(br => br.Name)
				: sortId == "regist" ? list.OrderBy(br => br.CreatedTime)
				: sortId == "ID" ? list.OrderBy(br => br.BrId)
				: list.OrderBy(br => br.UpdatedTime);
			lstLocal.ItemsSource = sortType == "desc" ? sorted.Reverse().ToList() : sorted.ToList();
		}

		/// <summary>
		/// シート群を開いている定義にする
		/// </summary>
		void OpenDefinition(IList<BlankReport> sheets, int topId, string name)
		{
			var topReport = new TopReport();
			topReport.TopId = topId;
			topReport.TopName = name;
			topReport.SheetCount = sheets.Count;
			topReport.Sheets.AddRange(sheets);
			this.TopReport = topReport;
			ViewModel.TopReport = topReport;
			lstSheets.ItemsSource = null;
			lstSheets.ItemsSource = topReport.Sheets;
			lstSheets.SelectedIndex = sheets.Count > 0 ? 0 : -1;
		}

		bool HasDefinition()
		{
			if (TopReport == null || CurrentSheet == null)
			{
				Common.MessageBox.Error(La.StatusBarNoTopTitle);
				return false;
			}
			return true;
		}

		private void btnOpenLocal_Click(object sender, RoutedEventArgs e)
		{
			var selected = lstLocal.SelectedItem as BlankReport;
			if (selected == null)
			{
				return;
			}
			var br = ImageDb.GetBlankReport(selected.BrId, true);
			var image = ImageDb.GetOriginalBlankReportImage(br.BrId);
			images[br] = image;
			br.ReportImage = image?.ToBitmapImage();
			OpenDefinition(new List<BlankReport> { br }, br.Def_top_id, br.Name);
		}

		private void btnSortLocal_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new SortListWindow { Owner = this, SortId = sortId, SortType = sortType };
			if (dlg.ShowDialog() == true)
			{
				sortId = dlg.SortId;
				sortType = dlg.SortType;
				RefreshLocalList();
			}
		}

		private void menuOpenFile_Click(object sender, RoutedEventArgs e)
		{
			var dlg = new OpenFileDialog { Filter = "XML|*.xml" };
			if (dlg.ShowDialog(this) != true)
			{
				return;
			}
			var file = BlankReportFile.FromFile(dlg.FileName);
			images[file.BlankReport] = file.Image;
			file.BlankReport.ReportImage = file.Image?.ToBitmapImage();
			OpenDefinition(new List<BlankReport> { file.BlankReport }, file.BlankReport.Def_top_id, file.BlankReport.Name);
		}

		private void menuFromPdf_Click(object sender, RoutedEventArgs e)
		{
			var ofd = new OpenFileDialog { Filter = "PDF|*.pdf" };
			if (ofd.ShowDialog(this) != true)
			{
				return;
			}
			var dlg = new PdfPageSelectorWindow
			{
				Owner = this,
				FileName = ofd.FileName,
				ReportName = Path.GetFileNameWithoutExtension(ofd.FileName),
				reportType = ReportType.Sheet,
			};
			if (dlg.ShowDialog() != true)
			{
				return;
			}
			var sheets = new List<BlankReport>();
			foreach (var page in dlg.Image)
			{
				var br = new BlankReport { Name = dlg.ReportName, SheetNo = sheets.Count + 1, ReportImage = page };
				images[br] = ConMasImage.FromBitmapImage(page);
				sheets.Add(br);
			}
			OpenDefinition(sheets, -1, dlg.ReportName);
		}

		/// <summary>
		/// Excel 帳票定義（コメントでクラスターを指定したブック）から、作業フォルダー（ユーザー設定フォルダーの temp）に
		/// 定義 XML とページ画像を作り、それを開いている定義にする（ブックは定義ファイルとして持つ）
		/// </summary>
		private void menuFromExcel_Click(object sender, RoutedEventArgs e)
		{
			var ofd = new OpenFileDialog { Filter = "Excel|*.xlsx;*.xls" };
			if (ofd.ShowDialog(this) != true)
			{
				return;
			}
			string xlsxFileName, settingXml;
			if (!Common.ExcelProcessor.ExcelProcessorDevExpress.PreProcess(this, ofd.FileName, out xlsxFileName, out settingXml))
			{
				return;
			}
			try
			{
				string outputDirectory = Path.Combine(LibConMas.LibConMas.UserConfigDirectory, "temp");
				var processor = new Common.ExcelProcessor.ExcelProcessorDevExpress(xlsxFileName, outputDirectory);
				// 取り込みの間は進捗を表示する（取り込みは DoEvents で画面を更新しながら進む）
				var progress = new ProgressBarWindow(0) { Owner = this };
				processor.ProgressChanged += (s, args) => progress.ProgressBarChange(args.ProgressPercentage);
				Exception error = null;
				progress.ContentRendered += (s, args) =>
				{
					try
					{
						processor.ProcessExcelFile();
					}
					catch (Exception ex)
					{
						error = ex;
					}
					progress.WindowsClose();
				};
				progress.ShowDialog();
				if (error != null)
				{
					throw error;
				}
				// PDF の取り込みと同じく、ページごとのシート（クラスター付き）を開く
				var read = new LibConMas.ImageDb.TopReport();
				var sheets = processor.ReadResult(read, images);
				sheets.ForEach(sheet => sheet.ReportImage = images[sheet].ToBitmapImage());
				OpenDefinition(sheets, -1, Path.GetFileNameWithoutExtension(ofd.FileName));
				TopReport.DefinitionFileType = read.DefinitionFileType;
				TopReport.DefinitionFileName = read.DefinitionFileName;
				TopReport.DefinitionFileValue = read.DefinitionFileValue;
			}
			catch (Common.ExcelProcessor.ExcelProcessorException ex)
			{
				Common.MessageBox.Error(string.Join("\n", new[] { ex.Code.ToString() }.Concat(ex.Errors)));
			}
			catch (Exception ex)
			{
				Log.Error(Section, "{0}", ex.ToString());
				Common.MessageBox.Error(ex.Message);
			}
		}

		private void menuSaveLocal_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			foreach (var sheet in TopReport.Sheets)
			{
				images.TryGetValue(sheet, out ConMasImage image);
				// 定義ファイルから開いたシートの ID がこのデータベースになければ新規に保存する
				bool stored = sheet.BrId > 0 && ImageDb.GetBlankReport(sheet.BrId, false) != null;
				sheet.BrId = ImageDb.InsertOrUpdateBlankReport(sheet, image, stored, stored);
			}
			RefreshLocalList();
		}

		/// <summary>
		/// シートを定義ファイルへ保存（複数シートは「名称_シート番号.xml」）
		/// </summary>
		List<string> ExportSheets(string fileName)
		{
			var files = new List<string>();
			foreach (var sheet in TopReport.Sheets)
			{
				var path = TopReport.Sheets.Count == 1 ? fileName
					: Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_" + sheet.SheetNo + ".xml");
				images.TryGetValue(sheet, out ConMasImage image);
				new BlankReportFile(sheet, image).Save(path);
				files.Add(path);
			}
			return files;
		}

		private void menuExport_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var dlg = new SaveFileDialog { Filter = "XML|*.xml", FileName = TopReport.TopName };
			if (dlg.ShowDialog(this) == true)
			{
				ExportSheets(dlg.FileName);
			}
		}

		private void menuPublish_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition() || login == null)
			{
				return;
			}
			var dlg = new ApplyPublishingWindow { Owner = this };
			if (dlg.ShowDialog() != true)
			{
				return;
			}
			// シートの背景画像はローカルデータベースから書き出すので、先にローカルに保存する
			menuSaveLocal_Click(sender, e);
			var top = new BlankReport { Name = TopReport.TopName };
			top.Sheets.AddRange(TopReport.Sheets);
			var fileName = Path.Combine(Path.GetTempPath(), "ConMasPublish", (TopReport.TopName ?? "definition") + ".xml");
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			using (var writer = new System.Xml.XmlTextWriter(fileName, System.Text.Encoding.UTF8))
			{
				writer.WriteStartElement("conmas");
				top.Export(ImageDb, writer, ImportCommand.Add, 0);
				writer.WriteEndElement();
			}
			int code = login.Wc.UploadDefinition(fileName, TopReport.TopId.ToString(), true, dlg.Comment);
			if (code != 0)
			{
				Common.MessageBox.Error(La.TitleApplyPublishingWindow, ConMasDesigner.Domain.ValueDefinitions.CommonResource.ExportFailed + " (" + code + ")", 0);
			}
		}

		#endregion

		#region シート

		private void lstSheets_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			dgClusters.ItemsSource = CurrentSheet?.Clusters;
		}

		private void menuSheetInfo_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var sheet = CurrentSheet;
			var dlg = new BlankReportInfo(sheet, TopReport.ReportType, false, false, false)
			{
				Owner = this,
				Sheets = TopReport.Sheets,
				SheetNo = sheet.SheetNo,
			};
			if (dlg.ShowDialog() != true)
			{
				return;
			}
			sheet.Name = dlg.SheetName;
			dlg.Notes.CopyTo(sheet.Notes, 0);
			dlg.NotesName.CopyTo(sheet.NotesName, 0);
			sheet.CopyDisable = dlg.CopyDisable;
			if (dlg.Image != null)
			{
				sheet.ReportImage = dlg.Image;
				sheet.ImportImage = dlg.ImportImage;
				images[sheet] = ConMasImage.FromBitmapImage(dlg.Image);
			}
			lstSheets.Items.Refresh();
		}

		private void menuNotes_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var sheet = CurrentSheet;
			var dlg = new NotesWindow { Owner = this };
			var d = dlg.DetailData;
			d.Code = sheet.Code;
			d.Memo = sheet.Memo;
			d.Notes0 = sheet.Notes[0]; d.Notes1 = sheet.Notes[1]; d.Notes2 = sheet.Notes[2]; d.Notes3 = sheet.Notes[3]; d.Notes4 = sheet.Notes[4];
			d.Notes5 = sheet.Notes[5]; d.Notes6 = sheet.Notes[6]; d.Notes7 = sheet.Notes[7]; d.Notes8 = sheet.Notes[8]; d.Notes9 = sheet.Notes[9];
			if (dlg.ShowDialog() != true)
			{
				return;
			}
			sheet.Code = d.Code;
			sheet.Memo = d.Memo;
			new[] { d.Notes0, d.Notes1, d.Notes2, d.Notes3, d.Notes4, d.Notes5, d.Notes6, d.Notes7, d.Notes8, d.Notes9 }.CopyTo(sheet.Notes, 0);
		}

		private void menuSheetImage_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition() || CurrentSheet.ReportImage == null)
			{
				return;
			}
			new InputReportWindow { Owner = this, TargetImage = CurrentSheet.ReportImage }.ShowDialog();
		}

		private void menuReportImage_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition() || CurrentSheet.BrId <= 0)
			{
				return;
			}
			// 読み取った最新の帳票を表示する
			var reports = new List<LibConMas.ImageDb.Report>();
			ImageDb.GetReports(reports, CurrentSheet.BrId);
			if (reports.Count == 0)
			{
				return;
			}
			new ReportImageWindow { Owner = this, BlankReport = CurrentSheet, Report = new Data.Report(reports.Last()) }.ShowDialog();
		}

		private void menuTableData_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			new TableDataWindow { Owner = this, Tables = TopReport.Tables, TopData = TopReport }.ShowDialog();
		}

		private void menuPin_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition() || CurrentCluster == null)
			{
				return;
			}
			var dlg = new SettingPinClusterWindow
			{
				Owner = this,
				Clusters = TopReport.Sheets.SelectMany(s => s.Clusters).ToList(),
				PinDetails = CurrentCluster.PinDetails,
			};
			dlg.ShowDialog();
			dgClusters.Items.Refresh();
		}

		private void menuGrammar_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var dlg = new SetGrammarWindow { Owner = this, TopReport = TopReport, GrammarData = grammar };
			if (dlg.ShowDialog() == true)
			{
				grammar = dlg.GrammarData;
			}
		}

		private void menuDeviceCodeDivide_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var code = TopReport.DividedDeviceCode;
			int.TryParse(code.DelimiterType, out int delimiterType);
			int.TryParse(code.EncodeType, out int encodeType);
			var dlg = new SettingQrDivideWindow(1) { Owner = this, delimiterType = delimiterType, encodeType = encodeType };
			if (dlg.ShowDialog() == true)
			{
				code.DelimiterType = dlg.delimiterType.ToString();
				code.EncodeType = dlg.encodeType.ToString();
			}
		}

		System.Collections.ObjectModel.ObservableCollection<ToggleSelectLabel> LabelRows()
		{
			return new System.Collections.ObjectModel.ObservableCollection<ToggleSelectLabel>(
				TopReport.Labels.Select(l => new ToggleSelectLabel { Label = l.Name }));
		}

		private void menuLabelDeno_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var dlg = new SelectLabelDenoWindow { Owner = this, GridSelectLabelListDenoList = LabelRows() };
			dlg.ShowDialog();
		}

		private void menuLabelOutside_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var dlg = new SelectLabelOutsideWindow { Owner = this, GridSelectLabelListOutsideList = LabelRows() };
			dlg.ShowDialog();
		}

		private void menuLabelTotal_Click(object sender, RoutedEventArgs e)
		{
			if (!HasDefinition())
			{
				return;
			}
			var dlg = new SelectLabelTotalWindow { Owner = this, GridSelectLabelListTotalList = LabelRows() };
			dlg.ShowDialog();
		}

		#endregion

		#region クラスター

		private void dgClusters_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// EdgeOCR クラスターは読取り条件・配置設定のビューモデルを持つ
			var cluster = CurrentCluster;
			if (cluster == null || cluster.ClusterType != ClusterType.EdgeOCR)
			{
				grpEdgeOCR.Visibility = Visibility.Collapsed;
				return;
			}
			var model = EdgeOCRMethods.ConvertToInputParametersFrom(new EdgeOCRClusterParameter(cluster.InputParameter));
			model.EdgeOCRClusterSetting = EdgeOCRMethods.GetEdgeOCRClusterData(TopReport.EdgeOCRClusters, cluster.SheetNo + 1, cluster.Index);
			model.ClusterTables = EdgeOCRMethods.ConvertClusterTables(TopReport.Tables,
				TopReport.Sheets.ToDictionary(s => s.SheetNo, s => s.Clusters.ToDictionary(c => c.Index)));
			if (login != null)
			{
				model.MasterInfoService = new MasterInfoService(LibConMasConfig.Instance.ServerURL, () => login.Wc,
					() => System.Threading.Tasks.Task.Run(() => UserGroupList()));
			}
			grpEdgeOCR.DataContext = ViewModel.LoadViewModel("EdgeOCR", cluster.SheetNo, cluster.Index, model);
			grpEdgeOCR.Visibility = Visibility.Visible;
		}

		private void btnEdgeOCRApply_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (ViewModel.HasErrors(cluster.SheetNo, cluster.Index) || !ViewModel.CheckTableRelations("EdgeOCR", cluster.SheetNo, cluster.Index))
			{
				Common.MessageBox.Error(ViewModel.GetErrorMessage(cluster.SheetNo, cluster.Index));
				return;
			}
			ViewModel.WriteBackInputsToModel(cluster.SheetNo, cluster.Index);
			var model = (EdgeOCRInputParameterModel)ViewModel.InputParams(cluster.SheetNo, cluster.Index);
			EdgeOCRMethods.UpdateEdgeOcrCluster(model, TopReport.EdgeOCRClusters, cluster.SheetNo + 1, cluster.Index);
			cluster.InputParameter = EdgeOCRMethods.ConvertClusterParametersFrom(model).ParameterText;
			dgClusters.Items.Refresh();
		}

		private void menuChangeName_Click(object sender, RoutedEventArgs e)
		{
			var clusters = dgClusters.SelectedItems.Cast<BlankCluster>().ToList();
			if (!HasDefinition() || clusters.Count == 0)
			{
				return;
			}
			var dlg = new ChangeClusterNameWindow { Owner = this, ChangeClusterName = clusters[0].Name };
			if (dlg.ShowDialog() != true)
			{
				return;
			}
			// 0:インデックス順 1:位置順（上から、左から）
			var ordered = dlg.SortMode == 1 ? clusters.OrderBy(c => c.Top).ThenBy(c => c.Left).ToList() : clusters.OrderBy(c => c.Index).ToList();
			double number = dlg.StartNumber;
			foreach (var cluster in ordered)
			{
				cluster.Name = number < 0 ? dlg.ChangeClusterName : dlg.ChangeClusterName.Replace("{n}", number.ToString());
				number = number < 0 ? number : number + 1;
			}
			dgClusters.Items.Refresh();
		}

		private void menuClusterType_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null)
			{
				return;
			}
			var dlg = new SelectClusterTypeWindow { Owner = this, ClusterType = cluster.ClusterType };
			if (dlg.ShowDialog() == true)
			{
				cluster.ClusterType = dlg.ClusterType;
				dgClusters.Items.Refresh();
			}
		}

		private void menuIntermission_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null || cluster.ClusterType != ClusterType.TimeCalculate)
			{
				return;
			}
			var parameter = new TimeCalculateClusterParameter(cluster.InputParameter);
			var dlg = new IntermissionWindow
			{
				Owner = this,
				txtIntermissionStart = parameter.txtIntermissionStartValue,
				txtIntermissionEnd = parameter.txtIntermissionEndValue,
			};
			if (dlg.ShowDialog() == true)
			{
				parameter.txtIntermissionStartValue = dlg.txtIntermissionStart;
				parameter.txtIntermissionEndValue = dlg.txtIntermissionEnd;
				cluster.InputParameter = parameter.ParameterText;
				dgClusters.Items.Refresh();
			}
		}

		private void menuCalendar_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null)
			{
				return;
			}
			var dlg = new SelectCalendarWindow { Owner = this, SelectDate = cluster.Value };
			if (dlg.ShowDialog() == true)
			{
				cluster.Value = dlg.SelectDate;
				dgClusters.Items.Refresh();
			}
		}

		private void menuMatrixMode_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null || TopReport.Tables.Count == 0)
			{
				return;
			}
			var scandit = TopReport.ScanditClusters.FirstOrDefault(s => s.SheetNo == cluster.SheetNo + 1 && s.ClusterId == cluster.Index);
			if (scandit == null)
			{
				scandit = new ScanditClusterData { SheetNo = cluster.SheetNo + 1, ClusterId = cluster.Index };
				TopReport.ScanditClusters.Add(scandit);
			}
			var dlg = new SettingMatrixModeWindow
			{
				Owner = this,
				Tables = TopReport.Tables,
				TopData = TopReport,
				RepeatingMode = scandit.RepeatingMode,
				MatchingTableNo = scandit.MatchingTableNo,
				OutputTableNo = TopReport.Tables[0].No.ToString(),
				OutputtableNoList = TopReport.Tables.Select(t => t.No).ToList(),
			};
			if (dlg.ShowDialog() == true)
			{
				scandit.OutputTables.Add(dlg.OutputTabelData);
			}
		}

		List<int> UserGroupList()
		{
			login.Wc.Command = "GetUserInfo";
			return login.Wc.RequestUserData();
		}

		private void menuSelectMaster_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null || login == null || cluster.ClusterType != ClusterType.SelectMaster)
			{
				return;
			}
			var parameter = new SelectMasterClusterParameter(cluster.InputParameter);
			int.TryParse(parameter.SelectMasterTableId, out int tableId);
			var dlg = new SelectMasterWindow
			{
				Owner = this,
				txtMasterTableId = string.IsNullOrEmpty(parameter.SelectMasterTableId) ? -99 : tableId,
				txtMasterTableName = parameter.SelectMasterTableName,
				TopId = TopReport.TopId.ToString(),
				UserGroupList = UserGroupList(),
				Wc = login.Wc,
				RequestURL = LibConMasConfig.Instance.ServerURL,
			};
			if (dlg.ShowDialog() == true)
			{
				parameter.SelectMasterTableId = dlg.txtMasterTableId.ToString();
				parameter.SelectMasterTableName = dlg.txtMasterTableName;
				cluster.InputParameter = parameter.ParameterText;
				dgClusters.Items.Refresh();
			}
		}

		private void menuSelectMasterField_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null || login == null || cluster.ClusterType != ClusterType.SelectMaster)
			{
				return;
			}
			var parameter = new SelectMasterClusterParameter(cluster.InputParameter);
			var dlg = new SelectMasterFieldWindow(0)
			{
				Owner = this,
				txtMasterTableId = parameter.SelectMasterTableId,
				txtMasterFieldNo = parameter.SelectMasterFieldNo,
				UserGroupList = UserGroupList(),
				selectClusterName = cluster.Name,
				selectClusterInputParameter = cluster.InputParameter,
				Wc = login.Wc,
				RequestURL = LibConMasConfig.Instance.ServerURL,
			};
			if (dlg.ShowDialog() == true)
			{
				parameter.SelectMasterFieldNo = dlg.selectFieldNo;
				parameter.SelectMasterFieldName = dlg.selectFieldName;
				cluster.InputParameter = parameter.ParameterText;
				dgClusters.Items.Refresh();
			}
		}

		private void menuSelectGatewayField_Click(object sender, RoutedEventArgs e)
		{
			var cluster = CurrentCluster;
			if (!HasDefinition() || cluster == null || cluster.ClusterType != ClusterType.SelectMaster)
			{
				return;
			}
			var parameter = new SelectMasterClusterParameter(cluster.InputParameter);
			var dlg = new SelectMasterGatewayFieldWindow(0)
			{
				Owner = this,
				txtUrl = parameter.URLValue,
				txtToken = parameter.TokenTextValue,
				txtMasterFieldNo = parameter.SelectMasterFieldNo,
				selectClusterName = cluster.Name,
				selectClusterInputParameter = cluster.InputParameter,
				UsedeFieldNoList = new List<string>(),
			};
			if (dlg.ShowDialog() == true)
			{
				parameter.SelectMasterFieldNo = dlg.selectFieldNo;
				parameter.SelectMasterFieldName = dlg.selectFieldName;
				cluster.InputParameter = parameter.ParameterText;
				dgClusters.Items.Refresh();
			}
		}

		#endregion

		#region ツール

		private void menuSetup_Click(object sender, RoutedEventArgs e)
		{
			if (login == null)
			{
				return;
			}
			// ログイン中は接続先を変えない（UrlLock）
			var l = login;
			new SetupWindow(l.serverURL, l.UserId, l.PassWord, l.NameUnique, l.NetworkMessage,
				l.CarbonCopyMessage, l.MoveCopyMessage, l.Expect100Continue, l.ExcelFontCheck,
				l.ExcelInputMessageCheck, l.ChangeNewExcelFunction,
				l.SettingVisible, l.ProxySetting, l.ProxyServerIp, l.ProxyPort, l.ProxyUserId, l.ProxyPassWord, l.RequestTimeout,
				l.UseADAuthentication, l.UseMEIDAuthentication, l.ScanLimitedLicense, l.EdgeOcrLimitedLicense, true)
			{
				Owner = this,
				firstSetting = false,
			}.ShowDialog();
		}

		private void menuAbout_Click(object sender, RoutedEventArgs e)
		{
			new AboutWindow { Owner = this }.ShowDialog();
		}

		#endregion
	}
}
