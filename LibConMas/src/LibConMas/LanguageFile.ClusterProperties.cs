namespace LibConMas
{
    /// 言語ファイル
    /// 各項目格納クラス
    public partial class LanguageFile
    {
        /// タブラベル 入力クラスタ
        /// ツールバー：承認
        public string ItemApprove { get => itemApprove; set => itemApprove = value; }

        /// ツールバー：登録
        public string ItemRegistration { get => itemRegistration; set => itemRegistration = value; }

        /// ツールバー:登録日
        public string ItemRegistrationDate { get => itemRegistrationDate; set => itemRegistrationDate = value; }

        /// ツールバー：更新
        public string ItemLatestUpdate { get => itemLatestUpdate; set => itemLatestUpdate = value; }

        /// ツールバー：更新日
        public string ItemLatestUpdateDate { get => itemLatestUpdateDate; set => itemLatestUpdateDate = value; }

        /// ツールバー：QRコード値
        public string ItemQRCode { get => itemQRCode; set => itemQRCode = value; }

        /// ツールバー：スキャナ
        public string ItemCodeReader { get => itemCodeReader; set => itemCodeReader = value; }

        /// ツールバー:GPS
        public string ItemGps { get => itemGps; set => itemGps = value; }

        /// ツールバー：マスタに反映
        public string ItemSelectMaster { get => itemSelectMaster; set => itemSelectMaster = value; }

        /// ツールバー：処理機能
        public string ItemAction { get => itemAction; set => itemAction = value; }

        // ログインユーザー名：入力クラスタ
        public string ItemLoginUser { get => itemLoginUser; set => itemLoginUser = value; }

        // ツールバー：画像値（画像変更）
        public string ItemDrawingImage { get => itemDrawingImage; set => itemDrawingImage = value; }

        // ツールバー:画像図番値（画像変更）
        public string ItemDrawingPinNo { get => itemDrawingPinNo; set => itemDrawingPinNo = value; }
        
        // ツールバー:ピン固有項目値
        public string ItemPinItemTableNo { get => itemPinItemTableNo; set => itemPinItemTableNo = value; }

        /// ツールバー：録音値（プロファイル再生）
        public string ItemAudioRecording { get => itemAudioRecording; set => itemAudioRecording = value; }

        /// ツールバー：Scandit値（製品設定）
        public string ItemScandit { get => itemScandit; set => itemScandit = value; }
        
        /// ツールバー：EdgeOCR値
        public string ItemEdgeOCR { get => itemEdgeOCR; set => itemEdgeOCR = value; }

        /// 選択/入力グリッド データ部１
        public string DataSelectGridData1 { get => dataSelectGridData1; set => dataSelectGridData1 = value; }

        /// 選択/入力グリッド データ部２
        public string DataSelectGridData2 { get => dataSelectGridData2; set => dataSelectGridData2 = value; }

        /// 選択/入力グリッド データ部３
        public string DataSelectGridData3 { get => dataSelectGridData3; set => dataSelectGridData3 = value; }

        /// 選択/入力グリッド データ部４
        public string DataSelectGridData4 { get => dataSelectGridData4; set => dataSelectGridData4 = value; }

        /// MCNグリッド データ部１
        public string DataMCNGridData1 { get => dataMCNGridData1; set => dataMCNGridData1 = value; }

        /// MCNグリッド データ部２
        public string DataMCNGridData2 { get => dataMCNGridData2; set => dataMCNGridData2 = value; }

        /// MCNグリッド データ部３
        public string DataMCNGridData3 { get => dataMCNGridData3; set => dataMCNGridData3 = value; }

        /// MCNグリッド データ部４
        public string DataMCNGridData4 { get => dataMCNGridData4; set => dataMCNGridData4 = value; }

        /// MCNグリッド データ部５
        public string DataMCNGridData5 { get => dataMCNGridData5; set => dataMCNGridData5 = value; }

        /// MCNグリッド データ部６
        public string DataMCNGridData6 { get => dataMCNGridData6; set => dataMCNGridData6 = value; }

        /// 線分太さ
        public string LblLineWidth { get => lblLineWidth; set => lblLineWidth = value; }

        /// 線分の色
        public string LblLineColor { get => lblLineColor; set => lblLineColor = value; }

        /// 線分塗りつぶしor塗りの色
        public string LblPaintColor { get => lblPaintColor; set => lblPaintColor = value; }

        /// 背景
        public string LblBackGround { get => lblBackGround; set => lblBackGround = value; }

        /// 不透明度
        public string LblOpacity { get => lblOpacity; set => lblOpacity = value; }

        /// 指定色で塗る
        public string LblPaint { get => lblPaint; set => lblPaint = value; }

        /// 入力可能な最小値を取得
        public string LblUseAllowMin { get => lblUseAllowMin; set => lblUseAllowMin = value; }

        /// 入力可能な最小値
        public string TxtUseAllowMin { get => txtUseAllowMin; set => txtUseAllowMin = value; }

        /// 入力可能な最小値の値 
        public string LblAllowMinValue { get => lblAllowMinValue; set => lblAllowMinValue = value; }

        /// 入力可能な最小値のパラメータ
        public string LblAllowMinParameter { get => lblAllowMinParameter; set => lblAllowMinParameter = value; }

        /// 背景色
        public string LblBackgroundColor { get => lblBackgroundColor; set => lblBackgroundColor = value; }

        /// 入力可能な最大値を取得
        public string LblUseAllowMax { get => lblUseAllowMax; set => lblUseAllowMax = value; }

        /// 入力可能な最大値
        public string TxtUseAllowMax { get => txtUseAllowMax; set => txtUseAllowMax = value; }

        /// 入力可能な最大値の値 
        public string LblAllowMaxValue { get => lblAllowMaxValue; set => lblAllowMaxValue = value; }

        /// 入力可能な最大値のパラメータ
        public string LblAllowMaxParameter { get => lblAllowMaxParameter; set => lblAllowMaxParameter = value; }

        /// 警告メッセージ
        public string TxtUseInvalidMessage { get => txtUseInvalidMessage; set => txtUseInvalidMessage = value; }

        /// 連携クラスタ
        public string CbxReferenceCluster { get => cbxReferenceCluster; set => cbxReferenceCluster = value; }

        /// 背景色　塗りつぶしなし
        public string ItemBackgroundColorNoFill { get => itemBackgroundColorNoFill; set => itemBackgroundColorNoFill = value; }

        /// クラスタ名取得
        public string LblClusterNameParam { get => lblClusterNameParam; set => lblClusterNameParam = value; }

        /// 時刻計算方式
        public string LblTimeCalculateType { get => lblTimeCalculateType; set => lblTimeCalculateType = value; }

        /// 時刻計算方式：24時間制
        public string CheckTimeCalculateType0 { get => checkTimeCalculateType0; set => checkTimeCalculateType0 = value; }

        /// 時刻計算方式：日跨ぎ
        public string CheckTimeCalculateType1 { get => checkTimeCalculateType1; set => checkTimeCalculateType1 = value; }

        /// 中断時間：秒
        public string TimeCalculateSecond { get => timeCalculateSecond; set => timeCalculateSecond = value; }

        /// 中断時間：ミリ秒
        public string TimeCalculateMillisecond { get => timeCalculateMillisecond; set => timeCalculateMillisecond = value; }

        /// 中断
        public string BtnIntermission { get => btnIntermission; set => btnIntermission = value; }

        /// 単位：時間
        public string CheckHour { get => checkHour; set => checkHour = value; }

        /// 単位：分
        public string CheckMinute { get => checkMinute; set => checkMinute = value; }

        /// 移動コピークリア：ラベル
        public string LblMoveCopyClear { get => lblMoveCopyClear; set => lblMoveCopyClear = value; }

        /// 移動コピークリア：コンボボックス
        public string CbxMoveCopyClear { get => cbxMoveCopyClear; set => cbxMoveCopyClear = value; }

        /// 初期値を表示
        public string CbxDisplayDefaultValue { get => cbxDisplayDefaultValue; set => cbxDisplayDefaultValue = value; }

        /// 国際WF：選択クラスタ名
        public string LblCooperationCluster { get => lblCooperationCluster; set => lblCooperationCluster = value; }

        /// 国際WF：コンボボックス　説明文書
        public string CbxCooperationCluster { get => cbxCooperationCluster; set => cbxCooperationCluster = value; }

        /// 状態保持対象の選択クラスタインデックス
        public string LblFocusClusterIndex { get => lblFocusClusterIndex; set => lblFocusClusterIndex = value; }

        /// 状態保持対象の選択クラスタインデックス：コンボボックス
        public string CbxFocusClusterIndex { get => cbxFocusClusterIndex; set => cbxFocusClusterIndex = value; }

        /// 状態保持対象の選択クラスタゲートウェイバージョン
        public string LblFocusClusterGatewayVersion { get => lblFocusClusterGatewayVersion; set => lblFocusClusterGatewayVersion = value; }

        /// EXCEL帳票ボタン一覧
        public string LblExcelOutputValue { get => lblExcelOutputValue; set => lblExcelOutputValue = value; }

        /// EXCEL帳票ボタン一覧：コンボボックス
        public string CbxExcelOutputValue { get => cbxExcelOutputValue; set => cbxExcelOutputValue = value; }

        /// 入力クラスタ : 言語ファイルの対象となるTabItemのName
        public string TabItemExInput { get => tabItemExInput; set => tabItemExInput = value; }

        /// クラスタ名
        public string LblClusterName { get => lblClusterName; set => lblClusterName = value; }

        /// クラスタ型
        public string LblClusterType { get => lblClusterType; set => lblClusterType = value; }

        /// ダイアログ 保存ボタン
        public string ButtonDialogOk { get => buttonDialogOk; set => buttonDialogOk = value; }

        /// ダイアログ キャンセルボタン
        public string ButtonDialogCancel { get => buttonDialogCancel; set => buttonDialogCancel = value; }

        /// 一部の入力クラスタ初期値を作業者名にする
        public string CbxSaveInputParameterDefault { get => cbxSaveInputParameterDefault; set => cbxSaveInputParameterDefault = value; }

        /// 自動文字幅調整
        public string CbxEnableAutoFontSize { get => cbxEnableAutoFontSize; set => cbxEnableAutoFontSize = value; }

        /// 入力必須
        public string LblRequired { get => lblRequired; set => lblRequired = value; }

        /// 入力必須：表示文言
        public string TxtRequired { get => txtRequired; set => txtRequired = value; }

        /// 行数
        public string LblLines { get => lblLines; set => lblLines = value; }

        /// 整列
        public string LblAlign { get => lblAlign; set => lblAlign = value; }

        /// 垂直配置
        public string LblVerticalAlign { get => lblVerticalAlign; set => lblVerticalAlign = value; }

        /// フォント
        public string LblFont { get => lblFont; set => lblFont = value; }

        /// 日付表示
        public string LblDateFormat { get => lblDateFormat; set => lblDateFormat = value; }

        /// フォント：表示時刻
        public string LblTimeFormat { get => lblTimeFormat; set => lblTimeFormat = value; }

        /// サイズ
        public string LblFontSize { get => lblFontSize; set => lblFontSize = value; }

        /// 字体
        public string LblWeight { get => lblWeight; set => lblWeight = value; }

        /// 色
        public string LblColor { get => lblColor; set => lblColor = value; }

        /// 外部連携可否
        public string GbExternal { get => gbExternal; set => gbExternal = value; }

        /// 外部連携可否：識別文字列
        public string LblExternal { get => lblExternal; set => lblExternal = value; }

        /// 外部連携可否：コンボボックス
        public string TxtExternal { get => txtExternal; set => txtExternal = value; }

        /// 編集項目
        public string LblEditName { get => lblEditName; set => lblEditName = value; }

        /// 編集項目：複数行設定文字コード
        public string TxtEdit { get => txtEdit; set => txtEdit = value; }

        /// 入力規制
        public string LblInputRestriction { get => lblInputRestriction; set => lblInputRestriction = value; }

        /// 禁止文字
        public string LblProhibitedChar { get => lblProhibitedChar; set => lblProhibitedChar = value; }

        /// 最大文字数
        public string LblMaxChar { get => lblMaxChar; set => lblMaxChar = value; }

        /// 埋め込み
        public string LblPadding { get => lblPadding; set => lblPadding = value; }

        /// 埋め込み文字
        public string LblPaddingChar { get => lblPaddingChar; set => lblPaddingChar = value; }

        /// 最大
        public string LblMax { get => lblMax; set => lblMax = value; }

        /// 最小
        public string LblMin { get => lblMin; set => lblMin = value; }

        /// 小数
        public string LblDecimal { get => lblDecimal; set => lblDecimal = value; }

        /// 刻み
        public string LblStep { get => lblStep; set => lblStep = value; }

        /// 閾値
        public string LblPercentCheck { get => lblPercentCheck; set => lblPercentCheck = value; }

        /// 閾値：警告文
        public string TxtPercentCheck { get => txtPercentCheck; set => txtPercentCheck = value; }

        /// カンマ区切り
        public string LblComma { get => lblComma; set => lblComma = value; }

        /// カンマ区切り：カンマ区切り文字
        public string TxtComma { get => txtComma; set => txtComma = value; }

        /// ゼロ省略表記
        public string LblTruncateZeroMode { get => lblTruncateZeroMode; set => lblTruncateZeroMode = value; }

        /// ゼロ省略表記：コンボボックス
        public string CbxTruncateZeroMode { get => cbxTruncateZeroMode; set => cbxTruncateZeroMode = value; }

        /// 接頭辞
        public string LblPrefix { get => lblPrefix; set => lblPrefix = value; }

        /// 接尾辞
        public string LblSuffix { get => lblSuffix; set => lblSuffix = value; }

        /// キーパッド表示モード
        public string LblKeypadMode { get => lblKeypadMode; set => lblKeypadMode = value; }

        /// キーパッド表示モード 1行目
        public string CbxKeypadMode { get => cbxKeypadMode; set => cbxKeypadMode = value; }

        /// キーパッド表示モード 2行目
        public string CbxKeypadMode2 { get => cbxKeypadMode2; set => cbxKeypadMode2 = value; }

        /// 終端コード
        public string LblTerminationCode { get => lblTerminationCode; set => lblTerminationCode = value; }

        /// 終端コード：コンボボックス
        public string CbxTerminationCode { get => cbxTerminationCode; set => cbxTerminationCode = value; }

        /// クラスタ間の罫線：マーカ
        public string LblMarker { get => lblMarker; set => lblMarker = value; }

        /// 多肢選択MCNグループID：ラベル
        public string LblGroupId { get => lblGroupId; set => lblGroupId = value; }

        /// 多肢選択MCNグループID：ラベルの表示文字
        public string LblGroupIdString { get => lblGroupIdString; set => lblGroupIdString = value; }

        /// 多肢選択MCN自動クリア動作：ラベル
        public string LblClearOptionMultipleChoiceNumber { get => lblClearOptionMultipleChoiceNumber; set => lblClearOptionMultipleChoiceNumber = value; }

        /// 多肢選択MCN自動クリア動作：コンボボックス
        public string CbxMultipleChoiceNumberClearOption { get => cbxMultipleChoiceNumberClearOption; set => cbxMultipleChoiceNumberClearOption = value; }

        /// ラベル総数ラベル
        public string LblTotalLabels { get => lblTotalLabels; set => lblTotalLabels = value; }

        /// 分母のラベル：属性
        public string LblDenominatorLabel { get => lblDenominatorLabel; set => lblDenominatorLabel = value; }

        /// ラベル外参照
        public string LblOutsideLabels { get => lblOutsideLabels; set => lblOutsideLabels = value; }

        /// 計算種別
        public string LblTypeMCNCalculate { get => lblTypeMCNCalculate; set => lblTypeMCNCalculate = value; }

        /// 計算種別：有効ラベル数をラベル総数として使用
        public string LblTotalType { get => lblTotalType; set => lblTotalType = value; }

        /// 計算種別：未記入を除く全ラベル
        public string LblDenominatorType { get => lblDenominatorType; set => lblDenominatorType = value; }

        /// 丸囲
        public string LblCycle { get => lblCycle; set => lblCycle = value; }

        /// 選択肢
        public string LblOval { get => lblOval; set => lblOval = value; }

        /// チェック枠
        public string LblCheckBox { get => lblCheckBox; set => lblCheckBox = value; }

        /// レ
        public string LblCheck { get => lblCheck; set => lblCheck = value; }

        /// 塗りつぶし（丸）
        public string LblFillOval { get => lblFillOval; set => lblFillOval = value; }

        /// 塗りつぶし（四角）
        public string LblFillRect { get => lblFillRect; set => lblFillRect = value; }

        /// 直線（横）
        public string LblHorizontalLine { get => lblHorizontalLine; set => lblHorizontalLine = value; }

        /// 二重線（横）
        public string LblHorizontalDouble { get => lblHorizontalDouble; set => lblHorizontalDouble = value; }

        /// ばってん
        public string LblCross { get => lblCross; set => lblCross = value; }

        /// ばってん（横丸）
        public string LblStretchCross { get => lblStretchCross; set => lblStretchCross = value; }

        /// 複数選択
        public string LblDefaultCheck { get => lblDefaultCheck; set => lblDefaultCheck = value; }

        /// 複数選択：選択記号
        public string TxtDefaultCheck { get => txtDefaultCheck; set => txtDefaultCheck = value; }

        /// 自動記入
        public string LblDefaultUseNumeric { get => lblDefaultUseNumeric; set => lblDefaultUseNumeric = value; }

        /// 自動記入：コンボボックス
        public string CbxDefaultUseNumeric { get => cbxDefaultUseNumeric; set => cbxDefaultUseNumeric = value; }

        /// 選択数値
        public string LblSelectedNumeric { get => lblSelectedNumeric; set => lblSelectedNumeric = value; }

        /// 行ビューの設定方法
        public string LblLineSettingMode { get => lblLineSettingMode; set => lblLineSettingMode = value; }

        /// 選択モード
        public string LblLineSelectMode { get => lblLineSelectMode; set => lblLineSelectMode = value; }

        /// 行ビューのフォントサイズ
        public string LblLineFontSize { get => lblLineFontSize; set => lblLineFontSize = value; }

        /// 行ビューの表示対象
        public string LblLineDisplayAllMode { get => lblLineDisplayAllMode; set => lblLineDisplayAllMode = value; }

        /// コンボボックス：ボタン選択
        public string CbxLineSelectItemMode { get => cbxLineSelectItemMode; set => cbxLineSelectItemMode = value; }

        /// コンボボックス：フォントサイズ
        public string RbtnLineFontSize0 { get => rbtnLineFontSize0; set => rbtnLineFontSize0 = value; }

        /// コンボボックス：中
        public string RbtnLineFontSize1 { get => rbtnLineFontSize1; set => rbtnLineFontSize1 = value; }

        /// コンボボックス：大
        public string RbtnLineFontSize2 { get => rbtnLineFontSize2; set => rbtnLineFontSize2 = value; }

        /// コンボボックス：表示対象
        public string CbxLineDisplay { get => cbxLineDisplay; set => cbxLineDisplay = value; }

        /// コンボボックス：キー
        public string CbxGatewaySelect { get => cbxGatewaySelect; set => cbxGatewaySelect = value; }

        /// ラベルクラスタ Display
        public string LblDisplay { get => lblDisplay; set => lblDisplay = value; }

        /// コンボボックス：ラベルのみ
        public string ItemDisplayLabels { get => itemDisplayLabels; set => itemDisplayLabels = value; }

        /// コンボボックス：項目情報のみ
        public string ItemDisplayItems { get => itemDisplayItems; set => itemDisplayItems = value; }

        /// コンボボックス：ラベル+項目情報
        public string ItemDisplayItemsAndLabels { get => itemDisplayItemsAndLabels; set => itemDisplayItemsAndLabels = value; }

        /// 詳細認識：選択
        public string LblSelectItem { get => lblSelectItem; set => lblSelectItem = value; }

        /// 自動入力
        public string LblAutoInput { get => lblAutoInput; set => lblAutoInput = value; }

        /// 不可
        public string LblItemNotAuto { get => lblItemNotAuto; set => lblItemNotAuto = value; }

        /// リアルタイム認識
        public string LblItemAuto { get => lblItemAuto; set => lblItemAuto = value; }

        /// 詳細認識
        public string LblItemTap { get => lblItemTap; set => lblItemTap = value; }

        /// リアルタイム認識（日付）
        public string LblItemAutoDate { get => lblItemAutoDate; set => lblItemAutoDate = value; }

        /// 詳細認識（日付）
        public string LblItemTapDate { get => lblItemTapDate; set => lblItemTapDate = value; }

        /// 初回入力の確認
        public string TxtFirstOnlyCheck { get => txtFirstOnlyCheck; set => txtFirstOnlyCheck = value; }

        /// 初回入力：チェック
        public string LblFirstOnlyCheck { get => lblFirstOnlyCheck; set => lblFirstOnlyCheck = value; }

        /// 相違ダイアログ
        public string TxtDialogCheck { get => txtDialogCheck; set => txtDialogCheck = value; }

        /// 演算
        public string LblCalculateText { get => lblCalculateText; set => lblCalculateText = value; }

        /// 相違検知
        public string LblValidation { get => lblValidation; set => lblValidation = value; }

        /// 相違検知：合致信号
        public string LblValidationSignal { get => lblValidationSignal; set => lblValidationSignal = value; }

        /// 相違検知：厳密
        public string LblValidationStrict { get => lblValidationStrict; set => lblValidationStrict = value; }

        /// ゼロ判定
        public string LblNzCheck { get => lblNzCheck; set => lblNzCheck = value; }

        /// ゼロ判定：偽判定値
        public string TxtNzCheck { get => txtNzCheck; set => txtNzCheck = value; }

        /// 入力手段
        public string LblInputType { get => lblInputType; set => lblInputType = value; }

        /// 署名タイプ
        public string LblSignType { get => lblSignType; set => lblSignType = value; }

        /// 手書
        public string LblStamp { get => lblStamp; set => lblStamp = value; }

        /// 電子署名
        public string LblSign { get => lblSign; set => lblSign = value; }

        /// 署名：ショートカット
        public string LblSignShortcut { get => lblSignShortcut; set => lblSignShortcut = value; }

        /// 署名：ショートカット：コンボボックス
        public string CbxSignShortcut { get => cbxSignShortcut; set => cbxSignShortcut = value; }

        /// ユーザー表示
        public string LblDisplayUser { get => lblDisplayUser; set => lblDisplayUser = value; }

        /// ユーザー表示：名称
        public string LblDisplayUserName { get => lblDisplayUserName; set => lblDisplayUserName = value; }

        /// ユーザー表示：ID
        public string LblDisplayUserID { get => lblDisplayUserID; set => lblDisplayUserID = value; }

        /// ユーザー表示："ID+名称"
        public string LblDisplayUserIDandName { get => lblDisplayUserIDandName; set => lblDisplayUserIDandName = value; }

        /// 日付表示
        public string LblDateDay { get => lblDateDay; set => lblDateDay = value; }

        /// 日付表示：日付型
        public string TxtDateDay { get => txtDateDay; set => txtDateDay = value; }

        /// 日付表示：日時型
        public string LblDateFormatDateTime { get => lblDateFormatDateTime; set => lblDateFormatDateTime = value; }

        /// 日付表示：日時型
        public string TxtDateDayTime { get => txtDateDayTime; set => txtDateDayTime = value; }

        /// 年月日（長音無）
        public string TxtDateFormat1 { get => txtDateFormat1; set => txtDateFormat1 = value; }

        /// 年月日（半角スラッシュ区切り）
        public string TxtDateFormat2 { get => txtDateFormat2; set => txtDateFormat2 = value; }

        /// 年月日（全角スラッシュ区切り）
        public string TxtDateFormat3 { get => txtDateFormat3; set => txtDateFormat3 = value; }

        /// 年月日月日年
        public string TxtDateFormat4 { get => txtDateFormat4; set => txtDateFormat4 = value; }

        /// 年月日（西暦）
        public string TxtDateFormat5 { get => txtDateFormat5; set => txtDateFormat5 = value; }

        /// 年月日
        public string TxtDateFormat6 { get => txtDateFormat6; set => txtDateFormat6 = value; }

        /// スラッシュ年月
        public string TxtDateFormat7 { get => txtDateFormat7; set => txtDateFormat7 = value; }

        /// 年(西暦)月日
        public string TxtDateFormat8 { get => txtDateFormat8; set => txtDateFormat8 = value; }

        /// スラッシュ年月日
        public string TxtDateFormat9 { get => txtDateFormat9; set => txtDateFormat9 = value; }

        /// 月日年
        public string TxtDateFormat10 { get => txtDateFormat10; set => txtDateFormat10 = value; }

        /// 月日
        public string TxtDateFormat11 { get => txtDateFormat11; set => txtDateFormat11 = value; }

        /// 日月年
        public string TxtDateFormat12 { get => txtDateFormat12; set => txtDateFormat12 = value; }

        /// 月年
        public string TxtDateFormat13 { get => txtDateFormat13; set => txtDateFormat13 = value; }

        /// 月年（西暦）
        public string TxtDateFormat14 { get => txtDateFormat14; set => txtDateFormat14 = value; }

        /// 年月
        public string TxtDateFormat15 { get => txtDateFormat15; set => txtDateFormat15 = value; }
        
        /// 年月（西暦）
        public string TxtDateFormat16 { get => txtDateFormat16; set => txtDateFormat16 = value; }
        
        /// 年月（ドット）
        public string TxtDateFormat17 { get => txtDateFormat17; set => txtDateFormat17 = value; }
        
        /// 年月（西暦）January
        public string TxtDateFormat18 { get => txtDateFormat18; set => txtDateFormat18 = value; }
        
        /// yyyy-01-MMMM-d
        public string TxtDateFormat19 { get => txtDateFormat19; set => txtDateFormat19 = value; }
        
        /// d-MMM-yyyy
        public string TxtDateFormat20 { get => txtDateFormat20; set => txtDateFormat20 = value; }
        
        /// MMM-d-yyyy
        public string TxtDateFormat21 { get => txtDateFormat21; set => txtDateFormat21 = value; }
        
        /// yyyy-MMM-d
        public string TxtDateFormat22 { get => txtDateFormat22; set => txtDateFormat22 = value; }
        
        /// 年号元年１月１日
        public string TxtDateFormat23 { get => txtDateFormat23; set => txtDateFormat23 = value; }
        
        /// 年号元年１月
        public string TxtDateFormat24 { get => txtDateFormat24; set => txtDateFormat24 = value; }
        
        /// 年号　２４　　１　　１
        public string TxtDateFormat25 { get => txtDateFormat25; set => txtDateFormat25 = value; }

        /// 年号　２４　　１　　１　温
        public string TxtDateFormat26 { get => txtDateFormat26; set => txtDateFormat26 = value; }

        /// 年号　２４　　１　　１　Thu
        public string TxtDateFormat27 { get => txtDateFormat27; set => txtDateFormat27 = value; }

        /// 年号　２４　　１　　１
        public string TxtDateFormat28 { get => txtDateFormat28; set => txtDateFormat28 = value; }

        /// 令和６　４　３０
        public string TxtDateFormat29 { get => txtDateFormat29; set => txtDateFormat29 = value; }

        /// 令和　６　４　３０　火
        public string TxtDateFormat30 { get => txtDateFormat30; set => txtDateFormat30 = value; }

        /// 年号元年／１月／１日　（　土　）
        public string TxtDateFormat31 { get => txtDateFormat31; set => txtDateFormat31 = value; }

        /// 年号元年／１月／１日（土）
        public string TxtDateFormat32 { get => txtDateFormat32; set => txtDateFormat32 = value; }

        /// 年号　２４　　１　　１　（　土　）
        public string TxtDateFormat33 { get => txtDateFormat33; set => txtDateFormat33 = value; }

        /// 年号　２４　　１　　１　（　土　） 頭0
        public string TxtDateFormat34 { get => txtDateFormat34; set => txtDateFormat34 = value; }

        /// 年号　２４　　１　　１　（　土　） 縦0
        public string TxtDateFormat35 { get => txtDateFormat35; set => txtDateFormat35 = value; }

        /// 【年号】　２４　　１　　１　（　土　）
        public string TxtDateFormat36 { get => txtDateFormat36; set => txtDateFormat36 = value; }

        /// 反対側　[hh]:mm:ssA
        public string TxtTimeFormat1 { get => txtTimeFormat1; set => txtTimeFormat1 = value; }

        /// 反対側　[hh]:mm:ss
        public string TxtTimeFormat2 { get => txtTimeFormat2; set => txtTimeFormat2 = value; }

        /// 反対側　[hh]時mm分ss秒
        public string TxtTimeFormat3 { get => txtTimeFormat3; set => txtTimeFormat3 = value; }

        /// 反対側　HH:mm:ss
        public string TxtTimeFormat4 { get => txtTimeFormat4; set => txtTimeFormat4 = value; }

        /// 反対側　HH:mm
        public string TxtTimeFormat5 { get => txtTimeFormat5; set => txtTimeFormat5 = value; }

        /// 反対側　HH:mm
        public string TxtNumberHoursFormat1 { get => txtNumberHoursFormat1; set => txtNumberHoursFormat1 = value; }

        /// 反対側　[②　時間　③　分]　（間あけあり）
        public string TxtNumberHoursFormat2 { get => txtNumberHoursFormat2; set => txtNumberHoursFormat2 = value; }

        /// 反対側　{②時間③分}　（間あけなし）
        public string TxtNumberHoursFormat3 { get => txtNumberHoursFormat3; set => txtNumberHoursFormat3 = value; }

        /// 原稿用紙マス目出力の条件付一部非表示処理
        public string LblOriginalImage { get => lblOriginalImage; set => lblOriginalImage = value; }

        /// 原稿用紙マス目出力の条件付一部非表示処理 指定値
        public string TxtOriginalImage { get => txtOriginalImage; set => txtOriginalImage = value; }

        /// フリーハンドの初期設定
        public string CbxFreeDrawDefault { get => cbxFreeDrawDefault; set => cbxFreeDrawDefault = value; }

        /// 記入欄の表示サイズ
        public string LblImageSize { get => lblImageSize; set => lblImageSize = value; }

        /// 社外
        public string RbtnImageSizeMode0 { get => rbtnImageSizeMode0; set => rbtnImageSizeMode0 = value; }

        /// 社内
        public string RbtnImageSizeMode1 { get => rbtnImageSizeMode1; set => rbtnImageSizeMode1 = value; }

        /// 自動（背景サイズに合わせる）
        public string RbtnImageSizeMode2 { get => rbtnImageSizeMode2; set => rbtnImageSizeMode2 = value; }

        /// 低：20%
        public string RbtnImageSize0 { get => rbtnImageSize0; set => rbtnImageSize0 = value; }

        /// 中：50%
        public string RbtnImageSize1{ get => rbtnImageSize1; set => rbtnImageSize1 = value; }

        /// 高：80%
        public string RbtnImageSize2 { get => rbtnImageSize2; set => rbtnImageSize2 = value; }

    }
}
