namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// ログイン画面 ログインラベル 言語パス
        /// </summary>
        public string LblUserId { get => lblUserId; set => lblUserId = value; }
        /// <summary>
        /// ログイン画面 パスワードラベル 言語パス
        /// </summary>
        public string LblPassword { get => lblPassword; set => lblPassword = value; }
        /// <summary>
        /// ログイン画面 ログインボタン 言語パス
        /// </summary>
        public string BtnLogin { get => btnLogin; set => btnLogin = value; }
        /// <summary>
        /// ログイン画面 ログインキャンセルボタン 言語パス
        /// </summary>
        public string BtnLoginCancel { get => btnLoginCancel; set => btnLoginCancel = value; }
        /// <summary>
        /// ログイン 言語パス
        /// </summary>
        public string LblLogin { get => lblLogin; set => lblLogin = value; }
        /// <summary>
        /// ログアウト 言語パス
        /// </summary>
        public string LblLogout { get => lblLogout; set => lblLogout = value; }
        /// <summary>
        /// ログインリクエスト画面 タイトル 言語パス
        /// </summary>
        public string TitleLoginRequestWindow { get => titleLoginRequestWindow; set => titleLoginRequestWindow = value; }
        /// <summary>
        /// ログインリクエスト画面 理由入力 言語パス
        /// </summary>
        public string LblRequestComment { get => lblRequestComment; set => lblRequestComment = value; }
        /// <summary>
        /// ログインリクエスト画面 OKボタン 言語パス
        /// </summary>
        public string BtnRequest { get => btnRequest; set => btnRequest = value; }
        /// <summary>
        /// ログインリクエスト画面 キャンセルボタン 言語パス
        /// </summary>
        public string BtnRequestCancel { get => btnRequestCancel; set => btnRequestCancel = value; }

        /// <summary>
        /// 配布申請画面 タイトル 言語パス
        /// </summary>
        public string TitleApplyPublishingWindow { get => titleApplyPublishingWindow; set => titleApplyPublishingWindow = value; }
        /// <summary>
        /// 配布申請画面 メッセージ1 言語パス
        /// </summary>
        public string LblApplyPublishing1 { get => lblApplyPublishing1; set => lblApplyPublishing1 = value; }
        /// <summary>
        /// 配布申請画面 メッセージ2 言語パス
        /// </summary>
        public string LblApplyPublishing2 { get => lblApplyPublishing2; set => lblApplyPublishing2 = value; }

        /// <summary>
        /// 設定画面 タイトル 言語パス
        /// </summary>
        public string TitleSetupWindow { get => titleSetupWindow; set => titleSetupWindow = value; }
        /// <summary>
        /// 設定画面 OKボタン 言語パス
        /// </summary>
        public string BtnSettingOk { get => btnSettingOk; set => btnSettingOk = value; }
        /// <summary>
        /// 設定画面 キャンセルボタン 言語パス
        /// </summary>
        public string BtnSettingCancel { get => btnSettingCancel; set => btnSettingCancel = value; }
        /// <summary>
        /// 設定画面 設定 言語パス
        /// </summary>
        public string TabItemSetting { get => tabItemSetting; set => tabItemSetting = value; }

        /// <summary>
        /// 設定画面 接続URL 言語パス
        /// </summary>
        public string LblUrlSetting { get => lblUrlSetting; set => lblUrlSetting = value; }
        /// <summary>
        /// 設定画面 Expect 100 Continue使用 使用 言語パス
        /// </summary>
        public string CbxExpect100Continue { get => cbxExpect100Continue; set => cbxExpect100Continue = value; }
        /// <summary>
        /// 設定画面 プロキシ使用 使用 言語パス
        /// </summary>
        public string CbxProxySetting { get => cbxProxySetting; set => cbxProxySetting = value; }
        /// <summary>
        /// 設定画面 プロキシ IP 言語パス
        /// </summary>
        public string LblProxyIp { get => lblProxyIp; set => lblProxyIp = value; }
        /// <summary>
        /// 設定画面 プロキシ ポート 言語パス
        /// </summary>
        public string LblProxyPort { get => lblProxyPort; set => lblProxyPort = value; }
        /// <summary>
        /// 設定画面 プロキシ ユーザー 言語パス
        /// </summary>
        public string LblProxyUserId { get => lblProxyUserId; set => lblProxyUserId = value; }
        /// <summary>
        /// 設定画面 プロキシ パスワード 言語パス
        /// </summary>
        public string LblProxyPasswordTitle { get => lblProxyPasswordTitle; set => lblProxyPasswordTitle = value; }
        /// <summary>
        /// 設定画面 通信オーバータイム 言語パス
        /// </summary>
        public string LblRequestTimeout { get => lblRequestTimeout; set => lblRequestTimeout = value; }
        /// <summary>
        /// 設定画面 ログイン設定 言語パス
        /// </summary>
        public string GboxLoginSetting { get => gboxLoginSetting; set => gboxLoginSetting = value; }
        /// <summary>
        /// 設定画面 ネットワーク設定 言語パス
        /// </summary>
        public string LblLoginSetting { get => lblLoginSetting; set => lblLoginSetting = value; }
        /// <summary>
        /// 設定画面 ログイン設定 通常認証 言語パス
        /// </summary>
        public string RbtnUseNormalAuthentication { get => rbtnUseNormalAuthentication; set => rbtnUseNormalAuthentication = value; }
        /// <summary>
        /// 設定画面 ログイン設定 AD認証 言語パス
        /// </summary>
        public string RbtnUseADAuthentication { get => rbtnUseADAuthentication; set => rbtnUseADAuthentication = value; }
        /// <summary>
        /// 設定画面 ログイン設定 MeID認証 言語パス
        /// </summary>
        public string RbtnUseMEIDAuthentication { get => rbtnUseMEIDAuthentication; set => rbtnUseMEIDAuthentication = value; }
        /// <summary>
        /// 設定画面 ログイン設定 MeID認証 言語パス
        /// </summary>
        public string LblMeidLogin { get => lblMeidLogin; set => lblMeidLogin = value; }
        /// <summary>
        /// 設定画面 ログイン設定 接続テスト 言語パス
        /// </summary>
        public string BtnConnectTest { get => btnConnectTest; set => btnConnectTest = value; }
        /// <summary>
        /// 設定画面 クラスター名チェック 言語パス
        /// </summary>
        public string LblClusterNameCheck { get => lblClusterNameCheck; set => lblClusterNameCheck = value; }
        /// <summary>
        /// 設定画面 クラスター名チェック なにもしない 言語パス
        /// </summary>
        public string RbtnNothingNameCheck { get => rbtnNothingNameCheck; set => rbtnNothingNameCheck = value; }
        /// <summary>
        /// 設定画面 クラスター名チェック シート名チェック 言語パス
        /// </summary>
        public string RbtnSheetOnlyNameCheck { get => rbtnSheetOnlyNameCheck; set => rbtnSheetOnlyNameCheck = value; }
        /// <summary>
        /// 設定画面 クラスター名チェック ブック＋シートチェック 言語パス
        /// </summary>
        public string RbtnAllNameCheck { get => rbtnAllNameCheck; set => rbtnAllNameCheck = value; }
        /// <summary>
        /// 設定画面 ライセンス 言語パス
        /// </summary>
        public string TabItemAbout { get => tabItemAbout; set => tabItemAbout = value; }
        /// <summary>
        /// 設定画面 ライセンス リンク 言語パス
        /// </summary>
        public string TextBlockLicenses { get => textBlockLicenses; set => textBlockLicenses = value; }
        /// <summary>
        /// 設定画面 ライセンステキストボックス
        /// </summary>
        public string TxtAboutLicenses { get => txtAboutLicenses; set => txtAboutLicenses = value; }
        /// <summary>
        /// 設定画面 Excelフォントをチェックする 言語パス
        /// </summary>
        public string CbxExcelFontCheck { get => cbxExcelFontCheck; set => cbxExcelFontCheck = value; }
        /// <summary>
        /// 設定画面 Excel入力規則メッセージ表示 言語パス
        /// </summary>
        public string CbxExcelInputMessageCheck { get => cbxExcelInputMessageCheck; set => cbxExcelInputMessageCheck = value; }
        /// <summary>
        /// 設定画面 新Excel機能へ置き換える 言語パス
        /// </summary>
        public string CbxChangeNewExcelFunction { get => cbxChangeNewExcelFunction; set => cbxChangeNewExcelFunction = value; }
        /// <summary>
        /// 設定画面 [設定]ボタンを表示する 言語パス
        /// </summary>
        public string CbxSettingVisible { get => cbxSettingVisible; set => cbxSettingVisible = value; }
        /// <summary>
        /// 設定画面 設定ファイル読込ボタン 言語パス
        /// </summary>
        public string BtnLoadSettingFile { get => btnLoadSettingFile; set => btnLoadSettingFile = value; }
        /// <summary>
        /// 設定画面 ユーザーID・パスワードを記録】にチェックを入れる 言語パス
        /// </summary>
        public string CbxSaveUserIdPassword { get => cbxSaveUserIdPassword; set => cbxSaveUserIdPassword = value; }
        /// <summary>
        /// ログインリクエスト 言語パス
        /// </summary>
        public string LblDisplayMessage { get => lblDisplayMessage; set => lblDisplayMessage = value; }

        /// <summary>
        /// パネルの複数ページ作成 タイトル 言語パス
        /// </summary>
        public string TitleMultiPageWindow { get => titleMultiPageWindow; set => titleMultiPageWindow = value; }
        /// <summary>
        /// パネルの複数ページ作成 タイトル 言語パス
        /// </summary>
        public string LblTitleMultiPage { get => lblTitleMultiPage; set => lblTitleMultiPage = value; }
        /// <summary>
        /// パネルの複数ページ作成 ページナンバー 言語パス
        /// </summary>
        public string LblPageMultiPage { get => lblPageMultiPage; set => lblPageMultiPage = value; }
        /// <summary>
        /// パネルの複数ページ作成 シート名 言語パス
        /// </summary>
        public string LblSheetsMultiPage { get => lblSheetsMultiPage; set => lblSheetsMultiPage = value; }
        /// <summary>
        /// パネルの複数ページ作成 PDF仕上がりサイズ確認 言語パス
        /// </summary>
        public string LblPixelSize { get => lblPixelSize; set => lblPixelSize = value; }
        /// <summary>
        /// パネルの複数ページ作成 PDF仕上がりサイズメニュー削除 言語パス
        /// </summary>
        public string MenuItemMultiPageDelete { get => menuItemMultiPageDelete; set => menuItemMultiPageDelete = value; }
        /// <summary>
        /// パネルの複数ページ作成 OKボタン 言語パス
        /// </summary>
        public string BtnMultiPageOk { get => btnMultiPageOk; set => btnMultiPageOk = value; }
        /// <summary>
        /// パネルの複数ページ作成 キャンセルボタン 言語パス
        /// </summary>
        public string BtnMultiPageCancel { get => btnMultiPageCancel; set => btnMultiPageCancel = value; }
        /// <summary>
        /// パネルの複数ページ作成 ◎ページ数 言語パス
        /// </summary>
        public string TxtSettingPageCount { get => txtSettingPageCount; set => txtSettingPageCount = value; }
        /// <summary>
        /// パネルの複数ページ作成 工程大区分 言語パス
        /// </summary>
        public string TxtBookType { get => txtBookType; set => txtBookType = value; }
        /// <summary>
        /// パネルの複数ページ作成 工程中区分 言語パス
        /// </summary>
        public string TxtSheetType { get => txtSheetType; set => txtSheetType = value; }
        /// <summary>
        /// パネルの複数ページ作成 セット名 言語パス
        /// </summary>
        public string TxtSetType { get => txtSetType; set => txtSetType = value; }
        /// <summary>
        /// パネルの複数ページ作成 報告書形式 言語パス
        /// </summary>
        public string TxtReport { get => txtReport; set => txtReport = value; }

        /// <summary>
        /// PDFのページサイズを確認 タイトル 言語パス
        /// </summary>
        public string TitlePdfPageWindow { get => titlePdfPageWindow; set => titlePdfPageWindow = value; }
        /// <summary>
        /// PDFのページサイズを確認 PDF仕上がりサイズ確認 言語パス
        /// </summary>
        public string LblTitlePdfPage { get => lblTitlePdfPage; set => lblTitlePdfPage = value; }
        /// <summary>
        /// PDFのページサイズを確認 OKボタン 言語パス
        /// </summary>
        public string BtnPdfPageOk { get => btnPdfPageOk; set => btnPdfPageOk = value; }
        /// <summary>
        /// PDFのページサイズを確認 キャンセルボタン 言語パス
        /// </summary>
        public string BtnPdfPageCancel { get => btnPdfPageCancel; set => btnPdfPageCancel = value; }


        /// <summary>
        /// 報告書情報選択 タイトル 言語パス
        /// </summary>
        public string TitleBlankReportInfoWindow { get => titleBlankReportInfoWindow; set => titleBlankReportInfoWindow = value; }
        /// <summary>
        /// 報告書情報選択 報告書のデータ 言語パス
        /// </summary>
        public string LblSheetTitle { get => lblSheetTitle; set => lblSheetTitle = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 1括り目 言語パス
        /// </summary>
        public string LblSheetNote { get => lblSheetNote; set => lblSheetNote = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 1括り目 名称欄 言語パス
        /// </summary>
        public string LblSheetNoteName { get => lblSheetNoteName; set => lblSheetNoteName = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 1括り目 データ 言語パス
        /// </summary>
        public string LblSheetNoteData { get => lblSheetNoteData; set => lblSheetNoteData = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote1 { get => lblSheetNote1; set => lblSheetNote1 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote2 { get => lblSheetNote2; set => lblSheetNote2 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote3 { get => lblSheetNote3; set => lblSheetNote3 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote4 { get => lblSheetNote4; set => lblSheetNote4 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote5 { get => lblSheetNote5; set => lblSheetNote5 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote6 { get => lblSheetNote6; set => lblSheetNote6 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote7 { get => lblSheetNote7; set => lblSheetNote7 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote8 { get => lblSheetNote8; set => lblSheetNote8 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote9 { get => lblSheetNote9; set => lblSheetNote9 = value; }
        /// <summary>
        /// 報告書情報選択 注意事項 言語パス
        /// </summary>
        public string LblSheetNote10 { get => lblSheetNote10; set => lblSheetNote10 = value; }
        /// <summary>
        /// 報告書情報選択 画像を交換 言語パス
        /// </summary>
        public string BtnChangeImage { get => btnChangeImage; set => btnChangeImage = value; }
        /// <summary>
        /// 報告書情報選択 画像を交換（複数） 言語パス
        /// </summary>
        public string BtnChangeImageMulti { get => btnChangeImageMulti; set => btnChangeImageMulti = value; }
        /// <summary>
        /// 報告書情報選択 OKボタン 言語パス
        /// </summary>
        public string BtnBlankReportInfoOK { get => btnBlankReportInfoOK; set => btnBlankReportInfoOK = value; }
        /// <summary>
        /// 報告書情報選択 キャンセルボタン 言語パス
        /// </summary>
        public string BtnBlankReportInfoCancel { get => btnBlankReportInfoCancel; set => btnBlankReportInfoCancel = value; }
        /// <summary>
        /// 報告書情報選択 配布申請 言語パス
        /// </summary>
        public string LblCopyDisable { get => lblCopyDisable; set => lblCopyDisable = value; }
        /// <summary>
        /// 報告書情報選択 配布OK/申請・配布DNG 言語パス
        /// </summary>
        public string RbtnCopyAble { get => rbtnCopyAble; set => rbtnCopyAble = value; }
        /// <summary>
        /// 報告書情報選択 配布申請 言語パス
        /// </summary>
        public string RbtnCopyDisable { get => rbtnCopyDisable; set => rbtnCopyDisable = value; }





        /// <summary>
        /// 数値取り込み設定 数値取り込み設定 言語パス
        /// </summary>
        public string LblGridValueLinkTitle { get => lblGridValueLinkTitle; set => lblGridValueLinkTitle = value; }
        /// <summary>
        /// 数値取り込み設定 追加ボタン 言語パス
        /// </summary>
        public string BtnAddValueLink { get => btnAddValueLink; set => btnAddValueLink = value; }
        /// <summary>
        /// 数値取り込み設定 編集ボタン 言語パス
        /// </summary>
        public string BtnEditValueLink { get => btnEditValueLink; set => btnEditValueLink = value; }
        /// <summary>
        /// 数値取り込み設定 削除ボタン 言語パス
        /// </summary>
        public string BtnDeleteValueLink { get => btnDeleteValueLink; set => btnDeleteValueLink = value; }


        /// <summary>
        /// 数値取り込み設定 保存ボタン 言語パス
        /// </summary>
        public string BtnSaveValueLink { get => btnSaveValueLink; set => btnSaveValueLink = value; }
        /// <summary>
        /// 数値取り込み設定 グリッド1列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkPreData1 { get => xamDataGridValueLinkPreData1; set => xamDataGridValueLinkPreData1 = value; }
        /// <summary>
        /// 数値取り込み設定 グリッド2列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkPreData2 { get => xamDataGridValueLinkPreData2; set => xamDataGridValueLinkPreData2 = value; }
        /// <summary>
        /// 数値取り込み設定 グリッド3列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkPreData3 { get => xamDataGridValueLinkPreData3; set => xamDataGridValueLinkPreData3 = value; }
        /// <summary>
        /// 数値取り込み設定 出力後のグリッド1列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkSecData1 { get => xamDataGridValueLinkSecData1; set => xamDataGridValueLinkSecData1 = value; }
        /// <summary>
        /// 数値取り込み設定 出力後のグリッド2列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkSecData2 { get => xamDataGridValueLinkSecData2; set => xamDataGridValueLinkSecData2 = value; }
        /// <summary>
        /// 数値取り込み設定 出力後のグリッド3列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkSecData3 { get => xamDataGridValueLinkSecData3; set => xamDataGridValueLinkSecData3 = value; }
        /// <summary>
        /// 数値取り込み設定 編集画面のグリッド1列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkData1 { get => xamDataGridValueLinkData1; set => xamDataGridValueLinkData1 = value; }
        /// <summary>
        /// 数値取り込み設定 編集画面のグリッド2列目 言語パス
        /// </summary>
        public string XamDataGridValueLinkData2 { get => xamDataGridValueLinkData2; set => xamDataGridValueLinkData2 = value; }





        /// <summary>
        /// 阻害判定 阻害判定 言語パス
        /// </summary>
        public string LblInequalityTitle { get => lblInequalityTitle; set => lblInequalityTitle = value; }
        /// <summary>
        /// ネットワーク設定 ネットワーク設定 言語パス
        /// </summary>
        public string LblNetworkSettingTitle { get => lblNetworkSettingTitle; set => lblNetworkSettingTitle = value; }
        /// <summary>
        /// 阻害判定 前ステップ 言語パス
        /// </summary>
        public string LblPreInequality { get => lblPreInequality; set => lblPreInequality = value; }
        /// <summary>
        /// 阻害判定 次ステップ 言語パス
        /// </summary>
        public string LblSecInequality { get => lblSecInequality; set => lblSecInequality = value; }
        /// <summary>
        /// 阻害判定 阻害しない 言語パス
        /// </summary>
        public string CheckNetworkSkipOk { get => checkNetworkSkipOk; set => checkNetworkSkipOk = value; }
        /// <summary>
        /// 阻害判定 警告して通信 言語パス
        /// </summary>
        public string CheckNetworkWarn { get => checkNetworkWarn; set => checkNetworkWarn = value; }
        /// <summary>
        /// 阻害判定 阻害する 言語パス
        /// </summary>
        public string CheckNetworkSkipNg { get => checkNetworkSkipNg; set => checkNetworkSkipNg = value; }
        /// <summary>
        /// 阻害判定 OKボタン 言語パス
        /// </summary>
        public string BtnInequalityOk { get => btnInequalityOk; set => btnInequalityOk = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 タイトル 言語パス
        /// </summary>
        public string LblNextAutoInputStartTitle { get => lblNextAutoInputStartTitle; set => lblNextAutoInputStartTitle = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 例）以下の場所の入力は不要です
        /// </summary>
        public string TxtNoNeedToFillOut { get => txtNoNeedToFillOut; set => txtNoNeedToFillOut = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 次の入力値で出力する
        /// </summary>
        public string RbtnNoNeedNext { get => rbtnNoNeedNext; set => rbtnNoNeedNext = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 別シートにて処理する/直接期待値記入
        /// </summary>
        public string RbtnNoNeedOther { get => rbtnNoNeedOther; set => rbtnNoNeedOther = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 重点αの評価対象を切り替えて判定
        /// </summary>
        public string LblCheckGroupIdModeTitle { get => lblCheckGroupIdModeTitle; set => lblCheckGroupIdModeTitle = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 別シートで判定する
        /// </summary>
        public string RbtnCheckGroupIdMode0 { get => rbtnCheckGroupIdMode0; set => rbtnCheckGroupIdMode0 = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 重点αの評価対象を切り替えて判定
        /// </summary>
        public string RbtnCheckGroupIdMode1 { get => rbtnCheckGroupIdMode1; set => rbtnCheckGroupIdMode1 = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 自動出力を行う（入力値を引き続き）
        /// </summary>
        public string TxtNextAutoInput { get => txtNextAutoInput; set => txtNextAutoInput = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 入力値を引き継ぐ場合は、直前の工程にて未確定の工程を再度選択してCSVを生成してください
        /// </summary>
        public string TxtNextAutoInputRemarks { get => txtNextAutoInputRemarks; set => txtNextAutoInputRemarks = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 引き継ぐ
        /// </summary>
        public string TxtNextAutoInputIn { get => txtNextAutoInputIn; set => txtNextAutoInputIn = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス クリアする
        /// </summary>
        public string TxtNextAutoInputClear { get => txtNextAutoInputClear; set => txtNextAutoInputClear = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 入力値を引き継ぐ
        /// </summary>
        public string RbtnNextAutoInput { get => rbtnNextAutoInput; set => rbtnNextAutoInput = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス クリアする
        /// </summary>
        public string RbtnNextAutoClear { get => rbtnNextAutoClear; set => rbtnNextAutoClear = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 自動出力を行わない
        /// </summary>
        public string RbtnNextAutoInputNo { get => rbtnNextAutoInputNo; set => rbtnNextAutoInputNo = value; }
        /// <summary>
        /// 次に自動入力ページがある場合の動作 言語パス 手動で入力する
        /// </summary>
        public string CbxNextAutoInputEdit { get => cbxNextAutoInputEdit; set => cbxNextAutoInputEdit = value; }

        /// <summary>
        /// 複写の実施確認 タイトル 言語パス
        /// </summary>
        public string LblCopyReportTitle { get => lblCopyReportTitle; set => lblCopyReportTitle = value; }
        /// <summary>
        /// 保存処理の実施確認 文言 言語パス
        /// </summary>
        public string LblCopyReport { get => lblCopyReport; set => lblCopyReport = value; }
        /// <summary>
        /// 複写の実施確認 OKボタン 言語パス
        /// </summary>
        public string BtnPromptOk { get => btnPromptOk; set => btnPromptOk = value; }
        /// <summary>
        /// 複写の実施確認 キャンセルボタン 言語パス
        /// </summary>
        public string BtnPromptCancel { get => btnPromptCancel; set => btnPromptCancel = value; }


        /// <summary>
        /// クラスター 拡張子 言語パス
        /// </summary>
        public string LblExtension { get => lblExtension; set => lblExtension = value; }
        /// <summary>
        /// クラスター 拡張子（すべて） 言語パス
        /// </summary>
        public string LblExtensionAll { get => lblExtensionAll; set => lblExtensionAll = value; }

        /// <summary>
        /// クラスター 西暦（下４桁） 言語パス
        /// </summary>
        public string PreviewYear { get => previewYear; set => previewYear = value; }
        /// <summary>
        /// クラスター 月 言語パス
        /// </summary>
        public string PreviewMonth { get => previewMonth; set => previewMonth = value; }
        /// <summary>
        /// クラスター 日 言語パス
        /// </summary>
        public string PreviewDay { get => previewDay; set => previewDay = value; }
        /// <summary>
        /// クラスター 時刻 言語パス
        /// </summary>
        public string PreviewTime { get => previewTime; set => previewTime = value; }
        /// <summary>
        /// クラスター 分 言語パス
        /// </summary>
        public string PreviewMinute { get => previewMinute; set => previewMinute = value; }
        /// <summary>
        /// クラスター 秒 言語パス
        /// </summary>
        public string PreviewSecond { get => previewSecond; set => previewSecond = value; }
        /// <summary>
        /// クラスター 数値時間 言語パス
        /// </summary>
        public string PreviewNumericHour { get => previewNumericHour; set => previewNumericHour = value; }
        /// <summary>
        /// クラスター 文字 言語パス
        /// </summary>
        public string PreviewText { get => previewText; set => previewText = value; }
        /// <summary>
        /// クラスター 名前 言語パス
        /// </summary>
        public string PreviewUserName { get => previewUserName; set => previewUserName = value; }
        /// <summary>
        /// クラスター 社員番号 言語パス
        /// </summary>
        public string PreviewUserId { get => previewUserId; set => previewUserId = value; }
        /// <summary>
        /// クラスター 社員番号＋名前 言語パス
        /// </summary>
        public string PreviewUserIDandName { get => previewUserIDandName; set => previewUserIDandName = value; }
        /// <summary>
        /// クラスター 通番 言語パス
        /// </summary>
        public string PreviewAutoNumber { get => previewAutoNumber; set => previewAutoNumber = value; }

        /// <summary>
        /// クラスター 選択 言語パス
        /// </summary>
        public string ClusterSelect { get => clusterSelect; set => clusterSelect = value; }
        /// <summary>
        /// クラスター 外部 言語パス
        /// </summary>
        public string ClusterExternal { get => clusterExternal; set => clusterExternal = value; }
        /// <summary>
        /// クラスター 複写制限前 言語パス
        /// </summary>
        public string ClusterCopyPre { get => clusterCopyPre; set => clusterCopyPre = value; }
        /// <summary>
        /// クラスター 複写制限後 言語パス
        /// </summary>
        public string ClusterCopySec { get => clusterCopySec; set => clusterCopySec = value; }
        /// <summary>
        /// クラスター 通信前 言語パス
        /// </summary>
        public string ClusterNetworkPre { get => clusterNetworkPre; set => clusterNetworkPre = value; }
        /// <summary>
        /// クラスター 通信後 言語パス
        /// </summary>
        public string ClusterNetworkSec { get => clusterNetworkSec; set => clusterNetworkSec = value; }
        /// <summary>
        /// クラスター 振分前 言語パス
        /// </summary>
        public string ClusterMoveCopyPre { get => clusterMoveCopyPre; set => clusterMoveCopyPre = value; }
        /// <summary>
        /// クラスター 振分後 言語パス
        /// </summary>
        public string ClusterMoveCopySec { get => clusterMoveCopySec; set => clusterMoveCopySec = value; }
        /// <summary>
        /// クラスター 工数算出前 言語パス
        /// </summary>
        public string ClusterTimeCalculatePre { get => clusterTimeCalculatePre; set => clusterTimeCalculatePre = value; }
        /// <summary>
        /// クラスター 工数算出後 言語パス
        /// </summary>
        public string ClusterTimeCalculateSec { get => clusterTimeCalculateSec; set => clusterTimeCalculateSec = value; }
        /// <summary>
        /// クラスター QRクラスター 言語パス
        /// </summary>
        public string ClusterQr { get => clusterQr; set => clusterQr = value; }
        /// <summary>
        /// クラスター QRクラスター 前 言語パス
        /// </summary>
        public string ClusterQrPre { get => clusterQrPre; set => clusterQrPre = value; }
        /// <summary>
        /// クラスター QRクラスター 後 言語パス
        /// </summary>
        public string ClusterQrSec { get => clusterQrSec; set => clusterQrSec = value; }
        /// <summary>
        /// クラスター DPM 言語パス
        /// </summary>
        public string ClusterDpm { get => clusterDpm; set => clusterDpm = value; }
        /// <summary>
        /// クラスター 出力設備コード 言語パス
        /// </summary>
        public string ClusterDeviceCode { get => clusterDeviceCode; set => clusterDeviceCode = value; }


        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string TabItemExClusterNotes { get => tabItemExClusterNotes; set => tabItemExClusterNotes = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote { get => lblClusterNote; set => lblClusterNote = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNoteName { get => lblClusterNoteName; set => lblClusterNoteName = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNoteData { get => lblClusterNoteData; set => lblClusterNoteData = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote1 { get => lblClusterNote1; set => lblClusterNote1 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote2 { get => lblClusterNote2; set => lblClusterNote2 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote3 { get => lblClusterNote3; set => lblClusterNote3 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote4 { get => lblClusterNote4; set => lblClusterNote4 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote5 { get => lblClusterNote5; set => lblClusterNote5 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote6 { get => lblClusterNote6; set => lblClusterNote6 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote7 { get => lblClusterNote7; set => lblClusterNote7 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote8 { get => lblClusterNote8; set => lblClusterNote8 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote9 { get => lblClusterNote9; set => lblClusterNote9 = value; }
        /// <summary>
        /// クラスター付属品 言語パス
        /// </summary>
        public string LblClusterNote10 { get => lblClusterNote10; set => lblClusterNote10 = value; }

        /// <summary>
        /// 自動採番 西暦（下２桁） 言語パス
        /// </summary>
        public string AutoTitleType1 { get => autoTitleType1; set => autoTitleType1 = value; }
        /// <summary>
        /// 自動採番 月 言語パス
        /// </summary>
        public string AutoTitleType2 { get => autoTitleType2; set => autoTitleType2 = value; }
        /// <summary>
        /// 自動採番 日 言語パス
        /// </summary>
        public string AutoTitleType3 { get => autoTitleType3; set => autoTitleType3 = value; }
        /// <summary>
        /// 自動採番 文字 言語パス
        /// </summary>
        public string AutoTitleType4 { get => autoTitleType4; set => autoTitleType4 = value; }
        /// <summary>
        /// 自動採番 日付（西暦（下２桁）＋月＋日） 言語パス
        /// </summary>
        public string AutoTitleType5 { get => autoTitleType5; set => autoTitleType5 = value; }
        /// <summary>
        /// 自動採番 番号（西暦（下２桁）月日から始まる） 言語パス
        /// </summary>
        public string AutoTitleType6 { get => autoTitleType6; set => autoTitleType6 = value; }
        /// <summary>
        /// 自動採番 番号（西暦（下４桁）月日から始まる） 言語パス
        /// </summary>
        public string AutoTitleType7 { get => autoTitleType7; set => autoTitleType7 = value; }
        /// <summary>
        /// 自動採番 社員番号 言語パス
        /// </summary>
        public string AutoTitleType8 { get => autoTitleType8; set => autoTitleType8 = value; }


        /// <summary>
        /// 自動採番 タイトル 言語パス
        /// </summary>
        public string LblAutoNumberingWindow { get => lblAutoNumberingWindow; set => lblAutoNumberingWindow = value; }
        /// <summary>
        /// 自動採番 数値採番 言語パス
        /// </summary>
        public string AutoNumberingType1 { get => autoNumberingType1; set => autoNumberingType1 = value; }
        /// <summary>
        /// 自動採番 日付＋（-）通番採番 言語パス
        /// </summary>
        public string AutoNumberingType2 { get => autoNumberingType2; set => autoNumberingType2 = value; }
        /// <summary>
        /// 自動採番 前回値を保持する 言語パス
        /// </summary>
        public string CbxUseSaveCount { get => cbxUseSaveCount; set => cbxUseSaveCount = value; }
        /// <summary>
        /// 自動採番 前回値 言語パス
        /// </summary>
        public string LblSaveCount { get => lblSaveCount; set => lblSaveCount = value; }
        /// <summary>
        /// 自動採番 循環 言語パス
        /// </summary>
        public string CbxNumberingCyclicEnabled { get => cbxNumberingCyclicEnabled; set => cbxNumberingCyclicEnabled = value; }
        /// <summary>
        /// 自動採番 選択 言語パス
        /// </summary>
        public string AutoTitleValue1 { get => autoTitleValue1; set => autoTitleValue1 = value; }
        /// <summary>
        /// 自動採番 月 言語パス
        /// </summary>
        public string AutoTitleValue2 { get => autoTitleValue2; set => autoTitleValue2 = value; }
        /// <summary>
        /// 自動採番 日 言語パス
        /// </summary>
        public string AutoTitleValue3 { get => autoTitleValue3; set => autoTitleValue3 = value; }
        /// <summary>
        /// 自動採番 時 言語パス
        /// </summary>
        public string AutoTitleValue4 { get => autoTitleValue4; set => autoTitleValue4 = value; }
        /// <summary>
        /// 自動採番 西暦（下４桁） 言語パス
        /// </summary>
        public string AutoTitleValue5 { get => autoTitleValue5; set => autoTitleValue5 = value; }
        /// <summary>
        /// 自動採番 年（下２桁） 言語パス
        /// </summary>
        public string AutoTitleValue6 { get => autoTitleValue6; set => autoTitleValue6 = value; }
        /// <summary>
        /// 自動採番 年番号（1～9999） 言語パス
        /// </summary>
        public string AutoTitleValue7 { get => autoTitleValue7; set => autoTitleValue7 = value; }
        /// <summary>
        /// 自動採番 数字 言語パス
        /// </summary>
        public string AutoTitleValue8 { get => autoTitleValue8; set => autoTitleValue8 = value; }
        /// <summary>
        /// 自動採番 月 言語パス
        /// </summary>
        public string AutoTitleValue9 { get => autoTitleValue9; set => autoTitleValue9 = value; }
        /// <summary>
        /// 自動採番 日 言語パス
        /// </summary>
        public string AutoTitleValue10 { get => autoTitleValue10; set => autoTitleValue10 = value; }
        /// <summary>
        /// 自動採番 時 言語パス
        /// </summary>
        public string AutoTitleValue11 { get => autoTitleValue11; set => autoTitleValue11 = value; }
        /// <summary>
        /// 自動採番 分 言語パス
        /// </summary>
        public string AutoTitleValue12 { get => autoTitleValue12; set => autoTitleValue12 = value; }
        /// <summary>
        /// 自動採番 秒 言語パス
        /// </summary>
        public string AutoTitleValue13 { get => autoTitleValue13; set => autoTitleValue13 = value; }
        /// <summary>
        /// 自動採番 数値時間 言語パス
        /// </summary>
        public string AutoTitleValue14 { get => autoTitleValue14; set => autoTitleValue14 = value; }
        /// <summary>
        /// 自動採番 数値時間 言語パス
        /// </summary>
        public string AutoTitleValue15 { get => autoTitleValue15; set => autoTitleValue15 = value; }
        /// <summary>
        /// 自動採番 文字 言語パス
        /// </summary>
        public string AutoTitleValue16 { get => autoTitleValue16; set => autoTitleValue16 = value; }
        /// <summary>
        /// 自動採番 グリッド1列目 言語パス
        /// </summary>
        public string AutoTitleValue17 { get => autoTitleValue17; set => autoTitleValue17 = value; }
        /// <summary>
        /// 自動採番 グリッド2列目 言語パス
        /// </summary>
        public string AutoTitleValue18 { get => autoTitleValue18; set => autoTitleValue18 = value; }
        /// <summary>
        /// 自動採番 グリッド3列目 言語パス
        /// </summary>
        public string AutoTitleValue19 { get => autoTitleValue19; set => autoTitleValue19 = value; }
        /// <summary>
        /// 自動採番 グリッド4列目 言語パス
        /// </summary>
        public string AutoTitleValue20 { get => autoTitleValue20; set => autoTitleValue20 = value; }
        /// <summary>
        /// 自動採番 グリッド5列目 言語パス
        /// </summary>
        public string AutoTitleValue21 { get => autoTitleValue21; set => autoTitleValue21 = value; }
        /// <summary>
        /// 自動採番 グリッド6列目 言語パス
        /// </summary>
        public string AutoTitleValue22 { get => autoTitleValue22; set => autoTitleValue22 = value; }
        /// <summary>
        /// 自動採番 グリッド7列目 言語パス
        /// </summary>
        public string AutoTitleValue23 { get => autoTitleValue23; set => autoTitleValue23 = value; }
        /// <summary>
        /// 自動採番 グリッド8列目 言語パス
        /// </summary>
        public string AutoTitleValue24 { get => autoTitleValue24; set => autoTitleValue24 = value; }
        /// <summary>
        /// 自動採番 グリッド9列目 言語パス
        /// </summary>
        public string AutoTitleValue25 { get => autoTitleValue25; set => autoTitleValue25 = value; }
        /// <summary>
        /// 自動採番 グリッド10列目 言語パス
        /// </summary>
        public string AutoTitleValue26 { get => autoTitleValue26; set => autoTitleValue26 = value; }
        /// <summary>
        /// 自動採番 グリッド11列目 言語パス
        /// </summary>
        public string AutoTitleValue27 { get => autoTitleValue27; set => autoTitleValue27 = value; }
        /// <summary>
        /// 自動採番 グリッド12列目 言語パス
        /// </summary>
        public string AutoTitleValue28 { get => autoTitleValue28; set => autoTitleValue28 = value; }
        /// <summary>
        /// 自動採番 グリッド13列目 言語パス
        /// </summary>
        public string AutoTitleValue29 { get => autoTitleValue29; set => autoTitleValue29 = value; }
        /// <summary>
        /// 自動採番 グリッド14列目 言語パス
        /// </summary>
        public string AutoTitleValue30 { get => autoTitleValue30; set => autoTitleValue30 = value; }
        /// <summary>
        /// 自動採番 グリッド15列目 言語パス
        /// </summary>
        public string AutoTitleValue31 { get => autoTitleValue31; set => autoTitleValue31 = value; }
        /// <summary>
        /// 自動採番 グリッド16列目 言語パス
        /// </summary>
        public string AutoTitleValue32 { get => autoTitleValue32; set => autoTitleValue32 = value; }
        /// <summary>
        /// 自動採番 グリッド17列目 言語パス
        /// </summary>
        public string AutoTitleValue33 { get => autoTitleValue33; set => autoTitleValue33 = value; }
        /// <summary>
        /// 自動採番 グリッド18列目 言語パス
        /// </summary>
        public string AutoTitleValue34 { get => autoTitleValue34; set => autoTitleValue34 = value; }


        /// <summary>
        /// 自動採番 OKボタン 言語パス
        /// </summary>
        public string BtnOkAutoTitle { get => btnOkAutoTitle; set => btnOkAutoTitle = value; }
        /// <summary>
        /// 自動採番 キャンセルボタン 言語パス
        /// </summary>
        public string BtnCancelAutoTitle { get => btnCancelAutoTitle; set => btnCancelAutoTitle = value; }
        /// <summary>
        /// 自動採番 プレビュー 言語パス
        /// </summary>
        public string LblAutoTitlePreview { get => lblAutoTitlePreview; set => lblAutoTitlePreview = value; }
        /// <summary>
        /// 自動採番 自動採番欄の描画情報 言語パス
        /// </summary>
        public string LblAutoTitleWindow { get => lblAutoTitleWindow; set => lblAutoTitleWindow = value; }
        /// <summary>
        /// 自動採番 グリッド1 言語パス
        /// </summary>
        public string DataAutoTitleGridItem1 { get => dataAutoTitleGridItem1; set => dataAutoTitleGridItem1 = value; }
        /// <summary>
        /// 自動採番 グリッド2 言語パス
        /// </summary>
        public string DataAutoTitleGridItem2 { get => dataAutoTitleGridItem2; set => dataAutoTitleGridItem2 = value; }


        /// <summary>
        /// 設定画面 設定Designer封筒ファイル 言語パス
        /// </summary>
        public string TitleSetupDesignerWindow { get => titleSetupDesignerWindow; set => titleSetupDesignerWindow = value; }
        /// <summary>
        /// 設定画面 OKボタン 言語パス
        /// </summary>
        public string BtnSettingYes { get => btnSettingYes; set => btnSettingYes = value; }
    }
}
