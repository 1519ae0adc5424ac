/*
 * Holds one label definition: its id, the id of its upper label, its name and a Permission object,
 * each with plain get and set access.
 */
namespace LibConMas.ImageDb
{
    public class MstLabelDef
    {
        //メンバ変数1
        private int mst_labelId = -1;

        //メンバ変数5
        private Permission permission = new Permission();

        //メンバ変数6
        private int upper_labelId = -1;

        //メンバ変数99
        private string labelName = "";


        //●コンストラクタ

        //引数なし
        public MstLabelDef()
        {
            // Parameterless construction leaves both label ids at -1 and LabelName empty.
            this.mst_labelId = -1;
        }

        //引数あり
        public MstLabelDef(int mst_labelId)
        {
            this.mst_labelId = mst_labelId;
        }

        // メンバ変数Permissionのプロパティ    
        public Permission Permission
        {
            get { return permission; }
            // Each instance creates its own Permission object, so this property is non-null unless
            // null is assigned through the setter.
            set { permission = value; }
        }

        // メンバ変数ラベルIDのプロパティ    
        public int Mst_labelId
        {
            get { return mst_labelId; }
            set { mst_labelId = value; }
        }

        // メンバ変数上位ラベルIDのプロパティ   
        public int Upper_labelId
        {
            get { return upper_labelId; }
            set { upper_labelId = value; }
        }

        // メンバ変数LabelNameのプロパティ
        public string LabelName
        {
            get { return labelName; }
            set { labelName = value; }
        }
    }
}
