using System;

namespace LibConMas.ImageDb
{
	/// <summary>
	/// チェックマーク認識タイプ
	/// </summary>
	public enum CheckClusterMarkerType
	{
		/// <summary>
		/// 楕円
		/// </summary>
		Oval = 0,

		/// <summary>
		/// 丸囲み
		/// </summary>
		Circle = 1,

		/// <summary>
		/// チェックボックス
		/// </summary>
		CheckBox = 2,

		/// <summary>
		/// チェック
		/// </summary>
		Check = 3,

		/// <summary>
		/// 塗りつぶし楕円
		/// </summary>
		FillOval = 4,

		/// <summary>
		/// 塗りつぶし矩形
		/// </summary>
		FillRect = 5,

		/// <summary>
		/// 横線
		/// </summary>
		HorizontalLine = 6,

		/// <summary>
		/// 二重線
		/// </summary>
		HorizontalDouble = 7,

		/// <summary>
		/// ×
		/// </summary>
		Cross = 8,

		/// <summary>
		/// 枠外×
		/// </summary>
		StretchCross = 9,
	}

	/// <summary>
	/// クラスタ種別
	/// </summary>
	public enum ClusterType
	{
		/// <summary>手書き文字10（作業者が手書き入力した文字を出力する）</summary>
		FreeText = 10,

		/// <summary>手書き図形15（作業者が手書き入力した図形を出力する)</summary>
		FreeDraw = 15,

		/// <summary>印字文字20（あらかじめ書き込まれた文言を出力する）</summary>
		FixedText = 20,

		/// <summary>キーボード文字30（クラウドシステム上のキーボードから入力した文字列を出力する）</summary>
		KeyboardText = 30,

		/// <summary>クラスタ種別：日付40（作業者が入力した日付文字を出力する）</summary>
		Date = 40,

		/// <summary>時刻50（作業者が入力した時刻文字を出力する）</summary>
		Time = 50,

		/// <summary>時刻計算 55</summary>
		TimeCalculate = 55,

		/// <summary>手入力数字60（作業者が入力した数字を出力する）</summary>
		Numeric = 60,

		/// <summary>計算式入力数字 65</summary>
		InputNumeric = 65,

		/// <summary>計算式出力数値67（あらかじめ登録された計算式に応じて計算結果を出力）</summary>
		Calculate = 67,

		/// <summary>選択70（あらかじめクラウドシステムに登録された項目の選択値を出力）</summary>
		Select = 70,

		/// <summary>複数選択80（あらかじめクラウドシステムに登録された複数項目の選択値を出力）</summary>
		MultiSelect = 80,

		/// <summary>チェック90（チェックマークジアログorマーキング画像の枚数を出力）</summary>
		Check = 90,

		/// <summary>イメージ100（イメージファイル名を出力する）</summary>
		Image = 100,

		/// <summary>経過時間 110</summary>
		NumberHours = 110,

		/// <summary>日付 111</summary>
		CalendarDate = 111,

		/// <summary>登録者 112</summary>
		Registration = 112,

		/// <summary>登録日 113</summary>
		RegistrationDate = 113,

		/// <summary>最終更新者 114</summary>
		LatestUpdate = 114,

		/// <summary>最終更新日 115</summary>
		LatestUpdateDate = 115,

		/// <summary>作成者 116</summary>
		Create = 116,

		/// <summary>検閲者 117</summary>
		Inspect = 117,

		/// <summary>承認者 118</summary>
		Approve = 118,

		/// <summary>手書き認識 119</summary>
		Handwriting = 119,

		/// <summary>GPS 120</summary>
		Gps = 120,

		/// <summary>QRコード 121</summary>
		QRCode = 121,

		/// <summary>コードリーダ 122</summary>
		CodeReader = 122,

		/// <summary>複数選択肢(数値) 123</summary>
		MultipleChoiceNumber = 123,

		/// <summary>複数選択肢(数値)(計算) 124</summary>
		MCNCalculate = 124,

		/// <summary>マスタ参照選択 125</summary>
		SelectMaster = 125,

		/// <summary>action 126</summary>
		Action = 126,

		/// <summary>ログインユーザー 127</summary>
		LoginUser = 127,

		/// <summary>手書き軌跡画像 128</summary>
		DrawingImage = 128,

		/// <summary>手書き軌跡ピン番号 129</summary>
		DrawingPinNo = 129,

		/// <summary>ピン項目テーブル番号 130</summary>
		PinItemTableNo = 130,

		/// <summary>録音 131</summary>
		AudioRecording = 131,

		/// <summary>Scandit 132</summary>
		Scandit = 132,

		/// <summary>EdgeOCR 133</summary>
		EdgeOCR = 133,

		/// <summary>
		/// IF文
		/// </summary>
		IfFunction = 150,

		/// <summary>OMRチェック200</summary>
		OmrCheck = 200,

		/// <summary>OMRQR210</summary>
		OmrQr = 210,

		/// <summary>テーブル300</summary>
		Table = 300,

		/// <summary>名刺310</summary>
		BusinessCard = 310,

		/// <summary>10分の1QRコード</summary>
		TeninQr = 500,

		/// <summary>10分の1チェック</summary>
		TeninCheck = 501,

		/// <summary>マスキングイメージ900</summary>
		Mask = 900,

		/// <summary>不明999</summary>
		Unknown = 999,

		// 以下は Excel の計算式変換（014 AnalyzeExcelFunction）が参照先の判定に名前で使う、別版のクラスタ種別。
		// この版では作られない（IsClusterEnabled は false）ので、比較は常に不一致になる。
		CHA_INPUT = 1001, IMAGE_INPUT, CHECKMARK_INPUT, INPUT_SELECT, POWER_INPUT, POWER_SUM, POWER_SUM_PERCENTAGE,
		IP_FREE_INPUT, WIDE_IMAGE_INPUT, REFLECTION, DIAGNOSIS_SEQ, BAR_GRAPH, LINE_GRAPH, COMBINATION_GRAPH, DONUT_GRAPH,
		PIE_GRAPH, PLOT_GRAPH, SCATTER_CHART, BUBBLE_CHART, GANTT_CHART, RADAR_CHART, FUNNEL_CHART
	}


	/// <summary>
	/// 操作：追加、修正、削除
	/// </summary>
	public enum ImportCommand
	{
		/// <summary>追加</summary>
		Add = 0,
		/// <summary>修正</summary>
		Update,
		/// <summary>削除</summary>
		Delete,
		/// <summary>不明</summary>
		Unknown
	}

	/// <summary>
	/// 帳票後処理の区分
	/// </summary>
	public enum ReportPost
	{
		/// <summary>何もしない０</summary>
		NothingToDo = 0,

		/// <summary>論理削除8</summary>
		LogicalDelete = 8,

		/// <summary>物理削除9</summary>
		PhysicalDelete = 9
	}

	/// <summary>
	/// 帳票のステータス
	/// </summary>
	public enum ReportStatus
	{
		/// <summary>解析待ち</summary>
		AnalyzeWaiting = 0,

		/// <summary>解析中</summary>
		Analyzing = 1,

		/// <summary>解析後</summary>
		Analyzed = 5,

		/// <summary>データ使用可能</summary>
		Complete = 2,

		/// <summary>解析不要</summary>
		NoAnalyze = 9
	}

	/// <summary>
	/// 帳票種別
	/// </summary>
	public enum ReportType
	{
		/// <summary>
		/// シート 0
		/// </summary>
		Sheet = 0,

		/// <summary>
		/// 帳票セット　ワンパスで読み取った帳票
		/// </summary>
		Set = 1,

		/// <summary>
		/// 綴り
		/// </summary>
		Book = 2
	}
}
