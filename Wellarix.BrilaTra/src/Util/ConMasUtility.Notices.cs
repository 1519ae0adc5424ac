using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// XML シリアライズされたモデルを読み込みます。
        /// </summary>
        public static T Xml2Model<T>(XElement xml)
        {
            using (var reader = xml.CreateReader())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// モデルを XML シリアライズします。
        /// </summary>
        public static XElement Model2Xml<T>(T model)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, model);
            }
            return document.Root;
        }

        /// <summary>
        /// サーバーの言語(mst_common LOCALE にある現在のカルチャ、無ければ DefaultCulcure)
        /// </summary>
        public string GetServerLocale()
        {
            return Wellarix.BrilaTra.API.Utility.SystemUtil.GetLocale(connectionManager);
        }
    }
}
