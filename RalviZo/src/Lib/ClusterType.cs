/*
 * Excel のコメントに書けるクラスター種別の名前（014 の Excel 取り込みが名前で照合する）。
 * LibConMas.ImageDb.ClusterType の名前に、Excel 側だけの URL / email / GrfCluster / Graph を加えたもの。
 */
namespace RalviZo.Lib
{
	/// <summary>
	/// クラスター種別
	/// </summary>
	public enum ClusterType
	{
		FreeText = 10, FreeDraw = 15, FixedText = 20, KeyboardText = 30, Date = 40, Time = 50, TimeCalculate = 55,
		Numeric = 60, InputNumeric = 65, Calculate = 67, Select = 70, MultiSelect = 80, Check = 90, Image = 100,
		NumberHours = 110, CalendarDate = 111, Registration = 112, RegistrationDate = 113, LatestUpdate = 114,
		LatestUpdateDate = 115, Create = 116, Inspect = 117, Approve = 118, Handwriting = 119, Gps = 120, QRCode = 121,
		CodeReader = 122, MultipleChoiceNumber = 123, MCNCalculate = 124, SelectMaster = 125, Action = 126, LoginUser = 127,
		DrawingImage = 128, DrawingPinNo = 129, PinItemTableNo = 130, AudioRecording = 131, Scandit = 132, EdgeOCR = 133,
		IfFunction = 150, OmrCheck = 200, OmrQr = 210, Table = 300, BusinessCard = 310, TeninQr = 500, TeninCheck = 501,
		Mask = 900, Unknown = 999,
		/// <summary>URL</summary>
		URL,
		/// <summary>メールアドレス</summary>
		email,
		/// <summary>グラフ用クラスター</summary>
		GrfCluster,
		/// <summary>グラフ</summary>
		Graph
	}
}
