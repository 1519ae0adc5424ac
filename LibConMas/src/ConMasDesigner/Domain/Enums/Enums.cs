using ConMasDesigner.Domain.ValueDefinitions;
using System;
using System.Text;

namespace ConMasDesigner.Domain.Enums
{
	/// <summary>
	/// 全条件成立フラグ
	/// </summary>
	public enum AllConditionsSatisfiedFlag
	{
		/// <summary>
		/// ×
		/// </summary>
		Off = 0,

		/// <summary>
		/// ○
		/// </summary>
		On,
	}

	/// <summary>
	/// 文字サイズ自動調整
	/// </summary>
	public enum AutomaticFontSizeAdjustment
	{
		/// <summary>
		/// 調整しない
		/// </summary>
		DonotAdjust = 0,

		/// <summary>
		/// 調整する
		/// </summary>
		Adjust,
	}

	/// <summary>
	/// 背景画像形式
	/// </summary>
	public enum BGImageFormat
	{
		/// <summary>
		/// 不明
		/// </summary>
		Unidentified = 0,

		/// <summary>
		/// PNG
		/// </summary>
		Png,

		/// <summary>
		/// JPEG
		/// </summary>
		Jpeg,
	}

	/// <summary>
	/// 文字種
	/// </summary>
	public enum CharacterType
	{
		/// <summary>
		/// 大文字
		/// </summary>
		Uppercase = 0,

		/// <summary>
		/// 小文字
		/// </summary>
		Lowercase,

		/// <summary>
		/// 英字
		/// </summary>
		Alphabet,

		/// <summary>
		/// 数字
		/// </summary>
		Digit,

		/// <summary>
		/// 英数
		/// </summary>
		Alphanumeric,

		/// <summary>
		/// 記号
		/// </summary>
		Symbol,

		/// <summary>
		/// カタカナ
		/// </summary>
		Katakana,

		/// <summary>
		/// ひらがな
		/// </summary>
		Hiragana,

		/// <summary>
		/// 特定文字
		/// </summary>
		SpecifiedCharacters,

		/// <summary>
		/// ワイルドカード
		/// </summary>
		WildCard,
	}

	/// <summary>
	/// クラスタ確認チェックパターン
	/// </summary>
	public enum ClustersCheckPattern
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0,

		/// <summary>
		/// ネットワーク
		/// </summary>
		Network,

		/// <summary>
		/// 数字ネットワークの優先
		/// </summary>
		NetworkPior,

		/// <summary>
		/// 数字ネットワークの順次
		/// </summary>
		NetworkSuccessive,

		/// <summary>
		/// 複写
		/// </summary>
		CarbonCopy,

		/// <summary>
		/// 複写元
		/// </summary>
		CarbonCopyFrom,

		/// <summary>
		/// 複写先
		/// </summary>
		CarbonCopyTo,

		/// <summary>
		/// 移動コピー
		/// </summary>
		MoveCopy,

		/// <summary>
		/// 移動コピー元
		/// </summary>
		MoveCopyFrom,

		/// <summary>
		/// 移動コピー先
		/// </summary>
		MoveCopyTo,

		/// <summary>
		/// デバイスコード分解
		/// </summary>
		DeviceCodeDecomposition,

		/// <summary>
		/// バーコード分解
		/// </summary>
		BarcodeDecomposition,

		/// <summary>
		/// テーブル
		/// </summary>
		Table,

		/// <summary>
		/// 文字置換
		/// </summary>
		ReferenceOfStringReplacement,

		/// <summary>
		/// 帳票名自動生成
		/// </summary>
		ReferenceOfAutoCreationReportName,

		/// <summary>
		/// 自動ナンバリング
		/// </summary>
		ReferenceOfAutomaticallyNumbering,

		/// <summary>
		/// 音声認識辞書
		/// </summary>
		VoiceRecognitionDictionary,

		/// <summary>
		/// システムキーへのコピーを含む全クラスタ
		/// </summary>
		ReferenceOfCopiengToSystemKeys,

		/// <summary>
		/// 帳票親子関係
		/// </summary>
		MasterParentChild,

		/// <summary>
		/// 自動ピン設置
		/// </summary>
		PinningSetting,

		/// <summary>
		/// Scanditクラスタ
		/// </summary>
		IsScandit,

		/// <summary>
		/// Scandit出力先のテーブル
		/// </summary>
		ScanditOutputTable,

		/// <summary>
		/// EdgeOCRのクラスタ
		/// </summary>
		IsEdgeOCR,

		/// <summary>
		/// EdgeOCRの出力先テーブル
		/// </summary>
		EdgeOCROutputTable,

		/// <summary>
		/// EdgeOCRの出力先クラスタ
		/// </summary>
		EdgeOCROutputCluster,

		/// <summary>
		///ネットワークチェックの結果を必要としないごみ入力クラスタ
		/// </summary>
		NetworkWithNonRequiredMark,

		/// <summary>
		/// EdgeOCRマッチングテーブル
		/// </summary>
		EdgeOCRMatchingTable,

		/// <summary>
		/// 外部システム連動条件
		/// </summary>
		ExternalSystemCoordination,

		/// <summary>
		/// 自動ナンバリング
		/// </summary>
		AutomaticallyNumbering,

		/// <summary>
		/// 自動入力設定
		/// </summary>
		AutomaticallyInputSetting,

		/// <summary>
		/// 入力条件設定
		/// </summary>
		InputRestrictionSetting,
	}

	/// <summary>
	/// GTIN含有 非使用 GCP（事業者コード）だけ (フォームデザイナー文言に合わせて使用、出力では文字列を用いる)
	/// </summary>
	public enum ContainsGTIN
	{
		/// <summary>
		/// 非使用
		/// </summary>
		No = 0,

		/// <summary>
		/// GCP（事業者コード）だけ
		/// </summary>
		Yes,
	}

	/// <summary>
	/// 日付クラスタ種別
	/// </summary>
	public enum DateTimeClusterType
	{
		/// <summary>
		/// 範囲(最早)
		/// </summary>
		RangeEarliestCluster = 0,

		/// <summary>
		/// 範囲(最遅)
		/// </summary>
		RangeLatestCluster,

		/// <summary>
		/// 読取(最早)
		/// </summary>
		ReadingEarliestCluster,

		/// <summary>
		/// 読取(最遅)
		/// </summary>
		ReadingLatestCluster,
	}

	/// <summary>
	/// 区切り設定
	/// </summary>
	public enum DelimiterType
	{
		/// <summary>
		/// カンマ
		/// </summary>
		Comma = 0,

		/// <summary>
		/// Tab
		/// </summary>
		Tab,

		/// <summary>
		/// セミコロン
		/// </summary>
		Semicolon,

		/// <summary>
		/// パイプ
		/// </summary>
		Pipe,

		/// <summary>
		/// バイト
		/// </summary>
		Bytes,

		/// <summary>
		/// 不定形
		/// </summary>
		Unformed,

		/// <summary>
		/// OCR区切りあり
		/// </summary>
		WithOCRDelimiter,

		/// <summary>
		/// OCR区切りなし(GS1 ECC200)
		/// </summary>
		WithoutOCRDelimiterEcc200,

		/// <summary>
		/// 識別子あり
		/// </summary>
		WithIndetifier,
	}

	/// <summary>
	/// 実施有無
	/// </summary>
	public enum DoDoNot
	{
		/// <summary>
		/// する
		/// </summary>
		Do = 0,

		/// <summary>
		/// しない
		/// </summary>
		DoNot,
	}

	/// <summary>
	/// 重複判定フラグ
	/// </summary>
	public enum DuplicationJudgment
	{
		/// <summary>
		/// 対象外
		/// </summary>
		Excluded = 0,
	
		/// <summary>
		/// 対象
		/// </summary>
		Target,
	}

	/// <summary>
	/// エンコーディング(画像ファイル)
	/// </summary>
	public enum EncodingType
	{
		/// <summary>
		/// SJIS
		/// </summary>
		SJIS = 0,

		/// <summary>
		/// UTF-8
		/// </summary>
		UTF8,

		/// <summary>
		/// 自動判定
		/// </summary>
		Auto,
	}

	/// <summary>
	/// 禁則文字種の組合わせ
	/// </summary>
	[Flags]
	public enum ErrorOfCombinationCategories
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0x00,

		/// <summary>
		/// 既定値 = 0000001
		/// </summary>
		Default = 0x01,

		/// <summary>
		/// 同一 = 0000010
		/// </summary>
		SameThing = 0x02,

		/// <summary>
		/// 英字と英字以外 = 0000100
		/// </summary>
		English = 0x04,

		/// <summary>
		/// カナ種別 = 0001000 (日本語と英字+日本語以外も含む)
		/// (注) Tagの「02_日本語」とは頭の0が違う!
		/// </summary>
		Japanese = 0x08,

		/// <summary>
		/// 数種別 = 0010000
		/// </summary>
		Numeric = 0x10
	}

	/// <summary>
	/// フォントの太さ
	/// </summary>
	public enum FontWeight
	{
		/// <summary>
		/// 標準
		/// </summary>
		Normal = 0,

		/// <summary>
		/// 斜体
		/// </summary>
		Italic,

		/// <summary>
		/// 太字
		/// </summary>
		Bold,
	}

	/// <summary>
	/// モバイルでの保存可否
	/// </summary>
	public enum MobileSave
	{
		/// <summary>
		/// 保存不可
		/// </summary>
		Unavailable = 0,

		/// <summary>
		/// 保存可
		/// </summary>
		Available,
	}

	/// <summary>
	/// 複数パターン時の扱い
	/// </summary>
	public enum MultiplePatternHandling
	{
		/// <summary>
		/// いずれかのパターンが合っていれば対象
		/// </summary>
		Any = 0,

		/// <summary>
		/// 全てのパターンが合っていれば対象
		/// </summary>
		All,
	}

	/// <summary>
	/// 入力必須区分
	/// </summary>
	public enum NeedForInput
	{
		/// <summary>
		/// 未入力を許す
		/// </summary>
		AllowNoInput = 0,

		/// <summary>
		/// 必須
		/// </summary>
		Required,
	}

	/// <summary>
	/// ピンアイコン種別
	/// </summary>
	public enum PinIconType
	{
		/// <summary>
		/// ピン止した時
		/// </summary>
		Pinning = 0,

		/// <summary>
		/// ピン止解除時
		/// </summary>
		Unpinning,
	}

	/// <summary>
	/// 読取カテゴリ
	/// </summary>
	public enum ReadingCategory
	{
		/// <summary>
		/// 既定
		/// </summary>
		Default = 0,

		/// <summary>
		/// 英数
		/// </summary>
		Alphanumeric = 1,

		/// <summary>
		/// 日本語
		/// </summary>
		Japanese = 2,

		/// <summary>
		/// 数値
		/// </summary>
		Numeric = 3,

		/// <summary>
		/// 日付
		/// </summary>
		DateTime = 4,

		/// <summary>
		/// 時刻
		/// </summary>
		Time = 5,

		/// <summary>
		/// ｱｽｷｰ
		/// </summary>
		Ascii = 6,

		// バーコード設定の分をあける(11)

		/// <summary>
		/// QRCode
		/// </summary>
		QRCode = 11,

		/// <summary>
		/// NW7
		/// </summary>
		Codabar = 12,

		/// <summary>
		/// CODE39
		/// </summary>
		Code39 = 13,

		/// <summary>
		/// CODE93
		/// </summary>
		Code93 = 14,

		/// <summary>
		/// CODE128
		/// </summary>
		Code128 = 15,

		/// <summary>
		/// DataMatrix
		/// </summary>
		DataMatrix = 16,

		/// <summary>
		/// EAN8
		/// </summary>
		EAN8 = 17,

		/// <summary>
		/// EAN13
		/// </summary>
		EAN13 = 18,

		/// <summary>
		/// UPC-A
		/// </summary>
		UPCA = 19,

		/// <summary>
		/// MicroQRCode
		/// </summary>
		MicroQRCode = 20,

		/// <summary>
		/// PDF417
		/// </summary>
		PDF417 = 21,

		/// <summary>
		/// UPC-E
		/// </summary>
		UPCE = 22,

		/// <summary>
		/// ITF
		/// </summary>
		ITF = 23,

		/// <summary>
		/// ＡＺＴＥＣ
		/// </summary>
		Aztec = 24,

		/// <summary>
		/// ｒＭＱｒＣｏｄｅ
		/// </summary>
		RMQRCode = 29,

		/// <summary>
		/// エビデンス
		/// </summary>
		EvidenceImage = 30,
	}

	/// <summary>
	/// 読取条件行の種別
	/// </summary>
	public enum ReadingConditionRowType
	{
		/// <summary>
		/// 通常
		/// </summary>
		Normal = 0,

		/// <summary>
		/// 親
		/// </summary>
		Parent,

		/// <summary>
		/// 構成
		/// </summary>
		Component,
	}

	/// <summary>
	/// 読取方式
	/// </summary>
	public enum ReadingMode
	{
		/// <summary>
		/// 固定領域
		/// </summary>
		FixedArea = 0,

		/// <summary>
		/// フレキシブル
		/// </summary>
		Flexible,

		/// <summary>
		/// シングルスキャン
		/// </summary>
		SingleScan,
	}

	/// <summary>
	/// 読取領域の外枠位置
	/// </summary>
	[Flags]
	public enum RectEdgePosition
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0x00,

		/// <summary>
		/// 上辺
		/// </summary>
		Top = 0x01,

		/// <summary>
		/// 左辺
		/// </summary>
		Left = 0x02,

		/// <summary>
		/// 下辺
		/// </summary>
		Bottom = 0x04,

		/// <summary>
		/// 右辺
		/// </summary>
		Right = 0x08
	}

	/// <summary>
	/// TextCode/Base64BinaryDataのいずれかを取る
	/// ここでは0始まりに変更しているが、マスターは1始まり
	/// </summary>
	public enum ScanDataDestination
	{
		/// <summary>
		/// クラスタへの設定
		/// </summary>
		Cluster = 0,

		/// <summary>
		/// テーブルへの設定
		/// </summary>
		Table = 1,

		/// <summary>
		/// 出力しない
		/// </summary>
		NotOutput = 2,
	}

	/// <summary>
	/// スキャンデータの編集可否
	/// </summary>
	public enum ScanDataLocked
	{
		/// <summary>
		/// 編集可能
		/// </summary>
		Editable = 0,

		/// <summary>
		/// 編集不可能
		/// </summary>
		Uneditable,
	}

	/// <summary>
	/// テキスト水平位置
	/// </summary>
	public enum TextAlignment
	{
		/// <summary>
		/// 左揃え
		/// </summary>
		Left = 0,

		/// <summary>
		/// 中央
		/// </summary>
		Center,

		/// <summary>
		/// 右揃え
		/// </summary>
		Right,
	}

	/// <summary>
	/// テキスト表示形式
	/// </summary>
	public enum TextDisplayPattern
	{
		/// <summary>
		/// 行数指定
		/// </summary>
		SpecifyNumOfLines = 0,

		/// <summary>
		/// 折返し
		/// </summary>
		WrapText,

		/// <summary>
		/// 縮小表示
		/// </summary>
		ReduceFontSize,
	}

	/// <summary>
	/// テキスト垂直位置
	/// </summary>
	public enum TextVerticalAlignment
	{
		/// <summary>
		/// 上詰め
		/// </summary>
		Top = 0,

		/// <summary>
		/// 中央
		/// </summary>
		Center,

		/// <summary>
		/// 下詰め
		/// </summary>
		Bottom,
	}

	/// <summary>
	/// 前後指定
	/// </summary>
	public enum TimeDirection
	{
		/// <summary>
		/// 過去
		/// </summary>
		Before = 0,

		/// <summary>
		/// 未来
		/// </summary>
		After,
	}

	/// <summary>
	/// 時刻判定方法
	/// </summary>
	public enum TimeJudgmentMode
	{
		/// <summary>
		/// 時刻範囲を指定
		/// </summary>
		SpeciFyingTimeRange = 0,

		/// <summary>
		/// 読取時刻を判定に利用
		/// </summary>
		BasedOnTimeOfReading,
	}

	/// <summary>
	/// 四捨五入取扱い
	/// </summary>
	public enum TimeRound
	{
		/// <summary>
		/// 切り上げ
		/// </summary>
		Up = 0,

		/// <summary>
		/// 切捨て
		/// </summary>
		Down,
	}

	/// <summary>
	/// 判定日時単位
	/// </summary>
	public enum TimeUnit
	{
		/// <summary>
		/// 日付単位(年月日)
		/// </summary>
		Date = 0,

		/// <summary>
		/// 時刻単位(年月日時分秒)
		/// </summary>
		Time,
	}

	/// <summary>
	/// 時刻判定結果
	/// </summary>
	public enum TimeValidationStatus
	{
		/// <summary>
		/// NG
		/// </summary>
		NG = 0,

		/// <summary>
		/// OK
		/// </summary>
		OK,
	}

	/// <summary>
	/// 辞書利用
	/// </summary>
	public enum UsingDictionary
	{
		/// <summary>
		/// 利用しない
		/// </summary>
		NonUse = 0,

		/// <summary>
		/// 利用する
		/// </summary>
		Use,
	}
}
