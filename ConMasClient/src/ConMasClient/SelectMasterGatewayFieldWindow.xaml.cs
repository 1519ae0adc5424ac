/*
 * Lets the user pick one field from an IoT gateway service's field list, optionally narrowed to
 * fields whose type suits a form cluster. The caller sets the URL, token, cluster details and
 * current selection, then shows the window. Window_Loaded copies HideUsedField onto the checkbox,
 * and CreateGridData maps the cluster type to a type string, fetches "/fields" and fills
 * GridFieldTableList. The two grid handlers keep at most one row checked, and the hide checkbox
 * rebuilds the list while keeping the current choice. The OK button writes the checked row back
 * into selectFieldNo and selectFieldName and returns DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using LibConMas;
using LibConMas.ImageDb;
using ConMasClient.Common;
using System.Windows.Data;
using System.Text;
using Codeplex.Data;
using MessageBox = ConMasClient.Common.MessageBox;

namespace ConMasClient
{
    /// <summary>
    /// SelectMasterGatewayFieldWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectMasterGatewayFieldWindow : Window
    {
        /// <summary>
        /// Rows built by CreateGridData. That method only appends, so anything that rebuilds must
        /// clear this list first; the toggle handlers edit these rows and rebind the grid to this
        /// list.
        /// </summary>
        ObservableCollection<SelectFieldListValue> GridFieldTableList;
        private LanguageFile La = new LanguageFile();

        /// <summary>
        /// Base URL of the gateway; "/fields" is appended to it for the request, which is sent with
        /// txtToken.
        /// </summary>
        public string txtUrl { get; set; }
        public string txtToken { get; set; }
        /// <summary>
        /// Field number left out of the list when the cluster rows are enabled and Mode is not 2.
        /// </summary>
        public string txtMasterFieldNo { get; set; }

        /// <summary>
        /// Both input and output. On entry it marks which row starts checked and which used field
        /// stays visible; after OK it holds the chosen field number, with its name in
        /// selectFieldName.
        /// </summary>
        public string selectFieldNo { get; set; }
        public string selectFieldName { get; set; }
        public string selectClusterName { get; set; }
        /// <summary>
        /// CreateGridData compares this with La's item properties to choose the field type the list
        /// is filtered on.
        /// </summary>
        public string selectClusterType { get; set; }
        /// <summary>
        /// Parameter text in "key=value;key=value" form. ParseParameterText reads it only for
        /// select, QR code and calculate clusters in Mode 2.
        /// </summary>
        public string selectClusterInputParameter { get; set; }

        /// <summary>
        /// Field numbers the hide checkbox can remove from the list; null means nothing is hidden.
        /// </summary>
        public List<string> UsedeFieldNoList { get; set; }
        /// <summary>
        /// Starting state of the hide checkbox, set before showing; cbxHideUsedField_Clicked writes
        /// the user's last choice back here.
        /// </summary>
        public bool HideUsedField {  get; set; }
        /// <summary>
        /// 0 hides the cluster rows and 1 or any other value shows them. Mode 2 also uses the wider
        /// type mapping and keeps used fields and the master field in the list.
        /// </summary>
        private int Mode { get; set; }

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because the rows and the grid touched below come
        /// from the XAML. mode sets the title and whether the cluster name and type rows show.
        /// </summary>
        public SelectMasterGatewayFieldWindow(int mode)
        {
            InitializeComponent();
            this.Mode = mode;

            // CreateGridData later checks rowClusterName.IsEnabled, not Mode, to decide whether to
            // filter by type and drop the master field. As a result, mode 0 lists every field
            // unfiltered.
            if (mode == 0)
            {
                rowClusterName.Height = new GridLength(0);
                rowClusterType.Height = new GridLength(0);
                rowClusterName.IsEnabled = false;
                Title = La.LblFieldSettingParent;
            }
            else if (mode == 1)
            {
                rowClusterName.Height = new GridLength(30);
                rowClusterType.Height = new GridLength(30);
                rowClusterName.IsEnabled = true;
                Title = La.LblFieldSettingChild;
            }
            else 
            {
                rowClusterName.Height = new GridLength(30);
                rowClusterType.Height = new GridLength(30);
                rowClusterName.IsEnabled = true;
                Title = La.MenuItemMasterNetwork;
            }

            // Columns are built in code. The grid handlers later compare the checkbox column's
            // header text to tell a click on it from a click on the name column.
            var c0 = new DataGridTextColumn();
            c0.Header = La.XamDataGridCustomMasterChild1;
            c0.IsReadOnly = true;
            c0.Binding = new Binding("FieldName");
            this.xamDataGridSelectField.Columns.Add(c0);

            var c1 = new DataGridCheckBoxColumn();
            c1.Header = La.XamDataGridCustomMasterChild2;
            c1.IsReadOnly = false;
            c1.Binding = new Binding("Checked");
            this.xamDataGridSelectField.Columns.Add(c1);

            this.GridFieldTableList = new ObservableCollection<SelectFieldListValue>();
        }
        #endregion

        /// <summary>
        /// Sets label and button text from La; InitWiondow calls it before the grid is built.
        /// </summary>
        public void ReflectLanguage()
        {
            this.lblClusterName.Content = La.LblClusterNameParam + " : ";
            this.lblClusterType.Content = La.LblClusterTypeField + " : ";
            this.cbxHideUsedField.Content = La.CbxHideUsedField;
            this.btnSaveSelectMaster.Content = La.ButtonDialogOk;
            this.btnCancelSelectMaster.Content = La.ButtonDialogCancel;
        }

        /// <summary>
        /// Fills GridFieldTableList from the gateway and binds the grid. It first turns
        /// selectClusterType into "text", "numeric", "date", "time", "bool" or "image". The type
        /// string is left empty when the cluster rows are disabled, so no type filter applies.
        /// Failures show a message and return early, resetting the cursor on the spot, because
        /// those returns skip the reset at the end.
        /// </summary>
        private void CreateGridData()
        {
            try
            {
                string uiType = "";
                if (this.rowClusterName.IsEnabled)
                {
                    this.txtClusterName.Content = selectClusterName;
                    this.txtClusterType.Content = selectClusterType;
                    this.cbxHideUsedField.Visibility = Visibility.Visible;

                    // Mode 2 maps many more cluster types. Any unlisted type falls back to "text",
                    // so Mode 2 never produces "image".
                    if (Mode == 2)
                    {
                        if (this.selectClusterType == La.ItemKeyboardText || this.selectClusterType == La.ItemHandwriting || this.selectClusterType == La.ItemMultiSelect ||
                           this.selectClusterType == La.ItemMultipleChoiceNumber || this.selectClusterType == La.ItemRegistration || this.selectClusterType == La.ItemLatestUpdate ||
                           this.selectClusterType == La.ItemCodeReader || this.selectClusterType == La.ItemSelectMaster || this.selectClusterType == La.ItemLoginUser)
                        {
                            uiType = "text";
                        }
                        else if (this.selectClusterType == La.ItemInputNumeric ||
                                 this.selectClusterType == La.ItemNumeric || this.selectClusterType == La.ItemNumberHours || this.selectClusterType == La.ItemTimeCalculate)
                        {
                            uiType = "numeric";
                        }
                        else if (this.selectClusterType == La.ItemDate || this.selectClusterType == La.ItemCalendarDate ||
                                 this.selectClusterType == La.ItemRegistrationDate || this.selectClusterType == La.ItemLatestUpdateDate)
                        {
                            uiType = "date";
                        }
                        else if (this.selectClusterType == La.ItemTime)
                        {
                            uiType = "time";
                        }
                        else if (this.selectClusterType == La.ItemCheck)
                        {
                            uiType = "bool";
                        }
                        else if (this.selectClusterType == La.ItemSelect || this.selectClusterType == La.ItemQRCode)
                        {
                            // Select and QR code clusters count as text unless their parameters
                            // contain IsNumeric=1. For example, "IsNumeric=1;Max=9" gives
                            // "numeric".
                            uiType = "text";
                            if (!string.IsNullOrEmpty(selectClusterInputParameter))
                            {
                                var paramDic = this.ParseParameterText(selectClusterInputParameter);
                                foreach (var param in paramDic)
                                {
                                    if (param.Key == "IsNumeric")
                                    {
                                        if (param.Value == "1")
                                        {
                                            uiType = "numeric";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.selectClusterType == La.ItemCalculate)
                        {
                            uiType = "text";
                            if (!string.IsNullOrEmpty(selectClusterInputParameter))
                            {
                                var paramDic = this.ParseParameterText(selectClusterInputParameter);
                                foreach (var param in paramDic)
                                {
                                    if (param.Key == "DataType")
                                    {
                                        if (param.Value == "0") // Numeric
                                        {
                                            uiType = "numeric";
                                        }
                                        else if (param.Value == "1") // DateTime
                                        {
                                            foreach (var dateTimeParam in paramDic)
                                            {
                                                if (dateTimeParam.Key == "DateFormat")
                                                {
                                                    if (dateTimeParam.Value.Contains("H"))
                                                    {
                                                        uiType = "time";
                                                    }
                                                    else
                                                    {
                                                        uiType = "date";
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        else // Text
                                        {
                                            uiType = "text";
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            uiType = "text";
                        }

                        // With the box unchecked, CheckUsedField never hides anything in Mode 2.
                        // Hiding the box also stops the user turning it back on.
                        this.cbxHideUsedField.IsChecked = false;
                        this.cbxHideUsedField.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Outside Mode 2 the mapping is narrower. Image, free text and free draw
                        // clusters give "image", which later turns off the type filter.
                        if (this.selectClusterType == La.ItemKeyboardText || this.selectClusterType == La.ItemHandwriting)
                        {
                            uiType = "text";
                        }
                        else if (this.selectClusterType == La.ItemInputNumeric || this.selectClusterType == La.ItemNumberHours)
                        {
                            uiType = "numeric";
                        }
                        else if (this.selectClusterType == La.ItemDate || this.selectClusterType == La.ItemCalendarDate)
                        {
                            uiType = "date";
                        }
                        else if (this.selectClusterType == La.ItemTime)
                        {
                            uiType = "time";
                        }
                        else if (this.selectClusterType == La.ItemCheck)
                        {
                            uiType = "bool";
                        }
                        else if (this.selectClusterType == La.ItemImage || this.selectClusterType == La.ItemFreeText || this.selectClusterType == La.ItemFreeDraw)
                        {
                            uiType = "image";
                        }
                        else
                        {
                            uiType = "text";
                        }
                    }
                }

                // Get Master
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    var cmd = new GetConMasIoTGatewayCommand(txtUrl + "/fields", txtToken); 
                    var resultString = cmd.Execute().Result;
                    // The response is read as JSON. A value other than "0" in code.result counts
                    // as a service error, and its code and remarks are shown.
                    var json = DynamicJson.Parse(resultString);
                    string result = json.code.result.ToString();
                    if (result != "0")
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Error(La.SelectMasaterMessage37 + "\n\nCode[" + result + "]\n" + json.code.remarks.result);
                        return;
                    }

                    this.txtUpdateDate.Content = "";
                    this.lblSelectMasterName.Content = "";
                    // A field is kept only when its type string equals uiType exactly; an empty
                    // uiType keeps every type.
                    if (uiType != "image")
                    {
                        foreach (var fieldJson in json.fields)
                        {
                            // In Mode 2 the field named by txtMasterFieldNo stays in the list.
                            if (Mode != 2)
                            {
                                if (this.rowClusterName.IsEnabled && fieldJson.no.ToString() == txtMasterFieldNo)
                                {
                                    // non set
                                    continue;
                                }
                            }
                            if (uiType != "")
                            {
                                if (fieldJson.type != uiType)
                                {
                                    // non set
                                    continue;
                                }
                            }
                            var selectFieldValue = new SelectFieldListValue();
                            selectFieldValue.FieldNo = fieldJson.no.ToString();
                            selectFieldValue.FieldName = fieldJson.name;
                            // The row matching the incoming selectFieldNo starts checked; with
                            // selectFieldNo "" or null, no row does.
                            if (selectFieldValue.FieldNo == this.selectFieldNo)
                            {
                                selectFieldValue.Checked = true;
                            }
                            else
                            {
                                selectFieldValue.Checked = false;
                            }
                            // Rows with an empty field number are never added. Used fields are
                            // dropped only while the hide checkbox is on.
                            if (selectFieldValue.FieldNo != "" && CheckUsedField(selectFieldValue.FieldNo) == false)
                            {
                                this.GridFieldTableList.Add(selectFieldValue);
                            }
                        }
                    }
                    else
                    {
                        // Hiden list
                        foreach (var fieldJson in json.fields)
                        {
                            // Image clusters list fields of every type. Only the master field is
                            // left out, and only when the cluster rows are enabled.
                            if (this.rowClusterName.IsEnabled && fieldJson.no.ToString() == txtMasterFieldNo)
                            {
                                // non set
                                continue;
                            }
                            var selectFieldValue = new SelectFieldListValue();
                            selectFieldValue.FieldNo = fieldJson.no.ToString();
                            selectFieldValue.FieldName = fieldJson.name;
                            if (selectFieldValue.FieldNo == this.selectFieldNo)
                            {
                                selectFieldValue.Checked = true;
                            }
                            else
                            {
                                selectFieldValue.Checked = false;
                            }
                            if (selectFieldValue.FieldNo != "" && CheckUsedField(selectFieldValue.FieldNo) == false)
                            {
                                this.GridFieldTableList.Add(selectFieldValue);
                            }
                        }
                    }
                }
                catch
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Error(La.SelectMasaterMessage30);
                    return;
                }

                // The grid starts bound to a new collection filled from GridFieldTableList; the
                // toggle handlers later bind GridFieldTableList itself.
                this.xamDataGridSelectField.ItemsSource = new ObservableCollection<SelectFieldListValue>(this.GridFieldTableList);

            }
            catch
            {
            }
            Mouse.OverrideCursor = null;

        }

        /// <summary>
        /// Returns true when stField should be hidden. That needs the checkbox on, UsedeFieldNoList
        /// not null, stField in that list, and stField not equal to selectFieldNo. Example: list
        /// {"3","5"} with selectFieldNo "5" hides field 3 but keeps 5, so the existing choice is
        /// never removed.
        /// </summary>
        private bool CheckUsedField(string stField)
        {
            var bHiden = false;
            if (this.cbxHideUsedField.IsChecked == true && this.UsedeFieldNoList != null)
            {
                foreach (string stFieldNo in this.UsedeFieldNoList)
                {
                    if (stField != this.selectFieldNo && stField == stFieldNo)
                    {
                        bHiden = true;
                        break;
                    }
                }
            }
            return bHiden;
        }

        #region Events
        // 初期化（通常起動・再表示両方）
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The checkbox must be set before InitWiondow, because CheckUsedField reads it while
            // the grid is built.
            if (this.HideUsedField == true)
            {
                this.cbxHideUsedField.IsChecked = true;
            }
            else
            {
                this.cbxHideUsedField.IsChecked = false;
            }
            InitWiondow();
        }

        private void InitWiondow()
        {
            ReflectLanguage();
            CreateGridData();
        }

        // 保存
        private void btnSaveIntermission_Click(object sender, RoutedEventArgs e)
        {
            // Takes the first checked row in grid order; the toggle handlers keep at most one row
            // checked. With none checked, an error is shown and the window stays open.
            var bSelected = false;
            foreach (var fieldData in (xamDataGridSelectField.Items))
            {
                var fieldRecord = fieldData as SelectFieldListValue;
                if (fieldRecord.Checked == true)
                {
                    this.selectFieldNo = fieldRecord.FieldNo;
                    this.selectFieldName = fieldRecord.FieldName;
                    bSelected = true;
                    break;
                }
            }
            if (bSelected == false)
            {
                MessageBox.Error(La.CustomMasterMessage1);
                return;
            }
            
            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // caller. The caller then reads selectFieldNo and selectFieldName.
            DialogResult = true;
            this.Close();
        }

        // ウィンドウを閉じる
        private void btnCancelIntermission_Click(object sender, RoutedEventArgs e)
        {
            // false tells the caller the selection was not confirmed, so selectFieldNo and
            // selectFieldName are not written here.
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Acts only when the current column is the checkbox column. It flips the selected row's
        /// Checked and clears every other row, so at most one row is checked. Clicking a row that
        /// is already checked leaves none checked.
        /// </summary>
        private void xamDataGridSelectField_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                var xamDataGridSelectColumn = this.xamDataGridSelectField.CurrentColumn;
                if (xamDataGridSelectColumn != null && xamDataGridSelectColumn.Header.ToString() == La.XamDataGridCustomMasterChild2)
                {
                    var rec = this.xamDataGridSelectField.SelectedItem as SelectFieldListValue;
                    if (rec != null)
                    {
                        for (int i = 0; i < this.GridFieldTableList.Count; i++)
                        {
                            if (this.GridFieldTableList[i].FieldNo == rec.FieldNo)
                            {
                                if (this.GridFieldTableList[i].Checked != true)
                                {
                                    this.GridFieldTableList[i].Checked = true;
                                }
                                else
                                {
                                    this.GridFieldTableList[i].Checked = false;
                                }
                            }
                            else
                            {
                                this.GridFieldTableList[i].Checked = false;
                            }
                        }
                        // Setting ItemsSource to null and back makes the grid re-read every row,
                        // so the other rows' cleared checkboxes show their new values.
                        this.xamDataGridSelectField.ItemsSource = null;
                        this.xamDataGridSelectField.ItemsSource = this.GridFieldTableList;
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Records the checked row into selectFieldNo before rebuilding. CreateGridData then checks
        /// it again, and CheckUsedField keeps it visible even if it is a used field. With nothing
        /// checked, selectFieldNo becomes "", so no row is kept or checked.
        /// </summary>
        private void cbxHideUsedField_Clicked(object sender, RoutedEventArgs e)
        {
            var bSelected = false;
            foreach (var fieldData in (xamDataGridSelectField.Items))
            {
                var fieldRecord = fieldData as SelectFieldListValue;
                if (fieldRecord.Checked == true)
                {
                    this.selectFieldNo = fieldRecord.FieldNo;
                    this.selectFieldName = fieldRecord.FieldName;
                    bSelected = true;
                    break;
                }
            }
            if (bSelected == false)
            {
                this.selectFieldNo = "";
            }

            // CreateGridData only appends, so the old rows must go first or every field would
            // appear twice.
            this.GridFieldTableList.Clear();
            this.CreateGridData();
            // Mirrors the checkbox into HideUsedField so the caller can read the user's choice
            // after the window closes.
            if (this.cbxHideUsedField.IsChecked == true)
            {
                this.HideUsedField = true;
            }
            else
            {
                this.HideUsedField = false;
            }
        }
        /// <summary>
        /// Splits text on single ';' into "key=value" items, where ";;" stands for a literal ';',
        /// then splits each item at its first '='. Example: "a=1;;;b=2" gives a="1;" and b="2". A
        /// lone ';' as the last character ends the scan, and the pending item is still added after
        /// the loop.
        /// </summary>
        public Dictionary<string, string> ParseParameterText(string text)
        {
            Dictionary<string, string> paramDict = new Dictionary<string, string>();
            List<string> paramList = new List<string>();
            StringBuilder paramProc = new StringBuilder();

            // split to "key=value";"key=value";...
            for (int i = 0; i < text.Length; i++) // slower than Stirng.Split, but supports ';' escaping as ';;'
            {
                char c = text[i];
                if (c == ';')
                {
                    if (i == text.Length - 1)
                    {       // no more data
                        break;
                    }
                    else if (text[i + 1] == ';')
                    {   // normal ';'
                        paramProc.Append(';');
                        i++;

                    }
                    else
                    {   // end of param
                        paramList.Add(paramProc.ToString());
                        paramProc.Clear();
                    }
                }
                else
                {
                    paramProc.Append(c);
                }
            }
            if (0 < paramProc.Length)
            {
                paramList.Add(paramProc.ToString());
            }

            // split param list to dictionary
            foreach (string param in paramList)
            {
                int seperatorIndex = param.IndexOf('=');
                // Items with no '=' or starting with '=' are skipped. "k=" gives an empty value,
                // and a repeated key keeps its last value.
                if (seperatorIndex != 0 && seperatorIndex != -1)
                {   // ignore index 0's '='  and the text without '='
                    paramDict[param.Substring(0, seperatorIndex)] = param.Substring(seperatorIndex + 1);
                }
            }

            return paramDict;
        }

        /// <summary>
        /// Runs the same toggle as xamDataGridSelectField_BeginningEdit, but when the selected cell
        /// changes, so a single click on the checkbox column also toggles the row.
        /// </summary>
        private void xamDataGridSelectField_selectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                var xamDataGridSelectColumn = this.xamDataGridSelectField.CurrentColumn;
                if (xamDataGridSelectColumn != null && xamDataGridSelectColumn.Header.ToString() == La.XamDataGridCustomMasterChild2)
                {
                    var rec = this.xamDataGridSelectField.SelectedItem as SelectFieldListValue;
                    if (rec != null)
                    {
                        for (int i = 0; i < this.GridFieldTableList.Count; i++)
                        {
                            if (this.GridFieldTableList[i].FieldNo == rec.FieldNo)
                            {
                                if (this.GridFieldTableList[i].Checked != true)
                                {
                                    this.GridFieldTableList[i].Checked = true;
                                }
                                else
                                {
                                    this.GridFieldTableList[i].Checked = false;
                                }
                            }
                            else
                            {
                                this.GridFieldTableList[i].Checked = false;
                            }
                        }
                        this.xamDataGridSelectField.ItemsSource = null;
                        this.xamDataGridSelectField.ItemsSource = this.GridFieldTableList;
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
