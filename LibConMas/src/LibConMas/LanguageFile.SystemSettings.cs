/*
 * Holds the display strings for the terminal and system settings screens as a flat set of string
 * properties, one per label, radio button, check box, combo box item or input-type name. Each
 * property is a bare wrapper: the getter returns a private field named like the property with a
 * lower-case first letter, and the setter overwrites that field. There is no validation, lookup or
 * fallback, so a screen gets back exactly what was last assigned, including null or an empty
 * string. If nothing was ever assigned, a C# string field with no initializer reads as null. Each
 * value must therefore be set before a screen reads it.
 */
namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>端末設定・システム設定画面の「使用時間」ダイアログの表示テキスト（Day（日数））</summary>
        public string LblLifeTimeDay { get { return lblLifeTimeDay; } set { lblLifeTimeDay = value; } }

        /// <summary>端末設定・システム設定画面の「使用時間」ダイアログの表示テキスト（Time（時間））</summary>
        public string LblLifeTimeTime { get { return lblLifeTimeTime; } set { lblLifeTimeTime = value; } }

        /// <summary>端末設定・システム設定画面の「使用時間」ダイアログの表示テキスト（Min.（分））</summary>
        public string LblLifeTimeMin { get { return lblLifeTimeMin; } set { lblLifeTimeMin = value; } }

        /// <summary>端末設定・システム設定画面の「報告書保存メニューの表示」のグループボックスの表示テキスト</summary>
        public string GbdisplaySaveMenu { get { return gbdisplaySaveMenu; } set { gbdisplaySaveMenu = value; } }

        /// <summary>端末設定・システム設定画面の「報告書保存メニューの表示」ラジオボタンの表示テキスト</summary>
        public string LblDisplaySaveMenu { get { return lblDisplaySaveMenu; } set { lblDisplaySaveMenu = value; } }

        /// <summary>端末設定・システム設定画面の「報告書保存メニューの表示」設定のローカル保存チェックボックス表示テキスト</summary>
        public string CbxLocalSave { get { return cbxLocalSave; } set { cbxLocalSave = value; } }

        /// <summary>端末設定・システム設定画面の「報告書保存メニューの表示」設定のPDF保存チェックボックス表示テキスト</summary>
        public string CbxSavePdf { get { return cbxSavePdf; } set { cbxSavePdf = value; } }

        /// <summary>端末設定・システム設定画面の「報告書保存メニューの表示」設定のEXCEL保存チェックボックス表示テキスト</summary>
        public string CbxSaveExcel { get { return cbxSaveExcel; } set { cbxSaveExcel = value; } }

        /// <summary>端末設定・システム設定画面の「端末保存」の表示テキスト</summary>
        public string LblTabletSave { get { return lblTabletSave; } set { lblTabletSave = value; } }

        /// <summary>端末設定・システム設定画面の「端末保存」ラジオボタンの表示テキスト（保存しない）</summary>
        public string RbtnTabletNotSave { get { return rbtnTabletNotSave; } set { rbtnTabletNotSave = value; } }

        /// <summary>端末設定・システム設定画面の「端末保存」ラジオボタンの表示テキスト（保存する）</summary>
        public string RbtnTabletSave { get { return rbtnTabletSave; } set { rbtnTabletSave = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文1</summary>
        public string LblReportNoteTitle { get { return lblReportNoteTitle; } set { lblReportNoteTitle = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文2</summary>
        public string LblReportNoteNameTitle { get { return lblReportNoteNameTitle; } set { lblReportNoteNameTitle = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文3</summary>
        public string LblReportNoteDataTitle { get { return lblReportNoteDataTitle; } set { lblReportNoteDataTitle = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文4</summary>
        public string LblReportNote1 { get { return lblReportNote1; } set { lblReportNote1 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文5</summary>
        public string LblReportNote2 { get { return lblReportNote2; } set { lblReportNote2 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文6</summary>
        public string LblReportNote3 { get { return lblReportNote3; } set { lblReportNote3 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文7</summary>
        public string LblReportNote4 { get { return lblReportNote4; } set { lblReportNote4 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文8</summary>
        public string LblReportNote5 { get { return lblReportNote5; } set { lblReportNote5 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文9</summary>
        public string LblReportNote6 { get { return lblReportNote6; } set { lblReportNote6 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文10</summary>
        public string LblReportNote7 { get { return lblReportNote7; } set { lblReportNote7 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文11</summary>
        public string LblReportNote8 { get { return lblReportNote8; } set { lblReportNote8 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文12</summary>
        public string LblReportNote9 { get { return lblReportNote9; } set { lblReportNote9 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」の説明文13</summary>
        public string LblReportNote10 { get { return lblReportNote10; } set { lblReportNote10 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「キー1」のテキスト</summary>
        public string LblSystemKeyCluster { get { return lblSystemKeyCluster; } set { lblSystemKeyCluster = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連結番号」のテキスト</summary>
        public string LblReportNoteCluster { get { return lblReportNoteCluster; } set { lblReportNoteCluster = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の計算項目グループボックスのテキスト</summary>
        public string LblCalculateMode { get { return lblCalculateMode; } set { lblCalculateMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の計算項目ラジオボタンOFFのテキスト</summary>
        public string RbtncalculateModeOff { get { return rbtncalculateModeOff; } set { rbtncalculateModeOff = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の計算項目ラジオボタンONのテキスト</summary>
        public string RbtncalculateModeOn { get { return rbtncalculateModeOn; } set { rbtncalculateModeOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の報告書整理グループボックスのテキスト</summary>
        public string LblSortReport { get { return lblSortReport; } set { lblSortReport = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の報告書整理ラジオボタン無しのテキスト</summary>
        public string RbtnNotSortReport { get { return rbtnNotSortReport; } set { rbtnNotSortReport = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の報告書整理ラジオボタン有りのテキスト</summary>
        public string RbtnSortReport { get { return rbtnSortReport; } set { rbtnSortReport = value; } }

        /// <summary>PIN設定のタイトル</summary>
        public string LblPinSetting { get { return lblPinSetting; } set { lblPinSetting = value; } }

        /// <summary>
        /// The getter returns the lblJournalizingDefinition field as stored, and the setter
        /// replaces it with no trimming, length check or null check. An empty string or null
        /// assigned here comes back unchanged to whatever displays it.
        /// </summary>
        public string LblJournalizingDefinition { get { return lblJournalizingDefinition; } set { lblJournalizingDefinition = value; } }

        /// <summary>
        /// Wraps lblPinCooperationSelectCluster one to one and sits after LblPinSetting. The getter
        /// and the setter must name the same field. If the setter wrote to a different field,
        /// assignments would be lost and this getter would keep returning the old text, with no
        /// error at compile time or run time.
        /// </summary>
        public string LblPinCooperationSelectCluster { get { return lblPinCooperationSelectCluster; } set { lblPinCooperationSelectCluster = value; } }

        /// <summary>
        /// Follows the file's usual grouping, where a Lbl property holds a setting's heading and
        /// the Rbtn properties after it hold the captions of its choices. Here the Off and On pair
        /// below belong to it. The heading has its own field, so changing it leaves both captions
        /// as they are.
        /// </summary>
        public string LblFinishCreateSortedReport { get { return lblFinishCreateSortedReport; } set { lblFinishCreateSortedReport = value; } }

        /// <summary>
        /// Caption for the Off choice of the group headed by LblFinishCreateSortedReport. Nothing
        /// ties it to the On caption. If both are set to the same text, the two buttons read alike
        /// and a user cannot tell them apart.
        /// </summary>
        public string RbtnFinishCreateSortedReportOff { get { return rbtnFinishCreateSortedReportOff; } set { rbtnFinishCreateSortedReportOff = value; } }

        /// <summary>
        /// Caption for the On choice of the same group. The setter only stores a reference; strings
        /// are immutable, so code that read the old value earlier keeps that old text until it
        /// reads this property again.
        /// </summary>
        public string RbtnFinishCreateSortedReportOn { get { return rbtnFinishCreateSortedReportOn; } set { rbtnFinishCreateSortedReportOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「キー1」から「キー5」までのテキスト</summary>
        public string LblSystemKey1Cluster { get { return lblSystemKey1Cluster; } set { lblSystemKey1Cluster = value; } }

        /// <summary>
        /// Second of the five key texts that the summary on LblSystemKey1Cluster groups together.
        /// Each key has its own field, so setting this one leaves the other four unchanged.
        /// LblSystemKeyCluster, which its own summary also ties to key 1, is a separate field as
        /// well, and assigning LblSystemKey1Cluster does not update it.
        /// </summary>
        public string LblSystemKey2Cluster { get { return lblSystemKey2Cluster; } set { lblSystemKey2Cluster = value; } }

        /// <summary>
        /// Text for key 3. The digit in the property name matches the key number in the group.
        /// Renaming the property without renaming the field, or the reverse, breaks that match, and
        /// the build fails until both sides agree again.
        /// </summary>
        public string LblSystemKey3Cluster { get { return lblSystemKey3Cluster; } set { lblSystemKey3Cluster = value; } }

        /// <summary>
        /// Text for key 4. Like the other key properties, it accepts any string, including null.
        /// Whatever is stored is returned unchanged, so an unset key text reads back as the field's
        /// initial value and not as a default caption.
        /// </summary>
        public string LblSystemKey4Cluster { get { return lblSystemKey4Cluster; } set { lblSystemKey4Cluster = value; } }

        /// <summary>
        /// Text for key 5, the last of the range the group summary names. No sixth key property is
        /// declared here, so code that builds key texts by number must stop at 5 or it will find no
        /// matching member.
        /// </summary>
        public string LblSystemKey5Cluster { get { return lblSystemKey5Cluster; } set { lblSystemKey5Cluster = value; } }

        /// <summary>
        /// Heading text for the RenumberedIndex setting. It follows the Lbl-heading pattern the
        /// documented groups use. The property only stores and returns the string; it does not
        /// show, hide or lay out any control.
        /// </summary>
        public string LblRenumberedIndex { get { return lblRenumberedIndex; } set { lblRenumberedIndex = value; } }

        /// <summary>
        /// Check box caption under the RenumberedIndex heading, following the file's Cbx prefix for
        /// check box texts. The getter returns exactly what was assigned; no default caption
        /// replaces a null or empty value.
        /// </summary>
        public string CbxRenumberedIndex { get { return cbxRenumberedIndex; } set { cbxRenumberedIndex = value; } }

        /// <summary>
        /// Has no control prefix, unlike its neighbours, but it works the same way: a plain string
        /// wrapper over notDisplayRenumberedIndex. The name carries no behaviour, so nothing here
        /// hides the index; the property only holds text.
        /// </summary>
        public string NotDisplayRenumberedIndex { get { return notDisplayRenumberedIndex; } set { notDisplayRenumberedIndex = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の編集・削除ボタンを表示のテキスト</summary>
        public string LblTabletEditNote { get { return lblTabletEditNote; } set { lblTabletEditNote = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の編集・削除ボタンを表示のラジオボタンの2つ目のテキスト</summary>
        public string RbtnMobileNotEditReport { get { return rbtnMobileNotEditReport; } set { rbtnMobileNotEditReport = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の編集・削除ボタンを表示のラジオボタンの1つ目のテキスト</summary>
        public string RbtnMobileEditReport { get { return rbtnMobileEditReport; } set { rbtnMobileEditReport = value; } }

        /// <summary>システム設定画面の「連携を解除」のテキスト</summary>
        public string LblRemarksClearCooperation { get { return lblRemarksClearCooperation; } set { lblRemarksClearCooperation = value; } }

        /// <summary>システム設定画面の「連携を解除」のラジオボタンの2つ目のテキスト</summary>
        public string RbtnRemarksNotClearCooperation { get { return rbtnRemarksNotClearCooperation; } set { rbtnRemarksNotClearCooperation = value; } }

        /// <summary>システム設定画面の「連携を解除」ラジオボタンの1つ目のテキスト</summary>
        public string RbtnRemarksClearCooperation { get { return rbtnRemarksClearCooperation; } set { rbtnRemarksClearCooperation = value; } }

        /// <summary>システム設定画面の「表示帳票のインデックス」のテキスト</summary>
        public string LblIndexType { get { return lblIndexType; } set { lblIndexType = value; } }

        /// <summary>システム設定画面の「表示帳票のインデックス」ラジオボタンの1つ目のテキスト</summary>
        public string RbtnIndexTypeClusterId { get { return rbtnIndexTypeClusterId; } set { rbtnIndexTypeClusterId = value; } }

        /// <summary>システム設定画面の「表示帳票のインデックス」ラジオボタンの2つ目のテキスト</summary>
        public string RbtnIndexTypeMobileDisplay { get { return rbtnIndexTypeMobileDisplay; } set { rbtnIndexTypeMobileDisplay = value; } }

        /// <summary>
        /// Heading text for the VoiceInputEndTime setting. It is independent of the two radio
        /// captions after it. Each of the three fields must be assigned on its own, because setting
        /// the heading fills in neither choice.
        /// </summary>
        public string LblVoiceInputEndTime { get { return lblVoiceInputEndTime; } set { lblVoiceInputEndTime = value; } }

        /// <summary>
        /// Caption for the Set choice. In this group the Set property is declared before the NotSet
        /// one, while many groups in the file list the Not choice first. Declaration order has no
        /// effect on the stored value.
        /// </summary>
        public string RbtnSetVoiceInputEndTime { get { return rbtnSetVoiceInputEndTime; } set { rbtnSetVoiceInputEndTime = value; } }

        /// <summary>
        /// Caption for the NotSet choice. It behaves like every other property here: the last
        /// assignment wins, and repeated assignments with the same text leave the field as it was,
        /// with no side effect.
        /// </summary>
        public string RbtnNotSetVoiceInputEndTime { get { return rbtnNotSetVoiceInputEndTime; } set { rbtnNotSetVoiceInputEndTime = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書間の呼び出し処理」のテキスト</summary>
        public string LblNetworkAnswerbackMode { get { return lblNetworkAnswerbackMode; } set { lblNetworkAnswerbackMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書間の呼び出し処理」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNetworkAnswerbackOff { get { return rbtnNetworkAnswerbackOff; } set { rbtnNetworkAnswerbackOff = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書間の呼び出し処理」のラジオボタン2つ目のテキスト</summary>
        public string RbtnNetworkAnswerbackOn { get { return rbtnNetworkAnswerbackOn; } set { rbtnNetworkAnswerbackOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「音声ファイルの元データ形式」のテキスト</summary>
        public string LblAudioRecordingFileFormat { get { return lblAudioRecordingFileFormat; } set { lblAudioRecordingFileFormat = value; } }

        /// <summary>
        /// Heading for the ChangeXlsx setting. Its two choices below use the Cbx prefix rather than
        /// Rbtn, so by the file's naming they are check box captions, although they read as
        /// opposites.
        /// </summary>
        public string LblChangeXlsx { get { return lblChangeXlsx; } set { lblChangeXlsx = value; } }

        /// <summary>
        /// Caption for the Change check box. It is stored separately from CbxNotChangeXlsx, and the
        /// setter does not keep the two consistent. Each must be given its own translated text.
        /// </summary>
        public string CbxChangeXlsx { get { return cbxChangeXlsx; } set { cbxChangeXlsx = value; } }

        /// <summary>
        /// Caption for the NotChange check box. An unassigned value returns the field's initial
        /// value. The getter has no fallback to the CbxChangeXlsx text or to any default language.
        /// </summary>
        public string CbxNotChangeXlsx { get { return cbxNotChangeXlsx; } set { cbxNotChangeXlsx = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「出力を伴う再表示の出力完了後の処理モード」のテキスト</summary>
        public string LblFinishOutput { get { return lblFinishOutput; } set { lblFinishOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「出力を伴う再表示の出力完了後の処理モード」のラジオボタン1つ目のテキスト</summary>
        public string RbtnFinishOutput { get { return rbtnFinishOutput; } set { rbtnFinishOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「出力を伴う再表示の出力完了後の処理モード」のラジオボタン2つ目のテキスト</summary>
        public string RbtnFinishNotOutput { get { return rbtnFinishNotOutput; } set { rbtnFinishNotOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「出力を伴う再表示の出力完了後の処理モード」のラジオボタン3つ目のテキスト</summary>
        public string RbtnFinishOutputFiles { get { return rbtnFinishOutputFiles; } set { rbtnFinishOutputFiles = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象のテキスト</summary>
        public string OutputFilesCsv { get { return outputFilesCsv; } set { outputFilesCsv = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（CSV画像音声を出力）</summary>
        public string OutputFilesCsvImageAudio { get { return outputFilesCsvImageAudio; } set { outputFilesCsvImageAudio = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（ファイル名末尾に「.zip」）</summary>
        public string OutputFilesCsvZip { get { return outputFilesCsvZip; } set { outputFilesCsvZip = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「報告書最終処理で出力」のファイル出力対象のテキスト</summary>
        public string OutputFilesDataOutputCsv { get { return outputFilesDataOutputCsv; } set { outputFilesDataOutputCsv = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「報告書最終処理で出力」のファイル出力対象（CSV画像音声を出力）</summary>
        public string OutputFilesDataOutputCsvImageAudio { get { return outputFilesDataOutputCsvImageAudio; } set { outputFilesDataOutputCsvImageAudio = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（XML画像音声を出力）</summary>
        public string OutputFilesXml { get { return outputFilesXml; } set { outputFilesXml = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（PDF形式を出力）</summary>
        public string OutputFilesPdf { get { return outputFilesPdf; } set { outputFilesPdf = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（PDF（レイヤー付き）を出力）</summary>
        public string OutputFilesPdfLayer { get { return outputFilesPdfLayer; } set { outputFilesPdfLayer = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（Docuworks形式のファイル出力対象のテキスト）</summary>
        public string OutputFilesDocuworks { get { return outputFilesDocuworks; } set { outputFilesDocuworks = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイル出力処理」→「即時出力」のファイル出力対象（Excelをファイル出力対象のテキスト）</summary>
        public string OutputFilesExcel { get { return outputFilesExcel; } set { outputFilesExcel = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「編集個別出力処理」→「"出力"を伴う再表示の出力完了後の処理モード」のテキスト</summary>
        public string LblEditOutput { get { return lblEditOutput; } set { lblEditOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「編集個別出力処理」→「"出力"を伴う再表示の出力完了後の処理モード」のラジオボタン1つ目のテキスト</summary>
        public string RbtnEditOutput { get { return rbtnEditOutput; } set { rbtnEditOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「編集個別出力処理」→「"出力"を伴う再表示の出力完了後の処理モード」のラジオボタン2つ目のテキスト</summary>
        public string RbtnEditNotOutput { get { return rbtnEditNotOutput; } set { rbtnEditNotOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「編集個別出力処理」→「"出力"を伴う再表示の出力完了後の処理モード」のラジオボタン3つ目のテキスト</summary>
        public string RbtnEditOutputFiles { get { return rbtnEditOutputFiles; } set { rbtnEditOutputFiles = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書自動作成機能」のテキスト</summary>
        public string LblAutoReportTitle { get { return lblAutoReportTitle; } set { lblAutoReportTitle = value; } }

        /// <summary>
        /// Stands between LblAutoReportTitle and that group's radio captions, yet it is a separate
        /// field with no summary. Assigning LblAutoReportTitle does not change this text, and this
        /// one does not change that one.
        /// </summary>
        public string LblAutoCreateTitle { get { return lblAutoCreateTitle; } set { lblAutoCreateTitle = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書自動作成機能」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNotAutoReport { get { return rbtnNotAutoReport; } set { rbtnNotAutoReport = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書自動作成機能」のラジオボタン2つ目のテキスト</summary>
        public string RbtnAutoReport { get { return rbtnAutoReport; } set { rbtnAutoReport = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「遷移先初期表示データ自動作成機能」のテキスト</summary>
        public string LblAutoGetSelectTitle { get { return lblAutoGetSelectTitle; } set { lblAutoGetSelectTitle = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「遷移先初期表示データ自動作成機能」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNotAutoGetSelect { get { return rbtnNotAutoGetSelect; } set { rbtnNotAutoGetSelect = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「遷移先初期表示データ自動作成機能」のラジオボタン2つ目のテキスト</summary>
        public string RbtnAutoGetSelect { get { return rbtnAutoGetSelect; } set { rbtnAutoGetSelect = value; } }

        /// <summary>
        /// Heading text for the NameEditable setting. Its choices are RbtnNameNotEdit and
        /// RbtnNameEdit below. The Not choice is declared first, the same order most two-choice
        /// groups in the file use.
        /// </summary>
        public string LblNameEditable { get { return lblNameEditable; } set { lblNameEditable = value; } }

        /// <summary>
        /// Heading text for the NameRegenerate setting, whose choices are RbtnNotRegenerate and
        /// RbtnRegenerate. This heading and LblNameEditable are two fields, so one can be
        /// translated while the other still holds its previous text.
        /// </summary>
        public string LblNameRegenerate { get { return lblNameRegenerate; } set { lblNameRegenerate = value; } }

        /// <summary>
        /// Caption for the NotEdit choice under LblNameEditable. The setter accepts any string
        /// without checks, so text longer than the control has room for is still stored and
        /// returned as assigned.
        /// </summary>
        public string RbtnNameNotEdit { get { return rbtnNameNotEdit; } set { rbtnNameNotEdit = value; } }

        /// <summary>
        /// Caption for the Edit choice under LblNameEditable. Like its pair, it returns its field
        /// unchanged. Two threads assigning it at once leave whichever write lands last, because
        /// nothing here locks.
        /// </summary>
        public string RbtnNameEdit { get { return rbtnNameEdit; } set { rbtnNameEdit = value; } }

        /// <summary>
        /// Caption for the NotRegenerate choice under LblNameRegenerate. Its name drops the Name
        /// part that the edit choices carry, so searches for RbtnName will not find this pair.
        /// </summary>
        public string RbtnNotRegenerate { get { return rbtnNotRegenerate; } set { rbtnNotRegenerate = value; } }

        /// <summary>
        /// Caption for the Regenerate choice under LblNameRegenerate. It is independent of
        /// RbtnNotRegenerate; setting it to null leaves the other caption intact and only this
        /// getter returns null.
        /// </summary>
        public string RbtnRegenerate { get { return rbtnRegenerate; } set { rbtnRegenerate = value; } }

        /// <summary>
        /// Check box caption per the Cbx prefix, declared after the name and regenerate groups with
        /// no heading of its own. It is a plain string wrapper, like every member of this class.
        /// </summary>
        public string CbxBook { get { return cbxBook; } set { cbxBook = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書のセキュア対応時の処理」のテキスト</summary>
        public string LblSafeKeeping { get { return lblSafeKeeping; } set { lblSafeKeeping = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書のセキュア対応時の処理」のラジオボタン1つ目のテキスト</summary>
        public string RbtnReportDelete { get { return rbtnReportDelete; } set { rbtnReportDelete = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書のセキュア対応時の処理」のラジオボタン2つ目のテキスト</summary>
        public string RbtnReportSave { get { return rbtnReportSave; } set { rbtnReportSave = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「サーバー保存処理」のテキスト</summary>
        public string LblSaveToServerReopen { get { return lblSaveToServerReopen; } set { lblSaveToServerReopen = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「サーバー保存処理」ラジオボタンの1つ目のテキスト</summary>
        public string RbtnSaveToServerClose { get { return rbtnSaveToServerClose; } set { rbtnSaveToServerClose = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「サーバー保存処理」ラジオボタンの2つ目のテキスト</summary>
        public string RbtnSaveToServerReopen { get { return rbtnSaveToServerReopen; } set { rbtnSaveToServerReopen = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書の移動保存処理」のテキスト</summary>
        public string LblMobileReportSave { get { return lblMobileReportSave; } set { lblMobileReportSave = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書の移動保存処理」のラジオボタン1つ目のテキスト</summary>
        public string RbtnMobileReportSave { get { return rbtnMobileReportSave; } set { rbtnMobileReportSave = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書の移動保存処理」ラジオボタン2つ目のテキスト</summary>
        public string RbtnMobileReportNotSave { get { return rbtnMobileReportNotSave; } set { rbtnMobileReportNotSave = value; } }

        /// <summary>
        /// Stands beside LblFreeDrawWhole, whose summary names the group for choosing hand-drawn
        /// image data. This is its own field, so the two headings can differ, and assigning one
        /// does not copy to the other.
        /// </summary>
        public string LblFreeDrawPick { get { return lblFreeDrawPick; } set { lblFreeDrawPick = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「自由手描き画像データ選択」のテキスト</summary>
        public string LblFreeDrawWhole { get { return lblFreeDrawWhole; } set { lblFreeDrawWhole = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「自由手描き画像データ選択」のラジオボタン1つ目のテキスト</summary>
        public string RbtnPickDisplay { get { return rbtnPickDisplay; } set { rbtnPickDisplay = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「自由手描き画像データ選択」のラジオボタン2つ目のテキスト</summary>
        public string RbtnPickOriginal { get { return rbtnPickOriginal; } set { rbtnPickOriginal = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「手描き画像ファイル個別ダウンロード」のテキスト</summary>
        public string LblSaveIndividuallyImage { get { return lblSaveIndividuallyImage; } set { lblSaveIndividuallyImage = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「手描き画像ファイル個別ダウンロード」のラジオボタン1つ目のテキスト</summary>
        public string RbtnSaveIndividuallyImage { get { return rbtnSaveIndividuallyImage; } set { rbtnSaveIndividuallyImage = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「手描き画像ファイル個別ダウンロード」のラジオボタン2つ目のテキスト</summary>
        public string RbtnNotSaveIndividuallyImage { get { return rbtnNotSaveIndividuallyImage; } set { rbtnNotSaveIndividuallyImage = value; } }

        /// <summary>
        /// Heading text for the LockMode setting. LblLockModeDisclaimer, RbtnLockModeOff and
        /// RbtnLockModeOn complete the group. All four are filled in one by one, and none derives
        /// its text from another.
        /// </summary>
        public string LblLockMode { get { return lblLockMode; } set { lblLockMode = value; } }

        /// <summary>
        /// A second text line for the LockMode group, apart from the heading. Because it is a
        /// separate field, leaving it unassigned gives the field's initial value even when the
        /// heading and both captions are set.
        /// </summary>
        public string LblLockModeDisclaimer { get { return lblLockModeDisclaimer; } set { lblLockModeDisclaimer = value; } }

        /// <summary>
        /// Caption for the Off choice of LockMode. It holds text only; choosing this button, or
        /// reading this property, does not change any lock state through this class.
        /// </summary>
        public string RbtnLockModeOff { get { return rbtnLockModeOff; } set { rbtnLockModeOff = value; } }

        /// <summary>
        /// Caption for the On choice of LockMode. The setter does no null check, so assigning null
        /// gives null back to the caller. A control that uses it may show nothing.
        /// </summary>
        public string RbtnLockModeOn { get { return rbtnLockModeOn; } set { rbtnLockModeOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書の送信」のテキスト</summary>
        public string LblSendMailMode { get { return lblSendMailMode; } set { lblSendMailMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書の送信」のラジオボタン1つ目のテキスト</summary>
        public string RbtnSendMailModeOff { get { return rbtnSendMailModeOff; } set { rbtnSendMailModeOff = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「調査報告書の送信」のラジオボタン2つ目のテキスト</summary>
        public string RbtnSendMailModeOn { get { return rbtnSendMailModeOn; } set { rbtnSendMailModeOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「PDFを別目的で開く機能」のテキスト</summary>
        public string LblOpenAsPdf { get { return lblOpenAsPdf; } set { lblOpenAsPdf = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「PDFを別目的で開く機能」のラジオボタン1つ目のテキスト</summary>
        public string RbtnOpenAsPdfOff { get { return rbtnOpenAsPdfOff; } set { rbtnOpenAsPdfOff = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「PDFを別目的で開く機能」のラジオボタン2つ目のテキスト</summary>
        public string RbtnOpenAsPdfOn { get { return rbtnOpenAsPdfOn; } set { rbtnOpenAsPdfOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「Excel報告書への出力」のテキスト</summary>
        public string LblExcelOutput { get { return lblExcelOutput; } set { lblExcelOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「Excel報告書への出力」のラジオボタン1つ目のテキスト</summary>
        public string RbtnExcelNotOutput { get { return rbtnExcelNotOutput; } set { rbtnExcelNotOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「Excel報告書への出力」のラジオボタン2つ目のテキスト</summary>
        public string RbtnExcelOutput { get { return rbtnExcelOutput; } set { rbtnExcelOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連携履歴出力」のテキスト</summary>
        public string LblTrailOutput { get { return lblTrailOutput; } set { lblTrailOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連携履歴出力」ラジオボタン1つ目のテキスト</summary>
        public string RbtnTrailOutputOff { get { return rbtnTrailOutputOff; } set { rbtnTrailOutputOff = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「連携履歴出力」ラジオボタン2つ目のテキスト</summary>
        public string RbtnTrailOutputOn { get { return rbtnTrailOutputOn; } set { rbtnTrailOutputOn = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「記入サンプルボタン」のテキスト</summary>
        public string BtnSampleExcelOutput { get { return btnSampleExcelOutput; } set { btnSampleExcelOutput = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「カメラ画像を個別親フォルダに保存」のテキスト</summary>
        public string LblSaveLocalCameraImage { get { return lblSaveLocalCameraImage; } set { lblSaveLocalCameraImage = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「カメラ画像を個別親フォルダに保存」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNotSaveLocalCameraImage { get { return rbtnNotSaveLocalCameraImage; } set { rbtnNotSaveLocalCameraImage = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「カメラ画像を個別親フォルダに保存」のラジオボタン2つ目のテキスト</summary>
        public string RbtnSaveLocalCameraImage { get { return rbtnSaveLocalCameraImage; } set { rbtnSaveLocalCameraImage = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要の色付け」のテキスト</summary>
        public string LblNoNeedMark { get { return lblNoNeedMark; } set { lblNoNeedMark = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark0 { get { return txtNoNeedMark0; } set { txtNoNeedMark0 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark1 { get { return txtNoNeedMark1; } set { txtNoNeedMark1 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark2 { get { return txtNoNeedMark2; } set { txtNoNeedMark2 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark3 { get { return txtNoNeedMark3; } set { txtNoNeedMark3 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark4 { get { return txtNoNeedMark4; } set { txtNoNeedMark4 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark5 { get { return txtNoNeedMark5; } set { txtNoNeedMark5 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark6 { get { return txtNoNeedMark6; } set { txtNoNeedMark6 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要マークの色」のテキスト</summary>
        public string TxtNoNeedMark7 { get { return txtNoNeedMark7; } set { txtNoNeedMark7 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要処理機能」のテキスト</summary>
        public string LblNoNeedToFillOut { get { return lblNoNeedToFillOut; } set { lblNoNeedToFillOut = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要処理機能」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNoNeedToFillOutNo { get { return rbtnNoNeedToFillOutNo; } set { rbtnNoNeedToFillOutNo = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要処理機能」のラジオボタン2つ目のテキスト</summary>
        public string RbtnNoNeedToFillOutAll { get { return rbtnNoNeedToFillOutAll; } set { rbtnNoNeedToFillOutAll = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「回答不要処理機能」のラジオボタン3つ目のテキスト</summary>
        public string RbtnNoNeedToFillOutRequired { get { return rbtnNoNeedToFillOutRequired; } set { rbtnNoNeedToFillOutRequired = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「【回答不要処理機能】回答不要処理のモード」のテキスト</summary>
        public string LblNoNeedToFillOutMode { get { return lblNoNeedToFillOutMode; } set { lblNoNeedToFillOutMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「【回答不要処理機能】回答不要処理のモード」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNoNeedToFillOutMode0 { get { return rbtnNoNeedToFillOutMode0; } set { rbtnNoNeedToFillOutMode0 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「【回答不要処理機能】回答不要処理のモード」のラジオボタン2つ目のテキスト</summary>
        public string RbtnNoNeedToFillOutMode1 { get { return rbtnNoNeedToFillOutMode1; } set { rbtnNoNeedToFillOutMode1 = value; } }

        /// <summary>端末設定およびシステム設定の「連携集計表出力」のテキスト</summary>
        public string LblCooperationTable { get { return lblCooperationTable; } set { lblCooperationTable = value; } }

        /// <summary>端末設定およびシステム設定の「連携集計表出力」のラジオボタン1つ目のテキスト</summary>
        public string RbtnCooperationTableNotOutput { get { return rbtnCooperationTableNotOutput; } set { rbtnCooperationTableNotOutput = value; } }

        /// <summary>端末設定およびシステム設定の「連携集計表出力」のラジオボタン2つ目のテキスト</summary>
        public string RbtnCooperationTableOutput { get { return rbtnCooperationTableOutput; } set { rbtnCooperationTableOutput = value; } }

        /// <summary>端末設定およびシステム設定の「連携集計表出力」のコンボボックスのアイテムのテキスト</summary>
        public string ItemCooperationOutputClusterValue { get { return itemCooperationOutputClusterValue; } set { itemCooperationOutputClusterValue = value; } }

        /// <summary>端末設定およびシステム設定の「連携集計表出力」のコンボボックスのアイテムのテキスト</summary>
        public string ItemCooperationOutputTableValue { get { return itemCooperationOutputTableValue; } set { itemCooperationOutputTableValue = value; } }

        /// <summary>端末設定およびシステム設定の「連携集計表出力」のコンボボックスの左側に表示されるテキスト</summary>
        public string LblCooperationOutput { get { return lblCooperationOutput; } set { lblCooperationOutput = value; } }

        /// <summary>
        /// Heading text for the UseNetworkAutoInputStart setting. Its two choices follow the
        /// Not-first order that most groups here use, and each has its own field.
        /// </summary>
        public string LblUseNetworkAutoInputStart { get { return lblUseNetworkAutoInputStart; } set { lblUseNetworkAutoInputStart = value; } }

        /// <summary>
        /// Caption for the NotUse choice. The getter returns the stored reference, so two
        /// properties given the same string value both return that same text with no copy being
        /// made.
        /// </summary>
        public string RbtnNotUseNetworkAutoInputStart { get { return rbtnNotUseNetworkAutoInputStart; } set { rbtnNotUseNetworkAutoInputStart = value; } }

        /// <summary>
        /// Caption for the Use choice. As with every wrapper here, an empty string stays an empty
        /// string. It is not treated as unset and does not fall back to another text.
        /// </summary>
        public string RbtnUseNetworkAutoInputStart { get { return rbtnUseNetworkAutoInputStart; } set { rbtnUseNetworkAutoInputStart = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製」のテキスト</summary>
        public string LblUseReportCopy { get { return lblUseReportCopy; } set { lblUseReportCopy = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNotUseReportCopy { get { return rbtnNotUseReportCopy; } set { rbtnNotUseReportCopy = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製」のラジオボタン2つ目のテキスト</summary>
        public string RbtnUseReportCopy { get { return rbtnUseReportCopy; } set { rbtnUseReportCopy = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製モード」のテキスト</summary>
        public string LblReportCopyType { get { return lblReportCopyType; } set { lblReportCopyType = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製モード」のラジオボタン1つ目のテキスト</summary>
        public string RbtnReportCopyType0 { get { return rbtnReportCopyType0; } set { rbtnReportCopyType0 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製モード」のラジオボタン2つ目のテキスト</summary>
        public string RbtnReportCopyType1 { get { return rbtnReportCopyType1; } set { rbtnReportCopyType1 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「報告書複製モード」のラジオボタン3つ目のテキスト</summary>
        public string RbtnReportCopyType2 { get { return rbtnReportCopyType2; } set { rbtnReportCopyType2 = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「入力強制チェックモード」のテキスト</summary>
        public string LblRequiredCheckMode { get { return lblRequiredCheckMode; } set { lblRequiredCheckMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「入力強制チェックモード」のラジオボタン1つ目のテキスト</summary>
        public string RbtnRequiredCheckFinish { get { return rbtnRequiredCheckFinish; } set { rbtnRequiredCheckFinish = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「入力強制チェックモード」のラジオボタン2つ目のテキスト</summary>
        public string RbtnRequiredCheckAll { get { return rbtnRequiredCheckAll; } set { rbtnRequiredCheckAll = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「入力強制時の保存ダイアログの出力順」のテキスト</summary>
        public string LblRequiredSaveMode { get { return lblRequiredSaveMode; } set { lblRequiredSaveMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「入力強制時の保存ダイアログの出力順」のラジオボタン1つ目のテキスト</summary>
        public string RbtnRequiredSaveCheck { get { return rbtnRequiredSaveCheck; } set { rbtnRequiredSaveCheck = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「入力強制時の保存ダイアログの出力順」のラジオボタン2つ目のテキスト</summary>
        public string RbtnRequiredNotSave { get { return rbtnRequiredNotSave; } set { rbtnRequiredNotSave = value; } }

        /// <summary>
        /// Heading text for the RequiredCheckPrint setting. It sits after the RequiredSaveMode
        /// group but has a separate field. It shares no value with LblRequiredCheckMode or
        /// LblRequiredSaveMode.
        /// </summary>
        public string LblRequiredCheckPrint { get { return lblRequiredCheckPrint; } set { lblRequiredCheckPrint = value; } }

        /// <summary>
        /// Caption for the NotRequired choice under LblRequiredCheckPrint. The stored text is
        /// returned as is; nothing in the getter adds a suffix, mnemonic or formatting.
        /// </summary>
        public string RbtnNotRequiredCheckPrint { get { return rbtnNotRequiredCheckPrint; } set { rbtnNotRequiredCheckPrint = value; } }

        /// <summary>
        /// Caption for the Required choice under LblRequiredCheckPrint. Leaving it unassigned while
        /// its pair is set gives a group in which only one choice has text.
        /// </summary>
        public string RbtnRequiredCheckPrint { get { return rbtnRequiredCheckPrint; } set { rbtnRequiredCheckPrint = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「文字自動サイズ変更時の書体」のテキスト</summary>
        public string LblFontAutoResizingMode { get { return lblFontAutoResizingMode; } set { lblFontAutoResizingMode = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「文字自動サイズ変更時の書体」のラジオボタン1つ目のテキスト</summary>
        public string RbtnResizeNormal { get { return rbtnResizeNormal; } set { rbtnResizeNormal = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「文字自動サイズ変更時の書体」のラジオボタン2つ目のテキスト</summary>
        public string RbtnOnlyShrink { get { return rbtnOnlyShrink; } set { rbtnOnlyShrink = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「生体認証機能の有効化設定」のテキスト</summary>
        public string LblUseBiometrics { get { return lblUseBiometrics; } set { lblUseBiometrics = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「生体認証機能の有効化設定」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNotUseBiometrics { get { return rbtnNotUseBiometrics; } set { rbtnNotUseBiometrics = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「生体認証機能の有効化設定」のラジオボタン2つ目のテキスト</summary>
        public string RbtnUseBiometrics { get { return rbtnUseBiometrics; } set { rbtnUseBiometrics = value; } }

        /// <summary>システム設定画面の「本人確認書類」のテキスト</summary>
        public string LblUseIdentification { get { return lblUseIdentification; } set { lblUseIdentification = value; } }

        /// <summary>システム設定画面の「本人確認書類」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNotUseIdentification { get { return rbtnNotUseIdentification; } set { rbtnNotUseIdentification = value; } }

        /// <summary>システム設定画面の「本人確認書類」のラジオボタン2つ目のテキスト</summary>
        public string RbtnUseIdentification { get { return rbtnUseIdentification; } set { rbtnUseIdentification = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイルサイズ以下の場合にイメージデータ縮小処理を行わない設定」のテキスト</summary>
        public string LblMinimumEditSize { get { return lblMinimumEditSize; } set { lblMinimumEditSize = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイルサイズ以下の場合にイメージデータ縮小処理を行わない設定」のラジオボタン1つ目のテキスト</summary>
        public string RbtnNoMinimumEdit { get { return rbtnNoMinimumEdit; } set { rbtnNoMinimumEdit = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイルサイズ以下の場合にイメージデータ縮小処理を行わない設定」のラジオボタン2つ目のテキスト</summary>
        public string RbtnMinimumEdit { get { return rbtnMinimumEdit; } set { rbtnMinimumEdit = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時）の「指定ファイルサイズ以下の場合にイメージデータ縮小処理を行わない設定」のバイト単位のテキスト</summary>
        public string LblMinimumEditSizeBite { get { return lblMinimumEditSizeBite; } set { lblMinimumEditSizeBite = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「キーボード入力（テキスト）」のテキスト</summary>
        public string ItemKeyboardText { get { return itemKeyboardText; } set { itemKeyboardText = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「手書き入力」のテキスト</summary>
        public string ItemHandwriting { get { return itemHandwriting; } set { itemHandwriting = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「固定文章入力」のテキスト</summary>
        public string ItemFixedText { get { return itemFixedText; } set { itemFixedText = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「自由文章入力」のテキスト</summary>
        public string ItemFreeText { get { return itemFreeText; } set { itemFreeText = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「自由手描き入力」のテキスト</summary>
        public string ItemFreeDraw { get { return itemFreeDraw; } set { itemFreeDraw = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「数値のみの入力（テキスト）」のテキスト</summary>
        public string ItemNumeric { get { return itemNumeric; } set { itemNumeric = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「単位付き数量入力」のテキスト</summary>
        public string ItemInputNumeric { get { return itemInputNumeric; } set { itemInputNumeric = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「時間単位付き数量入力」のテキスト</summary>
        public string ItemNumberHours { get { return itemNumberHours; } set { itemNumberHours = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「計算入力」のテキスト</summary>
        public string ItemCalculate { get { return itemCalculate; } set { itemCalculate = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「時刻計算入力」のテキスト</summary>
        public string ItemTimeCalculate { get { return itemTimeCalculate; } set { itemTimeCalculate = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「日付入力」のテキスト</summary>
        public string ItemDate { get { return itemDate; } set { itemDate = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「カレンダー日付入力」のテキスト</summary>
        public string ItemCalendarDate { get { return itemCalendarDate; } set { itemCalendarDate = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「時刻入力」のテキスト</summary>
        public string ItemTime { get { return itemTime; } set { itemTime = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「チェック入力」のテキスト</summary>
        public string ItemCheck { get { return itemCheck; } set { itemCheck = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「チェック欄に番号表記入力」のテキスト</summary>
        public string ItemMultipleChoiceNumber { get { return itemMultipleChoiceNumber; } set { itemMultipleChoiceNumber = value; } }

        /// <summary>
        /// An input-type name, following the file's Item prefix for the input-type texts. It is
        /// declared between ItemMultipleChoiceNumber and ItemSelect, but it keeps its own
        /// itemMCNCalculate field and shares nothing with either neighbour.
        /// </summary>
        public string ItemMCNCalculate { get { return itemMCNCalculate; } set { itemMCNCalculate = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「択一入力」のテキスト</summary>
        public string ItemSelect { get { return itemSelect; } set { itemSelect = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「選択入力」のテキスト</summary>
        public string ItemMultiSelect { get { return itemMultiSelect; } set { itemMultiSelect = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「画像入力」のテキスト</summary>
        public string ItemImage { get { return itemImage; } set { itemImage = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「作成」のテキスト</summary>
        public string ItemCreate { get { return itemCreate; } set { itemCreate = value; } }

        /// <summary>システム設定画面（システム設定ボタン押下時および新規報告書作成処理にシステム設定を新規項目追加時）の「点検」のテキスト</summary>
        public string ItemInspect { get { return itemInspect; } set { itemInspect = value; } }

    }
}
