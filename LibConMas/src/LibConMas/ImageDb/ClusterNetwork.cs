/*
 * Describes one link between a parent field (the P properties) and a second field (the S
 * properties). Each end is given by sheet number, index, name and ClusterType. The class also
 * holds the options that govern the link and the endpoints of the arrow drawn between the fields.
 * It only stores values. The constructor gives the object-typed members fresh placeholder objects,
 * and the value links live in an ObservableCollection created with each instance.
 */
using System.Collections.ObjectModel;

namespace LibConMas.ImageDb
{
   public class ClusterNetwork
   {
      /// <summary>
      /// 呼出し連携クラスコンストラクター
      /// </summary>
      public ClusterNetwork()
      {
         // This is the default separator text shown between the two ends of the link; the field
         // initializer sets the same value.
         this.reverse = " ⇔ ";

         this.existValueLink = false;
         this.existRequiredValue = false;
         this.CheckStart = false;
         // Each object-typed option starts as a new empty object rather than null, so a read
         // before any assignment gets a non-null placeholder.
         this.Relation = new object();
         this.NextAutoInputStart = new object();
         this.Skip = new object();
         this.NextAutoInput = new object();
         this.CustomMasterSearchField = "";
         // Starts at 0, the value meaning the field must be filled in.
         this.NoNeedToFillOut = 0;
      }

      /// <summary>
      /// Parent(テーブルNo)
      /// </summary>
      public int PsheetNo { get; set; }

      /// <summary>
      /// Parent(ID)
      /// </summary>
      public int Pindex { get; set; }

      /// <summary>
      /// Parent(Name)
      /// </summary>
      public string Pname { get; set; }

      public ClusterType Ptype { get; set; }

      private string reverse = " ⇔ ";
      public string Reverse
      {
         get { return this.reverse; }
         set { this.reverse = value; }
      }

      /// <summary>
      /// Sat(テーブルNo)
      /// </summary>
      public int SsheetNo { get; set; }

      /// <summary>
      /// Sat(ID)
      /// </summary>
      public int Sindex { get; set; }

      /// <summary>
      /// Sat(Name)
      /// </summary>
      public string Sname { get; set; }

      public ClusterType Stype { get; set; }

      /// <summary>
      /// 連携先以外の項目でLockedにするか、キーワードで連携先をRequiredにするかを決める
      /// 対象クラスター name 
      /// </summary>
      public object Relation { get; set; }

      /// <summary>
      /// 自動入力開始項目
      /// 対象クラスター name
      /// </summary>
      public object NextAutoInputStart { get; set; }

      /// <summary>
      /// "Relation"に設定した値をキーワードにするか
      /// 0:なし
      /// 1:あり
      /// </summary>
      public object Skip { get; set; }

      private bool existValueLink = false;

      /// <summary>
      /// どれにバインドされた呼出し連携か
      /// true:存在する
      /// false:存在しない
      /// </summary>
      public bool ExistValueLink
      {
         get { return this.existValueLink; }
         set { this.existValueLink = value; }
      }

      private bool existRequiredValue = false;

      /// <summary>
      /// 正解値と一致するかの判定を必要とするか
      /// true:必要
      /// false:不要
      /// </summary>
      public bool ExistRequiredValue
      {
         get { return this.existRequiredValue; }
         set { this.existRequiredValue = value; }
      }

      /// <summary>
      /// チェックグループId条件
      /// 0：全一致
      /// 1：一致チェックなし
      /// </summary>
      public int CheckGroupIdMode { get; set; }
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
      public object NextAutoInput { get; set; }
      
      /// <summary>
      /// 自動入力項目入出力区分
      /// 0:入力
      /// 1:出力
      /// </summary>
      public int NextAutoInputEdit { get; set; }
      /// <summary>
      /// Created once per instance. The ValueLinks setter replaces the whole collection, so
      /// handlers attached to the old collection stop seeing changes.
      /// </summary>
      private ObservableCollection<ValueLink> valueLink = new ObservableCollection<ValueLink>();
      public ObservableCollection<ValueLink> ValueLinks
      {
         get { return this.valueLink; }
         set { this.valueLink = value; }
      }

      public string RequiredValue { get; set; }

      public string CustomMasterSearchField { get; set; }

      /// <summary>
      /// 記入必要の有無
      /// 0:記載必要
      /// 1:記載不要なら行線斜線を行う
      /// </summary>
      public int NoNeedToFillOut { get; set; }

      /// <summary>
      /// 連携端末区分
      /// </summary>
      public string TerminalType { get; set; }

      /// <summary>
      /// Start and end coordinates of the arrow between the two linked fields. They are only stored
      /// here; nothing in this class derives them.
      /// </summary>
      public double ArrowStartX { get; set; }

      public double ArrowStartY { get; set; }

      public double ArrowEndX { get; set; }

      public double ArrowEndY { get; set; }
   }
}
