/*
 * Holds an object's permission as one integer, which defaults to the combination returned by
 * Basic. The fixed read and write values for owner, group and guest are the Unix mode bits (octal
 * 400, 200, 40, 20, 4 and 2) and are combined with bitwise OR, so Basic is octal 640, or 416.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// オブジェクトのパーミッションを設定するクラス
    /// </summary>
    public class Permission
    {
        public Permission()
        {
            Value = Basic.Value;
        }

        public Permission(int perm)
        {
            Value = perm;
        }

        /// <summary>
        /// 権を数値で評価したもの
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// デフォルトのパーミッション
        /// </summary>
        static public Permission Basic
        {
            // Builds a new instance on every access, so changing Value on the result never alters
            // the default seen by the next caller or by the parameterless constructor.
            get
            {
                return new Permission(OwnerRead | OwnerWrite | GroupRead);
            }
        }

        // 所有者の読み取り
        public static readonly int OwnerRead = 256;
        // 所有者の書き込み
        public static readonly int OwnerWrite = 128;
        // グループの読み込み
        public static readonly int GroupRead = 32;
        // グループの書き込み
        public static readonly int GroupWrite = 16;
        // ゲスト（他の全員）の読み込み
        public static readonly int GuestRead = 4;
        // ゲスト（他の全員）の書き込み
        public static readonly int GuestWrite = 2;
    }
}
