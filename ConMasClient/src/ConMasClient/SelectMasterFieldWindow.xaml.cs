/*
 * Lets the user pick one field of a master table held on the server for a form cluster, and
 * returns the field's number and name through selectFieldNo and selectFieldName. The caller sets
 * the public properties and Wc before showing the window. On load, the hide-used checkbox is set
 * from HideUsedField, captions are applied, and CreateGridData fetches the master list, maps the
 * cluster's input type to a data type and fills GridFieldTableList with the fields that match. The
 * grid's edit and selection handlers keep at most one row ticked, and clicking the hide-used
 * checkbox rebuilds the list while keeping the current tick. OK closes the dialog only when a row
 * is ticked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using ConMasClient.Common;
using LibConMas;
using LibConMas.ImageDb;
using LibConMas.Utility;

namespace ConMasClient
{
    public partial class SelectMasterFieldWindow : Window
    {
        /// <summary>
        /// Holds the rows built by CreateGridData, which only appends to it, so callers must clear
        /// it before a rebuild. The grid's tick handlers also toggle Checked here.
        /// </summary>
        private ObservableCollection<SelectFieldListValue> GridFieldTableList;
        /// <summary>
        /// Supplies the caption and message strings, and the item-type labels that
        /// selectClusterType is compared against when the data type is chosen.
        /// </summary>
        private LanguageFile La = new LanguageFile();

        public SelectMasterFieldWindow(int mode)
        {
            // Must run first so that the named rows, labels and grid exist before the mode
            // settings below touch them.
            InitializeComponent();

            Mode = mode;

            // Mode 0 collapses the two cluster rows and disables rowClusterName. CreateGridData
            // reads that IsEnabled flag to skip the cluster display and the type filter, so every
            // field is listed.
            if (mode == 0)
            {
                GridLength glHeight = new GridLength(0);
                this.rowClusterName.Height = glHeight;
                this.rowClusterType.Height = glHeight;
                // Later code reads this IsEnabled value as the switch that says whether cluster
                // details are in use, not for any visual effect.
                this.rowClusterName.IsEnabled = false;
                this.Title = La.LblFieldSettingParent;
            }
            else if (mode == 1)
            {
                // Mode 1 shows the cluster name and type rows and enables type filtering in
                // CreateGridData.
                GridLength glHeight = new GridLength(30);
                this.rowClusterName.Height = glHeight;
                this.rowClusterType.Height = glHeight;
                this.rowClusterName.IsEnabled = true;
                this.Title = La.LblFieldSettingChild;
            }
            else
            {
                // Every mode other than 0 and 1 also shows the cluster rows. Only mode 2 gets its
                // own type mapping in CreateGridData, and there the hide-used checkbox is hidden.
                GridLength glHeight = new GridLength(30);
                this.rowClusterName.Height = glHeight;
                this.rowClusterType.Height = glHeight;
                this.rowClusterName.IsEnabled = true;
                this.Title = La.MenuItemMasterNetwork;
            }

            // The columns are built in code so their headers come from the language strings. The
            // tick handlers find the check column by comparing CurrentColumn.Header with the same
            // XamDataGridCustomMasterChild2 text.
            DataGridTextColumn customField = new DataGridTextColumn();
            customField.Header = La.XamDataGridCustomMasterChild1;
            customField.IsReadOnly = true;
            customField.Binding = new System.Windows.Data.Binding("FieldName");
            xamDataGridSelectField.Columns.Add(customField);

            DataGridCheckBoxColumn customValue = new DataGridCheckBoxColumn();
            customValue.Header = La.XamDataGridCustomMasterChild2;
            customValue.IsReadOnly = false;
            // Binds to Checked on each SelectFieldListValue row. This is the only editable column.
            customValue.Binding = new System.Windows.Data.Binding("Checked");
            xamDataGridSelectField.Columns.Add(customValue);

            GridFieldTableList = new ObservableCollection<SelectFieldListValue>();
        }

        /// <summary>
        /// Id of the master whose fields are listed. It is sent to the server as MasterId and
        /// matched against each returned masterId.
        /// </summary>
        public string txtMasterTableId
        {
            get; set;
        }

        public string txtMasterKey
        {
            get; set;
        }

        /// <summary>
        /// Field number of the cluster's own master link. When the cluster rows are shown and the
        /// mode is not 2, the field with this number is left out of the list.
        /// </summary>
        public string txtMasterFieldNo
        {
            get; set;
        }

        /// <summary>
        /// On input, the field number to show as ticked. On output, the number the user confirmed.
        /// The key row uses "-1" and the value row uses "0".
        /// </summary>
        public string selectFieldNo
        {
            get; set;
        }

        public string selectFieldName
        {
            get; set;
        }

        public List<int> UserGroupList
        {
            get; set;
        }

        public string selectClusterName
        {
            get; set;
        }

        public string selectClusterType
        {
            get; set;
        }

        /// <summary>
        /// Raw input-parameter text of the cluster. In mode 2, ParseParameterText reads IsNumeric,
        /// DataType and DateFormat from it.
        /// </summary>
        public string selectClusterInputParameter
        {
            get; set;
        }

        /// <summary>
        /// Must be set before the window loads; CreateGridData sets its ServerUrl, Command,
        /// MasterId and MasterKey and then calls it.
        /// </summary>
        public ConMasWebClient Wc
        {
            get; set;
        }

        public string RequestURL
        {
            get; set;
        }

        /// <summary>
        /// Field numbers already used elsewhere. CheckUsedField hides them while the hide-used
        /// checkbox is ticked; null disables hiding.
        /// </summary>
        public List<string> UsedeFieldNoList
        {
            get; set;
        }

        /// <summary>
        /// Read on load to set the checkbox initially, and written back on each checkbox click so
        /// the caller can read the final state.
        /// </summary>
        public bool HideUsedField
        {
            get; set;
        }

        private int Mode
        {
            get; set;
        }

        public void ReflectLanguage()
        {
            this.lblClusterName.Content = La.LblClusterNameParam + " : ";
            this.lblClusterType.Content = La.LblClusterTypeField + " : ";

            this.cbxHideUsedField.Content = La.CbxHideUsedField;

            this.btnSaveSelectMaster.Content = La.ButtonDialogOk;
            this.btnCancelSelectMaster.Content = La.ButtonDialogCancel;
        }

        /// <summary>
        /// Builds the grid rows in three steps: derive a data type string from the cluster type,
        /// fetch the master list from the server, then add the key and value rows and the matching
        /// fields of the requested master. Any exception ends the method with an error message and
        /// leaves the grid as it was.
        /// </summary>
        private void CreateGridData()
        {
            try
            {
                // Stays "" when the cluster rows are disabled (mode 0), and "" means no type
                // filter, so the key row, the value row and all fields are listed.
                String type = "";

                if (this.rowClusterName.IsEnabled)
                {
                    this.txtClusterName.Content = selectClusterName;
                    this.txtClusterType.Content = selectClusterType;

                    this.cbxHideUsedField.Visibility = Visibility.Visible;

                    // In mode 2 the mapping covers more item types, and Select, QRCode and
                    // Calculate items take their type from the input parameter. It never yields
                    // "image", so the image branch below is not reached in this mode.
                    if (Mode == 2)
                    {
                        if (selectClusterType == La.ItemKeyboardText || selectClusterType == La.ItemHandwriting ||
                            selectClusterType == La.ItemMultiSelect || selectClusterType == La.ItemMultipleChoiceNumber ||
                            selectClusterType == La.ItemRegistration || selectClusterType == La.ItemLatestUpdate ||
                            selectClusterType == La.ItemCodeReader || selectClusterType == La.ItemSelectMaster || selectClusterType == La.ItemLoginUser)
                        {
                            type = "text";
                        }
                        else if (selectClusterType == La.ItemInputNumeric || selectClusterType == La.ItemNumeric || selectClusterType == La.ItemNumberHours || selectClusterType == La.ItemTimeCalculate)
                        {
                            type = "numeric";
                        }
                        else if (selectClusterType == La.ItemDate || selectClusterType == La.ItemCalendarDate ||
                            selectClusterType == La.ItemRegistrationDate || selectClusterType == La.ItemLatestUpdateDate)
                        {
                            type = "date";
                        }
                        else if (selectClusterType == La.ItemTime)
                        {
                            type = "time";
                        }
                        else if (selectClusterType == La.ItemCheck)
                        {
                            type = "bool";
                        }
                        else if (selectClusterType == La.ItemSelect || selectClusterType == La.ItemQRCode)
                        {
                            type = "text";
                            // For example, a parameter of "IsNumeric=1;X=2" makes the type
                            // numeric. Any other IsNumeric value keeps it as text, and the loop
                            // stops at the first IsNumeric key.
                            if (!string.IsNullOrEmpty(selectClusterInputParameter))
                            {
                                Dictionary<string, string> param = ParseParameterText(selectClusterInputParameter);
                                foreach (KeyValuePair<string, string> items in param)
                                {
                                    if (items.Key == "IsNumeric")
                                    {
                                        if (items.Value == "1")
                                            type = "numeric";
                                        break;
                                    }
                                }
                            }
                        }
                        else if (selectClusterType == La.ItemCalculate)
                        {
                            type = "text";
                            // DataType "0" gives numeric. DataType "1" checks DateFormat, so
                            // "DataType=1;DateFormat=HH:mm" gives time because the format contains
                            // "H", while "yyyy/MM/dd" gives date. Any other DataType value gives
                            // text.
                            if (!string.IsNullOrEmpty(selectClusterInputParameter))
                            {
                                Dictionary<string, string> param = ParseParameterText(selectClusterInputParameter);
                                foreach (KeyValuePair<string, string> items in param)
                                {
                                    if (items.Key == "DataType")
                                    {
                                        if (items.Value == "0")
                                        {
                                            type = "numeric";
                                            break;
                                        }
                                        else if (items.Value == "1")
                                        {
                                            // Parses the same text again so DateFormat can be
                                            // looked up in a separate pass. If no DateFormat key
                                            // is present, the type stays text.
                                            var param2 = ParseParameterText(selectClusterInputParameter);
                                            foreach (KeyValuePair<string, string> items2 in param2)
                                            {
                                                if (items2.Key == "DateFormat")
                                                {
                                                    if (items2.Value.Contains("H"))
                                                    {
                                                        type = "time";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        type = "date";
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                        else
                                        {
                                            type = "text";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            type = "text";
                        }

                        // Unticking here makes CheckUsedField return false for every field, so
                        // nothing is hidden in mode 2.
                        this.cbxHideUsedField.IsChecked = false;
                        this.cbxHideUsedField.Visibility = Visibility.Hidden;
                    }
                    else if (selectClusterType == La.ItemKeyboardText || selectClusterType == La.ItemHandwriting)
                    {
                        type = "text";
                    }
                    else if (selectClusterType == La.ItemInputNumeric || selectClusterType == La.ItemNumberHours)
                    {
                        type = "numeric";
                    }
                    else if (selectClusterType == La.ItemDate || selectClusterType == La.ItemCalendarDate)
                    {
                        type = "date";
                    }
                    else if (selectClusterType == La.ItemTime)
                    {
                        type = "time";
                    }
                    else if (selectClusterType == La.ItemCheck)
                    {
                        type = "bool";
                    }
                    else if (selectClusterType == La.ItemImage || selectClusterType == La.ItemFreeText || selectClusterType == La.ItemFreeDraw)
                    {
                        type = "image";
                    }
                    else
                    {
                        type = "text";
                    }
                }

                // Sets the request state on the shared client first, because GetMasterFieldList
                // sends whatever the client holds at the time of the call.
                Wc.ServerUrl = RequestURL.Trim();
                Wc.Command = "GetMasterList";
                Wc.MasterId = txtMasterTableId;
                Wc.MasterKey = txtMasterKey;
                XElement masters = Wc.GetMasterFieldList();

                // Building this query throws when the reply has no masters element. The catch then
                // reads error/code, treats an empty code as -1, and shows the message for codes -1
                // to 5; other codes show nothing.
                try
                {
                    var lss = from elements in masters.Element("masters").Elements("master")
                              select elements;
                }
                catch
                {
                    int ret = -1;
                    string err = masters.Element("error").Element("code").Value;
                    if (err != "")
                    {
                        ret = int.Parse(err);
                    }

                    // Clears any wait cursor set by the caller before the modal error box appears.
                    Mouse.OverrideCursor = null;

                    if (ret == -1)
                    {
                        ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage14 + "\n[-1]");
                    }
                    else if (ret == 1)
                    {
                        ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage15 + "\n[1]");
                    }
                    else if (ret == 2)
                    {
                        ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage16 + "\n[2]");
                    }
                    else if (ret == 3)
                    {
                        ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage17 + "\n[3]");
                    }
                    else if (ret == 4)
                    {
                        ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage18 + "\n[4]");
                    }
                    else if (ret == 5)
                    {
                        ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage19 + "\n[5]");
                    }
                    return;
                }

                // Only reached with a masters element present.
                var ls = from elements in masters.Element("masters").Elements("master")
                         select elements;

                // An empty master list shows an error and leaves the grid unfilled.
                if (ls.Count() == 0)
                {
                    ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage20);
                    return;
                }

                foreach (var items in ls)
                {
                    // Only the master whose id equals txtMasterTableId fills the labels and rows.
                    // The loop stops after it, and if no id matches, the grid is set empty.
                    if (items.Element("masterId").Value == txtMasterTableId)
                    {
                        this.txtUpdateDate.Content = La.LblFieldUpdateDate + ":" + items.Element("updateTime").Value;
                        this.lblSelectMasterName.Content = items.Element("masterName").Value;

                        // The master's key and value columns are offered only for text or
                        // unfiltered types, as pseudo-fields numbered "-1" and "0".
                        if (type == "" || type == "text")
                        {
                            SelectFieldListValue selFieldValue2 = new SelectFieldListValue();
                            selFieldValue2.FieldNo = "-1";
                            selFieldValue2.FieldName = items.Element("keyName").Value;
                            if (selFieldValue2.FieldNo == selectFieldNo)
                            {
                                selFieldValue2.Checked = true;
                            }
                            else
                            {
                                selFieldValue2.Checked = false;
                            }
                            if (!CheckUsedField(selFieldValue2.FieldNo))
                                GridFieldTableList.Add(selFieldValue2);

                            selFieldValue2 = new SelectFieldListValue();
                            selFieldValue2.FieldNo = "0";
                            selFieldValue2.FieldName = items.Element("valueName").Value;
                            if (selFieldValue2.FieldNo == selectFieldNo)
                            {
                                selFieldValue2.Checked = true;
                            }
                            else
                            {
                                selFieldValue2.Checked = false;
                            }
                            if (!CheckUsedField(selFieldValue2.FieldNo))
                                GridFieldTableList.Add(selFieldValue2);
                        }

                        if (type != "image")
                        {
                            var masterFields = from elements in items.Elements("fields").Elements("field")
                                               select elements;

                            foreach (var fieldItem in masterFields)
                            {
                                // Mode 2 lists every field of the matching type. Other modes with
                                // the cluster rows shown leave out the field numbered
                                // txtMasterFieldNo; mode 0 lists all.
                                if ((Mode == 2) || (!rowClusterName.IsEnabled || !(fieldItem.Element("fieldNo").Value == txtMasterFieldNo)))
                                {
                                    // The type string must equal the field's type element exactly,
                                    // for example "numeric" matches only fields whose type is
                                    // "numeric".
                                    if (type == "" || type == fieldItem.Element("type").Value)
                                    {
                                        SelectFieldListValue selFieldValue = new SelectFieldListValue();
                                        selFieldValue.FieldNo = fieldItem.Element("fieldNo").Value;
                                        selFieldValue.FieldName = fieldItem.Element("fieldName").Value;

                                        if (fieldItem.Element("fieldNo").Value == selectFieldNo)
                                        {
                                            selFieldValue.Checked = true;
                                        }
                                        else
                                        {
                                            selFieldValue.Checked = false;
                                        }

                                        // Fields with an empty number are never listed, even when
                                        // they match by type.
                                        if (selFieldValue.FieldNo != "" && !CheckUsedField(selFieldValue.FieldNo))
                                            GridFieldTableList.Add(selFieldValue);
                                    }
                                }
                            }
                        }
                        else if (type == "image")
                        {
                            var imageFields = from elements in items.Elements("imageFields").Elements("field")
                                              select elements;

                            foreach (var fieldItem in imageFields)
                            {
                                // Image fields are not filtered by type, only by the
                                // txtMasterFieldNo exclusion.
                                if (!rowClusterName.IsEnabled || !(fieldItem.Element("fieldNo").Value == txtMasterFieldNo))
                                {
                                    SelectFieldListValue selFieldValue = new SelectFieldListValue();
                                    selFieldValue.FieldNo = fieldItem.Element("fieldNo").Value;
                                    selFieldValue.FieldName = fieldItem.Element("fieldName").Value;

                                    if (fieldItem.Element("fieldNo").Value == selectFieldNo)
                                    {
                                        selFieldValue.Checked = true;
                                    }
                                    else
                                    {
                                        selFieldValue.Checked = false;
                                    }
                                    if (selFieldValue.FieldNo != "" && !CheckUsedField(selFieldValue.FieldNo))
                                        GridFieldTableList.Add(selFieldValue);
                                }
                            }
                        }
                        break;
                    }
                }

                // The grid gets a copy of the collection that holds the same row objects. The tick
                // handlers later rebind it to GridFieldTableList itself.
                this.xamDataGridSelectField.ItemsSource = new ObservableCollection<SelectFieldListValue>(this.GridFieldTableList);

            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage14 + "\n" + ex.Message);
            }
        }

        /// <summary>
        /// Returns true when the field should be hidden. This needs the checkbox ticked, a non-null
        /// used list, a field that is not the current selectFieldNo, and the field's presence in
        /// the list. For example, with the list {"3","5"} and selectFieldNo "5", field "3" is
        /// hidden but "5" stays visible.
        /// </summary>
        private bool CheckUsedField(string stField)
        {
            bool ret = false;
            if (cbxHideUsedField.IsChecked == true && UsedeFieldNoList != null)
            {
                foreach (string numbers in UsedeFieldNoList)
                {
                    if (stField != selectFieldNo)
                    {
                        if (stField == numbers)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The checkbox must be set before CreateGridData runs, because CheckUsedField reads its
        /// IsChecked value while the rows are built.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (HideUsedField)
            {
                cbxHideUsedField.IsChecked = true;
            }
            else
            {
                cbxHideUsedField.IsChecked = false;
            }

            InitWiondow();
        }

        private void InitWiondow()
        {
            // Captions are applied before the data load, which then overwrites the master name and
            // update-date labels.
            ReflectLanguage();
            CreateGridData();
        }

        /// <summary>
        /// Takes the first ticked row as the result. With no tick, an error is shown and the dialog
        /// stays open.
        /// </summary>
        private void btnSaveIntermission_Click(object sender, RoutedEventArgs e)
        {
            bool bSelect = false;
            foreach (var row in this.xamDataGridSelectField.Items)
            {
                SelectFieldListValue data = row as SelectFieldListValue;
                if (data.Checked)
                {
                    selectFieldNo = data.FieldNo;
                    selectFieldName = data.FieldName;
                    bSelect = true;
                    break;
                }
            }

            if(!bSelect)
            {
                ConMasClient.Common.MessageBox.Error(La.CustomMasterMessage1);
                return;
            }

            // Setting DialogResult on a window shown with ShowDialog returns true to the caller,
            // which then reads selectFieldNo and selectFieldName.
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancelIntermission_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Acts only when the edit starts in the check column. It flips the tick of every row with
        /// the selected row's FieldNo and unticks all others, so at most one field stays chosen.
        /// </summary>
        private void xamDataGridSelectField_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                var cell = xamDataGridSelectField.CurrentColumn;
                if (cell != null)
                {
                    if (cell.Header.ToString() == La.XamDataGridCustomMasterChild2)
                    {
                        SelectFieldListValue sel = xamDataGridSelectField.SelectedItem as SelectFieldListValue;

                        if (sel != null)
                        {
                            for (var i = 0; i < GridFieldTableList.Count; i++)
                            {
                                if (GridFieldTableList[i].FieldNo == sel.FieldNo)
                                {
                                    if (GridFieldTableList[i].Checked)
                                    {
                                        GridFieldTableList[i].Checked = false;
                                    }
                                    else
                                    {
                                        GridFieldTableList[i].Checked = true;
                                    }
                                }
                                else
                                {
                                    GridFieldTableList[i].Checked = false;
                                }
                            }

                            // Clearing ItemsSource first makes the grid regenerate its rows from
                            // the updated Checked values. Assigning the same collection again
                            // would not rebuild them.
                            this.xamDataGridSelectField.ItemsSource = null;
                            xamDataGridSelectField.ItemsSource = GridFieldTableList;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the current tick in selectFieldNo before the rebuild, so CreateGridData ticks it
        /// again and CheckUsedField keeps it visible. With no tick, the empty number matches no
        /// listed row, because rows with an empty number are never added.
        /// </summary>
        private void cbxHideUsedField_Clicked(object sender, RoutedEventArgs e)
        {
            {
                bool bSelect = false;
                foreach (var row in this.xamDataGridSelectField.Items)
                {
                    SelectFieldListValue data = row as SelectFieldListValue;
                    if (data.Checked)
                    {
                        selectFieldNo = data.FieldNo;
                        selectFieldName = data.FieldName;
                        bSelect = true;
                        break;
                    }
                }

                if(!bSelect)
                {
                    selectFieldNo = "";
                }

                // The list is cleared first because CreateGridData only appends, and the master
                // list is fetched from the server again.
                GridFieldTableList.Clear();
                CreateGridData();
                
                // Mirrors the checkbox into HideUsedField so the caller can read the choice after
                // the dialog closes.
                if (cbxHideUsedField.IsChecked == true)
                {
                    HideUsedField = true;
                }
                else
                {
                    HideUsedField = false;
                }
            }
        }

        /// <summary>
        /// 入力値パラメータを解析する
        /// </summary>
        /// <param name="text">入力値パラメータの文字列</param>
        /// <returns>解析した結果</returns>
        public Dictionary<string, string> ParseParameterText(string text)
        {
            // Splits the text on ';', where ";;" stands for a literal semicolon, then splits each
            // piece at its first '='. For example, "A=1;B=x;;y;" gives A=1 and B=x;y. A ';' as the
            // last character ends the scan, and empty text gives an empty dictionary. Callers
            // check for null or empty text before calling.
            var param = new Dictionary<string, string>();
            var splitList = new List<string>();
            var sb = new System.Text.StringBuilder();

            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == ';')
                {
                    if (i == text.Length - 1)
                    {
                        break;
                    }
                    else if (text[i + 1] == ';')
                    {
                        sb.Append(';');
                        // Skips the second ';' of the pair so that it does not also end the
                        // current piece.
                        i++;
                    }
                    else
                    {
                        splitList.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(ch);
                }
            }
            if (0 < sb.Length)
            {
                splitList.Add(sb.ToString());
            }
            foreach (var item in splitList)
            {
                int idx = item.IndexOf('=');
                // Pieces with no '=' or with an empty key are dropped. The value may itself
                // contain '=', and a repeated key keeps its last value.
                if (idx != 0 && idx != -1)
                {
                    param[item.Substring(0, idx)] = item.Substring(idx + 1);
                }
            }
            return param;
        }

        /// <summary>
        /// Applies the same single-tick toggle as BeginningEdit, so a selection change in the check
        /// column also ticks or unticks the selected row and clears all others.
        /// </summary>
        private void xamDataGridSelectField_selectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                var cell = xamDataGridSelectField.CurrentColumn;
                if (cell != null)
                {
                    if (cell.Header.ToString() == La.XamDataGridCustomMasterChild2)
                    {
                        SelectFieldListValue sel = xamDataGridSelectField.SelectedItem as SelectFieldListValue;

                        if (sel != null)
                        {
                            for (var i = 0; i < GridFieldTableList.Count; i++)
                            {
                                if (GridFieldTableList[i].FieldNo == sel.FieldNo)
                                {
                                    if (GridFieldTableList[i].Checked)
                                    {
                                        GridFieldTableList[i].Checked = false;
                                    }
                                    else
                                    {
                                        GridFieldTableList[i].Checked = true;
                                    }
                                }
                                else
                                {
                                    GridFieldTableList[i].Checked = false;
                                }
                            }

                            // Rebinds through null so the grid rebuilds its rows with the new tick
                            // states.
                            this.xamDataGridSelectField.ItemsSource = null;
                            xamDataGridSelectField.ItemsSource = GridFieldTableList;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
