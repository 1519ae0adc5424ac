using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 休日マスタ(mst_holiday)のAPI Serviceクラス
    /// </summary>
    public partial class HolidayBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("holidayId", Kind.Int, key: true, auto: true),
            new Field("holidayName", required: true),
            new Field("holidayFrom", Kind.DateTime, required: true),
            new Field("holidayTo", Kind.DateTime, required: true)
        };

        public HolidayBiz()
            : base("HolidayBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "holiday";

        protected override string DefaultType => FileType.xml.ToString();

        /// <summary>
        /// 休日一覧取得(type 省略時は XML)
        /// </summary>
        public object GetHoliday(ConMasHttpContext httpContext)
        {
            return GetList(httpContext);
        }

        /// <summary>
        /// 休日登録(ファイルの行ごと)
        /// </summary>
        public XElement RegistHoliday(ConMasHttpContext httpContext)
        {
            return Regist(httpContext);
        }

        /// <summary>
        /// 休日削除(holidayId: カンマ区切り)
        /// </summary>
        public XElement DeleteHoliday(ConMasHttpContext httpContext)
        {
            return DeleteByParam(httpContext, "holidayId");
        }

        /// <summary>
        /// 期間の開始が終了より後ならエラー
        /// </summary>
        protected override ResultCode CheckRow(System.Func<string, string> value, out string field)
        {
            field = "holidayTo";
            return IsBefore(value("holidayTo"), value("holidayFrom")) ? ResultCode.fieldErrorDatetime : ResultCode.success;
        }

        internal static bool IsBefore(string to, string from)
        {
            System.DateTime t, f;
            return System.DateTime.TryParse(to, out t) && System.DateTime.TryParse(from, out f) && t < f;
        }
    }
}
