/*
 * Holds the data for a field label: its ID, its name and the ID of the icon assigned to it. These
 * start at -1, an empty name and -1 until they are set through the properties.
 */
namespace LibConMas.ImageDb
{
    // クラスター設定情報
    /// <summary>クラスターラベルデータ属性クラス</summary>
    public class ClusterLabel
    {
        private int labelId = -1;
        private string name = "";
        private int iconId = -1;

        /// <summary>コンストラクタ（引数なし）</summary>
        public  ClusterLabel()
        {
        }


        /// <summary>ラベルID</summary>
        public int LabelId
        {
            get { return labelId; }
            set { labelId = value; }
        }

        /// <summary>ラベル名</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>アイコン割り当て中ID</summary>
        public int IconId
        {
            get { return iconId; }
            set { iconId = value; }
        }
    }
}
