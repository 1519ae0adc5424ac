/*
 * Holds one copy link between fields. The P properties give the source field by sheet number,
 * index and name, and the S properties give the destination field. CheckNo and CheckStart are
 * extra flags. The constructor only sets CheckStart to false, and every other member keeps its
 * type default until a caller sets it.
 */
namespace LibConMas.ImageDb
{
   public class CarbonCopy
   {
      /// <summary>
      /// Carbon copyクラスコンストラクター
      /// </summary>
      public CarbonCopy()
      {
         this.CheckStart = false;
      }

      /// <summary>
      /// ProcessCopy(元のテーブル)
      /// </summary>
      public int PcopySheetNo { get; set; }

      /// <summary>
      /// ProcessCopy(元のID)
      /// </summary>
      public int PcopyIndex { get; set; }

      /// <summary>
      /// ProcessCopy(元のName)
      /// </summary>
      public string PcopyName { get; set; }

      /// <summary>
      /// ScreenCopy(コピー先テーブル)
      /// </summary>
      public int ScopySheetNo { get; set; }

      /// <summary>
      /// ScreenCopy(コピー先ID)
      /// </summary>
      public int ScopyIndex { get; set; }

      /// <summary>
      /// ScreenCopy(コピー先Name)
      /// </summary>
      public string ScopyName { get; set; }

      /// <summary>
      /// 編集者を取得、セットする
      /// </summary>
      public object Edit { get; set; }

      /// <summary>
      /// (T)
      /// 0:順不同
      /// </summary>
      public int CheckNo { get; set; }

      /// <summary>
      /// (T)
      /// 0:false
      /// 1:true
      /// </summary>
      public bool CheckStart { get; set; }
   }
}
