/*
 * Draws a box on a Canvas that the user can drag and resize, and recolours and relabels it
 * according to which copy, master, split or device-code role the host assigns. Each role is a bool
 * property whose setter immediately writes Background and the status TextBlock. The setter picks
 * the look by a fixed priority among the other flags, so the last setter called decides what is
 * shown. Hovering over the right or bottom edge (thumb_MouseMove) records resize flags and a start
 * rectangle. thumb_DragDelta then reads these to resize instead of move. The drag, and also
 * ReMove, write Canvas.Left/Top, Width and Height and raise Moved. Thumb mouse events are
 * re-raised as the *Ex events, and ClusterLocked, the Ctrl key and BoundElement gate or clamp each
 * move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace ConMasClient.Common
{
    /// <summary>
    /// FlexRectangle.xaml の相互作用ロジック
    /// </summary>
    public partial class FlexRectangle : UserControl
    {
        /// <summary>
        /// Every flag setter below runs here with false, so each paints Background with
        /// StandardColor and clears the status text. StandardColor is still null at this point, so
        /// the control starts with no background until the host sets the brushes and calls a setter
        /// again. None of these false paths reads La, so construction works before La is assigned.
        /// </summary>
        public FlexRectangle()
        {
            // InitializeComponent has to run first because the setters that follow write
            // textBlockLabel, textBlockPreview and textBlockCopyStatus, and those elements exist
            // only after it.
            InitializeComponent();

            // Each of the following setters repaints the control, so the appearance after
            // construction is decided by whichever painting setter runs last. With every value
            // false, they all end in the same standard look.
            Selected = false;

            ClusterLocked = false;
            CarbonCopy = false;
            CustomMaster = false;
            QrDivide = false;
            MoveCopy = false;
            // False shows the plain label and hides the styled preview.
            PreviewMode = false;
            QrParent = false;
            QrParentEdit = false;
            QrParentSelect = false;
            QrChild = false;
            QrChildEdit= false;
            QrChildSelect = false;
            // A Scale of 1 keeps the edge grab zone in thumb_MouseMove at the full SizingThreshold
            // of 5.
            Scale = 1;

            // Both minimums start at DefaultMinimumSize (10). They are the floor for Width and
            // Height in thumb_DragDelta and ReMove.
            MinimumWidth = FlexRectangle.DefaultMinimumSize;
            MinimumHeight = FlexRectangle.DefaultMinimumSize;
        }

        /// <summary>
        /// ｸﾗｽ名
        /// </summary>
        public static readonly string Section = "FlexRectangle";

        /// <summary>
        /// グローバル言語ファイル
        /// </summary>
        public LibConMas.LanguageFile La { get; set; }

        /// <summary>
        /// 座標範囲
        /// </summary>
        public System.Windows.FrameworkElement BoundElement { get; set; }

        /// <summary>
        /// 最小の幅
        /// </summary>
        public int MinimumWidth { get; set; }

        /// <summary>
        /// 最小の高さ
        /// </summary>
        public int MinimumHeight { get; set; }

        /// <summary>
        /// ドラッグ単位の幅
        /// </summary>
        public int GridX
        {
            // The value is stored in the double gridX and read back truncated to int. The setter
            // only receives ints, so the round trip is exact. The default is 1.
            get { return (int)this.gridX; }
            set { this.gridX = value; }
        }

        /// <summary>
        /// ドラッグ単位の高さ
        /// </summary>
        public int GridY
        {
            // Same int/double round trip as GridX, on gridY.
            get { return (int)this.gridY; }
            set { this.gridY = value; }
        }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Label
        {
            get
            {
                // Label has no backing field of its own. It reads and writes the TextBlock
                // directly, so it always reflects that element's current text.
                return this.textBlockLabel.Text;
            }
            set
            {
                this.textBlockLabel.Text = value;
            }
        }

        /// <summary>
        /// テキストの表示／非表示
        /// </summary>
        public bool LabelVisible
        {
            // Reports true only for Visible. Hiding uses Hidden rather than Collapsed, so the
            // label keeps its layout space. PreviewMode writes the same visibility, so whichever
            // of the two properties is set last wins.
            get { return (this.textBlockLabel.Visibility == Visibility.Visible); }
            set { this.textBlockLabel.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// テキスト見た目の変形情報
        /// </summary>
        public System.Windows.Media.Transform TextLayoutTransform
        {
            // The transform goes to LayoutTransform, so a rotation or scale changes the label's
            // measured size inside the grid, not only how it is drawn.
            get { return this.textBlockLabel.LayoutTransform; }
            set { this.textBlockLabel.LayoutTransform = value; }
        }

        /// <summary>
        /// スケール
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// クラスター設定のロック状態
        /// </summary>
        public bool ClusterLocked { get; set; }

        /// <summary>
        /// Swaps which of the two TextBlocks is shown. True shows textBlockPreview, which
        /// PreviewSetting fills and styles, and hides the label. False does the reverse. Both use
        /// Hidden, so the grid still reserves space for the element that is not shown.
        /// </summary>
        public bool PreviewMode
        {
            get { return this.previewMode; }
            set
            {
                if (value)
                {
                    textBlockLabel.Visibility = Visibility.Hidden;
                    textBlockPreview.Visibility = Visibility.Visible;
                }
                else
                {
                    textBlockLabel.Visibility = Visibility.Visible;
                    textBlockPreview.Visibility = Visibility.Hidden;
                }
                // The getter returns this stored value, not the current visibilities, which
                // LabelVisible can change later.
                previewMode = value;
            }
        }

        /// <summary>
        /// Becomes the status text, in parentheses, in the custom-master setters and in SelectedSec
        /// under CustomMaster. The parent setters fall back to La.ItemParent when it is null or
        /// empty. The child setters and SelectedSec concatenate it as is, so null gives "()".
        /// </summary>
        public string CustomFieldName { get; set; }

        /// <summary>
        /// クラスター設定: 回序
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// クラスター設定: 色変更(通常)
        /// </summary>
        public System.Windows.Media.Brush StandardColor { get; set; }

        /// <summary>
        /// クラスター設定: 色変更(選択)
        /// </summary>
        public System.Windows.Media.Brush SelectedColor { get; set; }

        /// <summary>
        /// クラスター設定: 色変更(親)
        /// </summary>
        public System.Windows.Media.Brush SelectedPreColor { get; set; }

        /// <summary>
        /// クラスター設定: 色変更(子)
        /// </summary>
        public System.Windows.Media.Brush SelectedSecColor { get; set; }

        /// <summary>
        /// クラスター設定: 色変更(外部)
        /// </summary>
        public System.Windows.Media.Brush ExternalColor { get; set; }

        /// <summary>
        /// Background used whenever pinSetting wins the priority check in a setter. Among the
        /// fallbacks it ranks just below ExternalColor.
        /// </summary>
        public System.Windows.Media.Brush PinColor { get; set; }

        /// <summary>
        /// クラスター設定: コピー種類
        /// </summary>
        public bool CarbonCopy { get; set; }

        /// <summary>
        /// クラスター設定： カスタマスター
        /// </summary>
        public bool CustomMaster { get; set; }

        /// <summary>
        /// クラスター設定： 機器分割
        /// </summary>
        public bool DeviceDivide { get; set; }

        /// <summary>
        /// クラスター設定： QR分割
        /// </summary>
        public bool QrDivide { get; set; }
        /// <summary>
        /// クラスター設定: コピー種類(QR分割親)
        /// </summary>
        public System.Windows.Media.Brush QrParentColor { get; set; }
        /// <summary>
        /// The QR edit and select brushes are read by QrParentEdit and QrParentSelect. They are
        /// also read by CustomMasterParentEdit and CustomMasterParentSelect, so the two feature
        /// sets share colours.
        /// </summary>
        public System.Windows.Media.Brush QrParentEditColor { get; set; }
        public System.Windows.Media.Brush QrParentSelectColor { get; set; }
        /// <summary>
        /// クラスター設定: コピー種類(QR分割子)
        /// </summary>
        public System.Windows.Media.Brush QrChildColor { get; set; }
        /// <summary>
        /// Likewise read by QrChildEdit and QrChildSelect and by the CustomMasterChild edit and
        /// select setters.
        /// </summary>
        public System.Windows.Media.Brush QrChildEditColor { get; set; }
        public System.Windows.Media.Brush QrChildSelectColor { get; set; }

        /// <summary>
        /// クラスター設定： DPM分割
        /// </summary>
        public bool DpmDivide { get; set; }
        /// <summary>
        /// クラスター設定: コピー種類(DPM分割親)
        /// </summary>
        public System.Windows.Media.Brush DpmParentColor { get; set; }
        /// <summary>
        /// The DPM brushes are read only by the Dpm* setters. Those setters still write the QR
        /// status texts ClusterQrPre and ClusterQrSec.
        /// </summary>
        public System.Windows.Media.Brush DpmParentEditColor { get; set; }
        public System.Windows.Media.Brush DpmParentSelectColor { get; set; }
        /// <summary>
        /// クラスター設定: コピー種類(DPM分割子)
        /// </summary>
        public System.Windows.Media.Brush DpmChildColor { get; set; }
        public System.Windows.Media.Brush DpmChildEditColor { get; set; }
        public System.Windows.Media.Brush DpmChildSelectColor { get; set; }

        /// <summary>
        /// The three device-code brushes belong to DeviceCodeSelect, DeviceCodeEdit and
        /// DeviceCodeOk. When DeviceDivide is true, those setters fall back to one another.
        /// </summary>
        public System.Windows.Media.Brush DeviceCodeSelectColor { get; set; }
        public System.Windows.Media.Brush DeviceCodeEditColor { get; set; }
        public System.Windows.Media.Brush DeviceCodeOkColor { get; set; }
        /// <summary>
        /// クラスター設定: コピー種類
        /// </summary>
        public bool MoveCopy { get; set; }

        /// <summary>
        /// クラスター設定: 通信指令書
        /// </summary>
        public bool Network { get; set; }

        /// <summary>
        /// クラスター設定: 時間計算
        /// </summary>
        public bool TimeCalculate { get; set; }

        /// <summary>
        /// クラスター設定: コピー状況表示テキスト
        /// </summary>
        public System.Windows.Media.Transform TextCopyStatusTransform
        {
            // Like TextLayoutTransform, this is applied as the LayoutTransform of the status
            // TextBlock, so it affects the text's measured size.
            get { return this.textBlockCopyStatus.LayoutTransform; }
            set { this.textBlockCopyStatus.LayoutTransform = value; }
        }

        /// <summary>
        /// クラスター設定: 選択
        /// </summary>
        private bool selected;
        /// <summary>
        /// True paints SelectedColor. It shows the ClusterSelect text when any of CarbonCopy,
        /// CustomMaster, MoveCopy, Network or QrDivide is set. TimeCalculate or DeviceDivide alone
        /// give an empty text. Clearing walks a priority list: external, pin, master selection, QR
        /// selection, QR parent, QR child, then the standard look, but only when no custom-master
        /// flag is set.
        /// </summary>
        public bool Selected
        {
            get { return this.selected; }
            set
            {
                if (value)
                {
                    this.Background = this.SelectedColor;
                    if (CarbonCopy)
                    {
                        // La must be assigned before any setter reaches a language string. The
                        // false values in the constructor never do.
                        this.textBlockCopyStatus.Text = La.ClusterSelect;
                    }
                    else if (CustomMaster)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterSelect;
                    }
                    else if (MoveCopy)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterSelect;
                    }
                    else if (Network)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterSelect;
                    }
                    else if (QrDivide)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterSelect;
                    }
                    else
                    {
                        this.textBlockCopyStatus.Text = "";
                    }
                }
                else if (externalSetting)
                {
                    // External status outranks every other role when selection is cleared, so an
                    // external item keeps its colour after it is deselected.
                    this.Background = this.ExternalColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if(pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectMasterSetting)
                {
                    // Under master selection, an item with no custom-master role gets the parent
                    // marker. An item in custom-master edit or select state is promoted to
                    // CustomMasterParent instead. If only CustomMasterParent is already set,
                    // neither branch runs and Background and text stay as they were.
                    if (!CustomMasterParent && !CustomMasterParentEdit && !CustomMasterParentSelect)
                    {
                        this.Background = this.SelectedPreColor;
                        this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                    }
                    else if (CustomMasterParentSelect || CustomMasterParentEdit)
                    {
                        // This assigns the property, not the field, so CustomMasterParent's setter
                        // does the painting: QrParentColor, with the field name or the parent
                        // marker.
                        CustomMasterParent = true;
                    }
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else if (qrParent)
                {
                    this.Background = this.QrParentColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (qrChild)
                {
                    this.Background = this.QrChildColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (!CustomMasterParent && !CustomMasterChild && !CustomMasterParentEdit && !CustomMasterChildEdit && !CustomMasterParentSelect && !CustomMasterChildSelect)
                {
                    // The standard look is restored only when all six custom-master flags are
                    // false, so clearing the selection does not wipe a custom-master colour.
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                else if (CustomMasterChildSelect || CustomMasterChildEdit)
                {
                    // Child edit or select is promoted to CustomMasterChild, which paints
                    // QrChildColor and "(" + CustomFieldName + ")". Any other combination of
                    // custom-master flags matches no branch and leaves the current look.
                    CustomMasterChild = true;
                }
                // The new value is stored only after the repaint, so the branches above test the
                // other flags and never the previous selection state.
                this.selected = value;
            }
        }
        /// <summary>
        /// クラスター設定: 選択(元データ)
        /// </summary>
        private bool selectedPre;
        /// <summary>
        /// Marks a source item. True paints SelectedPreColor, but CustomMaster and QrDivide repaint
        /// it with SelectedColor. The text comes from the first role that matches, in the order
        /// CarbonCopy, CustomMaster, QrDivide, MoveCopy, Network, TimeCalculate. For example,
        /// CarbonCopy and QrDivide both true give SelectedPreColor with ClusterCopyPre.
        /// </summary>
        public bool SelectedPre
        {
            get { return this.selectedPre; }
            set
            {
                if (value)
                {
                    this.Background = this.SelectedPreColor;                    
                    if (CarbonCopy)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterCopyPre;                        
                    }
                    else if (CustomMaster)
                    {
                        // Replaces the brush written just above, so a custom-master source looks
                        // like a plain selection, but with the parent marker text.
                        this.Background = this.SelectedColor;                        
                        this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                    }
                    else if (QrDivide)
                    {
                        this.Background = this.SelectedColor;                        
                        this.textBlockCopyStatus.Text = La.ClusterQrPre;
                    }
                    else if (MoveCopy)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterMoveCopyPre;
                    }
                    else if (Network)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterNetworkPre;
                    }
                    else if (TimeCalculate)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterTimeCalculatePre;
                    }
                    else
                    {
                        this.textBlockCopyStatus.Text = "";
                    }
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectMasterSetting)
                {                    
                    // Unlike Selected, clearing this flag under master selection always paints the
                    // parent look and does not check the custom-master flags.
                    this.Background = this.SelectedPreColor;                    
                    this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else if (qrParent)
                {
                    this.Background = this.QrParentColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if(qrChild)
                {
                    this.Background = this.QrChildColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else
                {
                    // With no role flag set the item returns to StandardColor. The custom-master
                    // flags are not consulted in this setter.
                    this.Background = this.StandardColor;                    
                    this.textBlockCopyStatus.Text = "";
                }

                this.selectedPre = value;
            }
        }

        /// <summary>
        /// クラスター設定: 選択(コピー先データ)
        /// </summary>
        private bool selectedSec;
        /// <summary>
        /// Marks a target item with SelectedSecColor. The role order is the same as in SelectedPre.
        /// Under CustomMaster the text is the field name in parentheses instead of a language
        /// string.
        /// </summary>
        public bool SelectedSec
        {
            get { return this.selectedSec; }
            set
            {
                if (value)
                {
                    this.Background = this.SelectedSecColor;                    
                    if (CarbonCopy)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterCopySec;                        
                    }
                    else if (CustomMaster)
                    {
                        // CustomFieldName is concatenated without a null check, so an unset name
                        // shows as "()".
                        this.textBlockCopyStatus.Text = "(" + this.CustomFieldName + ")";
                    }
                    else if (QrDivide)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterQrSec;
                    }
                    else if (MoveCopy)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterMoveCopySec;
                    }
                    else if (Network)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterNetworkSec;
                    }
                    else if (TimeCalculate)
                    {
                        this.textBlockCopyStatus.Text = La.ClusterTimeCalculateSec;
                    }
                    else
                    {
                        this.textBlockCopyStatus.Text = "";
                    }
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectMasterSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else if (qrParent)
                {
                    this.Background = this.QrParentColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (qrChild)
                {
                    this.Background = this.QrChildColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else
                {
                    // This fallback restores the standard Background and clears the status text.
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }

                this.selectedSec = value;
            }
        }
        #region アコーディオン選択
        /// <summary>
        /// 個別設定: アコーディオン選択項目
        /// </summary>
        private bool externalSetting;
        /// <summary>
        /// True paints ExternalColor with the external text. False while the stored flag is still
        /// true keeps the external look. The field then becomes false, so the item changes only
        /// when another setter next repaints it. False while already false restores the standard
        /// look.
        /// </summary>
        public bool ExternalSetting
        {
            get { return this.externalSetting; }
            set
            {
                if (value)
                {
                    this.Background = this.ExternalColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if(this.externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                // The field is stored after painting, which is why the branch above can still see
                // the previous value.
                this.externalSetting = value;
            }
        }
        /// <summary>
        /// 共通設定： アコーディオン選択項目
        /// </summary>
        private bool pinSetting;
        /// <summary>
        /// Follows the same pattern as ExternalSetting. True paints PinColor even on an external
        /// item, because this setter does not check externalSetting. Turning the flag off while it
        /// is set keeps the pin look until another setter repaints.
        /// </summary>
        public bool PinSetting
        {
            get { return this.pinSetting; }
            set
            {
                if(value)
                {
                    this.Background = this.PinColor;                    
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if(this.pinSetting)
                {
                    this.Background = this.PinColor;                    
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.pinSetting = value;
            }
        }

        /// <summary>
        /// 個別設定： アコーディオン選択項目
        /// </summary>
        private bool selectMasterSetting;
        /// <summary>
        /// True paints SelectedPreColor with the parent marker. False falls back to external, then
        /// pin, then standard. The QR and custom-master flags are not checked here, so their looks
        /// are not repainted.
        /// </summary>
        public bool SelectMasterSetting
        {
            get { return this.selectMasterSetting; }
            set
            {
                if (value)
                {
                    this.Background = this.SelectedPreColor;                    
                    this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }                
                this.selectMasterSetting = value;
            }
        }
        /// <summary>
        /// 個別設定： アコーディオン選択項目
        /// </summary>
        private bool selectQrSetting;
        /// <summary>
        /// True puts the item into QR selection. False falls back to external, pin, then standard.
        /// </summary>
        public bool SelectQrSetting
        {
            get { return this.selectQrSetting; }
            set
            {
                if (value)
                {
                    // The six QR flags are cleared first through their setters, and each of those
                    // repaints the item. The SelectedPreColor paint below has to come after them
                    // or it would be overwritten.
                    this.QrParent = false;
                    this.QrParentEdit = false;
                    this.QrParentSelect = false;
                    this.QrChild = false;
                    this.QrChildEdit = false;
                    this.QrChildSelect = false;
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.selectQrSetting = value;
            }
        }

        /// <summary>
        /// 個別設定： アコーディオン選択項目(QR分割親)
        /// </summary>
        private bool qrParent;
        /// <summary>
        /// True paints QrParentColor with ClusterQrPre. False falls back to external, pin, then
        /// standard. The other QR and custom-master flags are not checked, so clearing one flag
        /// repaints standard even if another is still set.
        /// </summary>
        public bool QrParent
        {
            get { return this.qrParent; }
            set
            {
                if (value)
                {
                    this.Background = this.QrParentColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.qrParent = value;
            }
        }
        /// <summary>
        /// 個別設定： アコーディオン選択項目(QR分割子)
        /// </summary>
        private bool qrChild;
        /// <summary>
        /// Mirrors QrParent, with QrChildColor and ClusterQrSec.
        /// </summary>
        public bool QrChild
        {
            get { return this.qrChild; }
            set
            {
                if (value)
                {
                    this.Background = this.QrChildColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;                    
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }               
                this.qrChild = value;
            }
        }

        private bool qrParentEdit;
        /// <summary>
        /// The edit and select variants share ClusterQrPre with QrParent and differ only in brush.
        /// Their false paths fall back exactly as QrParent's does.
        /// </summary>
        public bool QrParentEdit
        {
            get { return this.qrParentEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.QrParentEditColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.qrParentEdit = value;
            }
        }

        private bool qrChildEdit;
        /// <summary>
        /// Same as QrChild, but with QrChildEditColor.
        /// </summary>
        public bool QrChildEdit
        {
            get { return this.qrChildEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.QrChildEditColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.qrChildEdit = value;
            }
        }

        private bool qrParentSelect;
        /// <summary>
        /// Same as QrParent, but with QrParentSelectColor.
        /// </summary>
        public bool QrParentSelect
        {
            get { return this.qrParentSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.QrParentSelectColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.qrParentSelect = value;
            }
        }

        private bool qrChildSelect;
        /// <summary>
        /// Same as QrChild, but with QrChildSelectColor.
        /// </summary>
        public bool QrChildSelect
        {
            get { return this.qrChildSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.QrChildSelectColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.qrChildSelect = value;
            }
        }

        /// <summary>
        /// 個別設定： アコーディオン選択項目
        /// </summary>
        private bool selectDpmSetting;
        /// <summary>
        /// Works like SelectQrSetting, but for the six DPM flags and with the ClusterDpm text.
        /// </summary>
        public bool SelectDpmSetting
        {
            get { return this.selectDpmSetting; }
            set
            {
                if (value)
                {
                    // As in SelectQrSetting, each cleared flag repaints, so the DPM selection
                    // paint has to follow these assignments.
                    this.DpmParent = false;
                    this.DpmParentEdit = false;
                    this.DpmParentSelect = false;
                    this.DpmChild = false;
                    this.DpmChildEdit = false;
                    this.DpmChildSelect = false;
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterDpm;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.selectDpmSetting = value;
            }
        }
        /// <summary>
        /// 個別設定： アコーディオン選択項目(DPM分割親)
        /// </summary>
        private bool dpmParent;
        /// <summary>
        /// Uses the DPM parent brush with the QR parent text ClusterQrPre. The false fallback is
        /// the same as for the QR setters.
        /// </summary>
        public bool DpmParent
        {
            get { return this.dpmParent; }
            set
            {
                if (value)
                {
                    this.Background = this.DpmParentColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.dpmParent = value;
            }
        }
        /// <summary>
        /// 個別設定： アコーディオン選択項目(DPM分割子)
        /// </summary>
        private bool dpmChild;
        /// <summary>
        /// Uses the DPM child brush with ClusterQrSec.
        /// </summary>
        public bool DpmChild
        {
            get { return this.dpmChild; }
            set
            {
                if (value)
                {
                    this.Background = this.DpmChildColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.dpmChild = value;
            }
        }

        private bool dpmParentEdit;
        /// <summary>
        /// Edit state of a DPM parent. Only the brush differs from DpmParent.
        /// </summary>
        public bool DpmParentEdit
        {
            get { return this.dpmParentEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.DpmParentEditColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.dpmParentEdit = value;
            }
        }

        private bool dpmChildEdit;
        /// <summary>
        /// Edit state of a DPM child. Only the brush differs from DpmChild.
        /// </summary>
        public bool DpmChildEdit
        {
            get { return this.dpmChildEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.DpmChildEditColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.dpmChildEdit = value;
            }
        }

        private bool dpmParentSelect;
        /// <summary>
        /// Select state of a DPM parent, using DpmParentSelectColor.
        /// </summary>
        public bool DpmParentSelect
        {
            get { return this.dpmParentSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.DpmParentSelectColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrPre;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.dpmParentSelect = value;
            }
        }

        private bool dpmChildSelect;
        /// <summary>
        /// Select state of a DPM child, using DpmChildSelectColor.
        /// </summary>
        public bool DpmChildSelect
        {
            get { return this.dpmChildSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.DpmChildSelectColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.dpmChildSelect = value;
            }
        }
        private bool deviceCodeSelect;
        /// <summary>
        /// True paints DeviceCodeSelectColor with ClusterSelect in parentheses. False falls back
        /// through external and pin, then, only when DeviceDivide is set, to the edit state before
        /// the OK state. For example, with DeviceDivide, DeviceCodeEdit and DeviceCodeOk all true,
        /// clearing the selection gives DeviceCodeEditColor with ClusterQrSec.
        /// </summary>
        public bool DeviceCodeSelect
        {
            get { return this.deviceCodeSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.DeviceCodeSelectColor;
                    this.textBlockCopyStatus.Text = "(" + La.ClusterSelect + ")";
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (DeviceDivide && DeviceCodeEdit)
                {
                    this.Background = this.DeviceCodeEditColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (DeviceDivide && DeviceCodeOk)
                {
                    this.Background = this.DeviceCodeOkColor;
                    this.textBlockCopyStatus.Text = La.ClusterDeviceCode;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.deviceCodeSelect = value;
            }
        }

        private bool deviceCodeEdit;
        /// <summary>
        /// True paints the edit look without checking DeviceDivide. False falls back to external,
        /// pin, then to the OK look if DeviceDivide and DeviceCodeOk are both set, otherwise to
        /// standard.
        /// </summary>
        public bool DeviceCodeEdit
        {
            get { return this.deviceCodeEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.DeviceCodeEditColor;
                    this.textBlockCopyStatus.Text = La.ClusterQrSec;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (DeviceDivide && DeviceCodeOk)
                {
                    this.Background = this.DeviceCodeOkColor;
                    this.textBlockCopyStatus.Text = La.ClusterDeviceCode;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.deviceCodeEdit = value;
            }
        }

        private bool deviceCodeOk;
        /// <summary>
        /// The last level of the device-code fallback. False goes straight to external, pin or
        /// standard.
        /// </summary>
        public bool DeviceCodeOk
        {
            get { return this.deviceCodeOk; }
            set
            {
                if (value)
                {
                    this.Background = this.DeviceCodeOkColor;
                    this.textBlockCopyStatus.Text = La.ClusterDeviceCode;
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.deviceCodeOk = value;
            }
        }

        private bool customMasterParent;
        /// <summary>
        /// Paints the custom-master parent with QrParentColor. The text is the field name, or the
        /// parent marker when the name is null or empty. Selected's setter also reaches this setter
        /// by promotion when it is cleared under master selection.
        /// </summary>
        public bool CustomMasterParent
        {
            get { return this.customMasterParent; }
            set
            {
                if (value)
                {
                    this.Background = this.QrParentColor;
                    if (!string.IsNullOrEmpty(CustomFieldName))
                    {
                        this.textBlockCopyStatus.Text = "(" + CustomFieldName + ")";
                    }
                    else
                    {
                        this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                    }
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.customMasterParent = value;
            }
        }
        private bool customMasterChild;
        /// <summary>
        /// Paints the custom-master child with QrChildColor. Unlike the parent setter, it has no
        /// fallback text, so a null name shows "()".
        /// </summary>
        public bool CustomMasterChild
        {
            get { return this.customMasterChild; }
            set
            {
                if (value)
                {
                    this.Background = this.QrChildColor;
                    this.textBlockCopyStatus.Text = "(" + CustomFieldName + ")";

                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.customMasterChild = value;
            }
        }

        private bool customMasterParentEdit;
        /// <summary>
        /// The edit state uses QrParentEditColor. When cleared, it checks QR selection after
        /// external and pin, so an item in QR selection gets the QR selection look back.
        /// </summary>
        public bool CustomMasterParentEdit
        {
            get { return this.customMasterParentEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.QrParentEditColor;
                    if (!string.IsNullOrEmpty(CustomFieldName))
                    {
                        this.textBlockCopyStatus.Text = "(" + CustomFieldName + ")";
                    }
                    else
                    {
                        this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                    }
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.customMasterParentEdit = value;
            }
        }
        private bool customMasterChildEdit;
        /// <summary>
        /// Child edit state with QrChildEditColor. Its false path matches CustomMasterParentEdit's.
        /// </summary>
        public bool CustomMasterChildEdit
        {
            get { return this.customMasterChildEdit; }
            set
            {
                if (value)
                {
                    this.Background = this.QrChildEditColor;
                    this.textBlockCopyStatus.Text = "(" + CustomFieldName + ")";

                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.customMasterChildEdit = value;
            }
        }

        private bool customMasterParentSelect;
        /// <summary>
        /// Parent select state with QrParentSelectColor, falling back to the parent marker text
        /// when no name is set.
        /// </summary>
        public bool CustomMasterParentSelect
        {
            get { return this.customMasterParentSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.QrParentSelectColor;
                    if (!string.IsNullOrEmpty(CustomFieldName))
                    {
                        this.textBlockCopyStatus.Text = "(" + CustomFieldName + ")";
                    }
                    else
                    {
                        this.textBlockCopyStatus.Text = "(" + La.ItemParent + ")";
                    }
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.customMasterParentSelect = value;
            }
        }

        private bool customMasterChildSelect;
        /// <summary>
        /// Child select state with QrChildSelectColor. The name is shown without a null fallback.
        /// </summary>
        public bool CustomMasterChildSelect
        {
            get { return this.customMasterChildSelect; }
            set
            {
                if (value)
                {
                    this.Background = this.QrChildSelectColor;
                    this.textBlockCopyStatus.Text = "(" + CustomFieldName + ")";
                }
                else if (externalSetting)
                {
                    this.Background = this.ExternalColor;
                    this.textBlockCopyStatus.Text = La.ClusterExternal;
                }
                else if (pinSetting)
                {
                    this.Background = this.PinColor;
                    this.textBlockCopyStatus.Text = "(Pin)";
                }
                else if (selectQrSetting)
                {
                    this.Background = this.SelectedPreColor;
                    this.textBlockCopyStatus.Text = La.ClusterQr;
                }
                else
                {
                    this.Background = this.StandardColor;
                    this.textBlockCopyStatus.Text = "";
                }
                this.customMasterChildSelect = value;
            }
        }
        #endregion

        /// <summary>
        /// 動かした時にドラッグ単位で動かすように現在の値を保存しておく座標
        /// </summary>
        private double gridX = 1;

        /// <summary>
        /// 動かした時にドラッグ単位で動かすように現在の値を保存しておく座標
        /// </summary>
        private double gridY = 1;

        /// <summary>
        /// 動かしたかどうか判断するための、最後に動かす前の座標
        /// </summary>
        private Point lastDelta = new Point(0, 0);

        /// <summary>
        /// つまむサイズ
        /// </summary>
        private static readonly int SizingThreshold = 5;

        /// <summary>
        /// 前座標の保存用
        /// </summary>
        private bool dragSizing;
        /// <summary>
        /// The Canvas position and Width/Height captured on the last hover over a resize edge.
        /// thumb_DragDelta measures the new right and bottom edges from it.
        /// </summary>
        private Rect startRegion;
        /// <summary>
        /// The side flags are set together with dragSizing in thumb_MouseMove and read during the
        /// drag. thumb_MouseMove returns early while the Thumb is dragging, so the values from the
        /// last hover stay in effect for the whole drag.
        /// </summary>
        private bool sizeLeft;
        private bool sizeTop;
        private bool sizeRight;
        private bool sizeBottom;

        /// <summary>
        /// プレビュー表示の設定
        /// </summary>
        public void PreviewSetting(string Text, int Line, string Font, double Size, string Align, string VerticalAlign, string Color, string FontWeight)
        {
            // Fills and styles textBlockPreview, which shows only while PreviewMode is true. The
            // method can be called in either mode. Every option is matched as an exact string.
            this.textBlockPreview.Text = Text;
            Font = "Meiryo";
            this.textBlockPreview.FontFamily = new System.Windows.Media.FontFamily(Font);
            this.textBlockPreview.FontSize = Size;

            // 書式
            if (FontWeight == "Italic")
            {
                // FontWeight carries either a style or a weight. "Italic" gives italic at normal
                // weight, and "Bold" gives upright bold. Anything else, including null, resets
                // both, so italic and bold never combine.
                this.textBlockPreview.FontStyle = FontStyles.Italic;
                this.textBlockPreview.FontWeight = FontWeights.Normal;
            }
            else if (FontWeight == "Bold")
            {
                this.textBlockPreview.FontStyle = FontStyles.Normal;
                this.textBlockPreview.FontWeight = FontWeights.Bold;
            }
            else
            {
                this.textBlockPreview.FontStyle = FontStyles.Normal;
                this.textBlockPreview.FontWeight = FontWeights.Normal;
            }

            // 横位置
            switch (Align)
            {
                // Matching is case-sensitive. Any value other than "Center" or "Right", including
                // null, left-aligns.
                case "Center":
                    this.textBlockPreview.TextAlignment = TextAlignment.Center;
                    break;
                case "Right":
                    this.textBlockPreview.TextAlignment = TextAlignment.Right;
                    break;
                default:
                    this.textBlockPreview.TextAlignment = TextAlignment.Left;
                    break;
            }

            // 縦位置
            if (!string.IsNullOrEmpty(VerticalAlign))
            {
                // The codes "0", "1" and "2" map to top, center and bottom. Null, empty or any
                // other code leaves the previous VerticalAlignment in place, so a later call
                // without a code keeps the earlier setting.
                switch (VerticalAlign)
                {
                    case "0":
                        this.textBlockPreview.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        break;
                    case "1":
                        this.textBlockPreview.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        break;
                    case "2":
                        this.textBlockPreview.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                        break;
                }
            }

            // 文字色
            switch (Color)
            {
                // Color is an "R,G,B" string and must match exactly, with no spaces. Each listed
                // triple selects a named WPF colour. An unmatched string, such as "255, 0, 0" with
                // spaces, gives black. A new brush is created on every call.
                case "255,255,255":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.White);
                    break;
                case "125,125,125":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Gray);
                    break;
                case "0,0,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Black);
                    break;
                case "255,255,153":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Yellow);
                    break;
                case "255,255,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Gold);
                    break;
                case "255,153,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Orange);
                    break;
                case "255,0,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Red);
                    break;
                case "255,102,153":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Pink);
                    break;
                case "204,0,255":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Violet);
                    break;
                case "102,153,255":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Purple);
                    break;
                case "0,51,255":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Blue);
                    break;
                case "153,204,255":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.LightBlue);
                    break;
                case "102,255,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.LightGreen);
                    break;
                case "0,102,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Green);
                    break;
                case "153,102,0":
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Brown);
                    break;
                default:
                    this.textBlockPreview.Foreground = new SolidColorBrush(Colors.Black);
                    break;
            }
        }

        /// <summary>
        /// 掴んだ場合の処理
        /// </summary>
        private void thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Any exception during a step is logged under Section and not rethrown. The item stays
            // wherever the last completed step put it.
            try
            {
                // A locked item skips the whole step, so it neither moves nor raises Moved.
                if (!ClusterLocked)
                {
                    FlexRectangle me = this;

                    // The current edges are rebuilt from Canvas.Left/Top plus RenderSize, the size
                    // last laid out, not from the requested Width/Height.
                    double left = Canvas.GetLeft(me);
                    double top = Canvas.GetTop(me);
                    double right = left + me.RenderSize.Width;
                    double bottom = top + me.RenderSize.Height;

                    // ドラッグ距離を取得
                    double gL = e.HorizontalChange;
                    double gT = e.VerticalChange;

                    // 旧座標保存
                    double oldLeft = left;
                    // The old edges are passed to OnMoved. They also restore the fixed edge after
                    // clamping when one side is being resized.
                    double oldTop = top;
                    double oldRight = right;
                    double oldBottom = bottom;

                    // These record which edges this step actually resized. They are separate from
                    // the size flags that persist across the drag.
                    bool sizeRightC = false;
                    bool sizeBottomC = false;
                    bool sizeLeftC = false;
                    bool sizeTopC = false;

                    // つまみボタンサイズのドラッグ
                    if (dragSizing)
                    {
                        if (sizeLeft)
                        {
                            left = left + gL;
                            sizeLeftC = true;
                        }
                        if (sizeRight)
                        {
                            // The right and bottom edges are measured from startRegion rather than
                            // from the current edge. For example, X 100 and Width 80 with a change
                            // of 15 give a right edge of 195.
                            right = (startRegion.Right + gL);
                            sizeRightC = true;
                        }
                        if (sizeTop)
                        {
                            top = top + gT;
                            sizeTopC = true;
                        }
                        if (sizeBottom)
                        {
                            bottom = (startRegion.Bottom + gT);
                            sizeBottomC = true;
                        }
                    }
                    else  // 本体つまみボタンのドラッグ
                    {
                        // A body drag shifts all four edges by the same change, so the size stays
                        // the same. For example, left 100, top 50 and size 80×40 with a change of
                        // (10, −60) give edges 110, −10, 190 and 30 before clamping.
                        left = left + gL;
                        top = top + gT;
                        right = right + gL;
                        bottom = bottom + gT;
                    }

                    // With no BoundElement the item can move past any edge. Otherwise it is
                    // clamped to 0 through the element's ActualWidth and ActualHeight.
                    FrameworkElement parent = this.BoundElement;
                    if (parent != null)
                    {
                        // 左端を超えない
                        if (left < 0)
                        {
                            // Clamping at the left or top keeps the rendered size. In the
                            // body-drag example, top −10 becomes 0 and bottom becomes 40, so the
                            // box stops at the edge instead of shrinking.
                            left = 0;
                            right = me.RenderSize.Width;
                        }
                        if (top < 0)
                        {
                            top = 0;
                            bottom = me.RenderSize.Height;
                        }
                        // 右端を超えない
                        if (parent.ActualWidth < right)
                        {
                            // At the right or bottom bound, the box is pushed back so that its far
                            // edge meets the bound, again keeping RenderSize.
                            left = parent.ActualWidth - me.RenderSize.Width;
                            right = parent.ActualWidth;
                        }
                        if (parent.ActualHeight < bottom)
                        {
                            top = parent.ActualHeight - me.RenderSize.Height;
                            bottom = parent.ActualHeight;
                        }
                    }

                    // つまみボタンのドラッグによって移動しない設定の場合
                    if (sizeRightC)
                    {
                        // When the right edge was resized, left is put back after clamping, so
                        // reaching the bound shrinks the box instead of shifting it. With a bound
                        // width of 190, a right edge of 195 becomes 190. Left, which the clamp
                        // moved to 110, returns to 100, giving a width of 90.
                        left = oldLeft;
                    }
                    if (sizeLeftC)
                    {
                        right = oldRight;
                    }
                    if (sizeBottomC)
                    {
                        top = oldTop;
                    }
                    if (sizeTopC)
                    {
                        bottom = oldBottom;
                    }

                    // 座標を移動先のにセット
                    Canvas.SetLeft(me, left);
                    Canvas.SetTop(me, top);
                    // Width and Height never drop below the minimums. Left and Top are already
                    // set, so a box resized smaller than the minimum grows from its left and top
                    // edges.
                    me.Width = Math.Max(right - left, this.MinimumWidth);
                    me.Height = Math.Max(bottom - top, this.MinimumHeight);

                    // 移動した時のイベント呼び出し
                    this.OnMoved(oldLeft, oldRight, oldTop, oldBottom, left, right, top, bottom);
                }
            }
            catch (Exception ex)
            {
                LibConMas.Log.Exception(Section, ex);
            }
        }

        /// <summary>
        /// Decides while hovering whether the next drag resizes or moves, and sets the cursor to
        /// match. It leaves the drag flags untouched while locked, while dragging and while not
        /// selected.
        /// </summary>
        private void thumb_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A locked item takes the application-wide override cursor. When none is set, that is
            // null, which restores the default cursor.
            if (ClusterLocked)
            {
                // ロック時は常に十字マーク
                this.Cursor = Mouse.OverrideCursor;
                return;
            }
            // つまんでいる場合はリサイズしない
            if (thumb.IsDragging || !Selected)
            {
                // A null Cursor lets the element inherit its cursor from its parent.
                this.Cursor = null;
                return;
            }
            FlexRectangle me = this;

            // マウスがある位置が、どの辺かを判断する
            Point posi = e.GetPosition(me);
            int isRightSide = 0;
            int isBottomSide = 0;
            // The grab zone is SizingThreshold divided by Scale, so it stays 5 screen units at any
            // zoom. At Scale 2 the zone is the last 2.5 units: X above 77.5 for a width of 80.
            double threshold = FlexRectangle.SizingThreshold / Scale;
            // Only the right and bottom edges are tested. Each side value becomes 1 when the
            // pointer is inside the zone.
            if (me.ActualWidth - threshold < posi.X)
            {
                isRightSide = 1;
            }
            if (me.ActualHeight - threshold < posi.Y)
            {
                isBottomSide = 1;
            }

            // サイズ変更しない場合はカーソルを通常に戻す
            this.dragSizing = true;
            // dragSizing is set just above and reset here when the pointer is over the body, so
            // hovering there switches the next drag back to moving.
            if ((isRightSide == 0 && isBottomSide == 0) || !Selected)
            {
                this.dragSizing = false;
                this.Cursor = Cursors.Arrow;
                return;
            }
            // 右下、左上
            if ((isRightSide < 0 && isBottomSide < 0) || (0 < isRightSide && 0 < isBottomSide))
            {
                // In the bottom-right corner both values are 1 and the diagonal cursor shows. A
                // single edge gets the horizontal or vertical cursor below.
                this.Cursor = Cursors.SizeNWSE;
            }
            // 右上、左下
            else if ((0 < isRightSide && isBottomSide < 0) || (isRightSide < 0 && 0 < isBottomSide))
            {
                this.Cursor = Cursors.SizeNESW;
            }
            // 左右
            else if (isRightSide != 0)
            {
                this.Cursor = Cursors.SizeWE;
            }
            // 上下
            else if (isBottomSide != 0)
            {
                this.Cursor = Cursors.SizeNS;
            }
            // The side flags and startRegion are refreshed on every hover inside the zone, so a
            // drag starts from the box as it was when the pointer last moved over the edge.
            // startRegion takes the requested Width and Height.
            this.sizeLeft = isRightSide < 0;
            this.sizeTop = isBottomSide < 0;
            this.sizeRight = 0 < isRightSide;
            this.sizeBottom = 0 < isBottomSide;
            this.startRegion.X = Canvas.GetLeft(me);
            this.startRegion.Y = Canvas.GetTop(me);
            this.startRegion.Width = me.Width;
            this.startRegion.Height = me.Height;
        }
        /// <summary>
        /// Places the item at absolute edges given by the caller, without clamping to BoundElement.
        /// For example, left 20 and right 120 give Width 100. A right edge closer to left than
        /// MinimumWidth gives MinimumWidth.
        /// </summary>
        public void ReMove(float left, float right, float top, float bottom)
        {
            if (!ClusterLocked)
            {
                FlexRectangle me = this;

                // The current position, taken from the Canvas and RenderSize, is kept in the *C
                // variables for the event's old values. The old* names are then reused to hold the
                // new edges.
                double oldLeft = Canvas.GetLeft(me);
                double oldTop = Canvas.GetTop(me);
                double oldRight = oldLeft + me.RenderSize.Width;
                double oldBottom = oldTop + me.RenderSize.Height;
                double oldLeftC = oldLeft;
                double oldTopC = oldTop;
                double oldRightC = oldRight;
                double oldBottomC = oldBottom;
                oldLeft = left;
                oldRight = right;
                oldTop = top;
                // Nothing moves while Ctrl alone is held. The test compares the whole modifier
                // set, so Ctrl together with Shift still moves the item.
                oldBottom = bottom;
                // Ctrlボタン押下中は移動を禁止する
                if (Keyboard.Modifiers != ModifierKeys.Control)
                {
                    // 座標を移動先のにセット
                    Canvas.SetLeft(me, oldLeft);
                    Canvas.SetTop(me, oldTop);
                    me.Width = Math.Max(oldRight - oldLeft, this.MinimumWidth);
                    me.Height = Math.Max(oldBottom - oldTop, this.MinimumHeight);

                    // 移動した時のイベント呼び出し
                    this.OnMoved(oldLeftC, oldRightC, oldTopC, oldBottomC, oldLeft, oldRight, oldTop, oldBottom);
                }
            }
        }

        /// <summary>
        /// Attached in thumb_Loaded with handledEventsToo, so double clicks reach the host even
        /// after the Thumb handles them.
        /// </summary>
        private void thumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ダブルクリック
            this.OnMouseDoubleClickEx(e);
        }

        /// <summary>
        /// Like the other thumb_* mouse handlers, this one re-raises with this control as sender,
        /// so hosts receive the FlexRectangle rather than the Thumb.
        /// </summary>
        private void thumb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // マウスボタン押下
            this.OnMouseDownEx(e);
        }

        private void thumb_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // マウスボタン解除
            this.OnMouseUpEx(e);
        }

        /// <summary>
        /// Forwards movement only while ClusterLocked. When the item is unlocked, movement is
        /// handled only by thumb_MouseMove, for cursor and resize state.
        /// </summary>
        private void thumb_MouseMoveC(object sender, MouseEventArgs e)
        {
            // マウス移動
            if (ClusterLocked)
            {
                this.OnMouseMoveEx(e);
            }
        }

        /// <summary>
        /// 移動した時のイベント
        /// </summary>
        public event MovedEventHandler Moved;

        /// <summary>
        /// ダブルクリックのイベント
        /// </summary>
        public event MouseButtonEventHandler MouseDoubleClickEx;

        /// <summary>
        /// マウスボタン押下のイベント
        /// </summary>
        public event MouseButtonEventHandler MouseDownEx;

        /// <summary>
        /// マウスボタン解除のイベント
        /// </summary>
        public event MouseButtonEventHandler MouseUpEx;

        /// <summary>
        /// Raised only while the item is locked; see thumb_MouseMoveC.
        /// </summary>
        public event MouseEventHandler MouseMoveEx;

        /// <summary>
        /// ダブルクリックのイベント内容
        /// </summary>
        protected void OnMouseDoubleClickEx(MouseButtonEventArgs e)
        {
            // Nothing is raised when no handler is subscribed.
            if (MouseDoubleClickEx != null)
            {
                this.MouseDoubleClickEx(this, e);
            }
        }

        /// <summary>
        /// マウスボタン押下のイベント内容
        /// </summary>
        protected void OnMouseDownEx(MouseButtonEventArgs e)
        {
            if (MouseDownEx != null)
            {
                this.MouseDownEx(this, e);
            }
        }

        /// <summary>
        /// マウスボタン解除のイベント内容
        /// </summary>
        protected void OnMouseUpEx(MouseButtonEventArgs e)
        {
            if (MouseUpEx != null)
            {
                this.MouseUpEx(this, e);
            }
        }

        /// <summary>
        /// マウスボタン移動のイベント内容
        /// </summary>
        protected void OnMouseMoveEx(MouseEventArgs e)
        {
            if (MouseMoveEx != null)
            {
                this.MouseMoveEx(this, e);
            }
        }

        /// <summary>
        /// 移動した時のイベント内容
        /// </summary>
        protected void OnMoved(double oldLeft, double oldRight, double oldTop, double oldBottom
            , double newLeft, double newRight, double newTop, double newBottom)
        {
            // Ctrlボタン押下中は移動を禁止する
            if (Keyboard.Modifiers != ModifierKeys.Control && !ClusterLocked)
            {
                // Ctrl and the lock suppress only the notification. thumb_DragDelta has already
                // moved the item by then, so a drag with Ctrl held changes the position without
                // raising Moved.
                if (Moved != null)
                {
                    // The arguments carry the old edges, then the new ones, each in left, right,
                    // top, bottom order.
                    this.Moved(this, new MovedEventArgs(oldLeft, oldRight, oldTop, oldBottom, newLeft, newRight, newTop, newBottom));
                }
            }
        }

        public delegate void MovedEventHandler(object sender, MovedEventArgs e);

        /// <summary>
        /// Default floor, in layout units, for MinimumWidth and MinimumHeight.
        /// </summary>
        public static readonly int DefaultMinimumSize = 10;

        /// <summary>
        /// AddHandler with handledEventsToo set to true lets these handlers run even for mouse
        /// events the Thumb marks handled, such as the button press it uses to start a drag. The
        /// MouseMove handler added here runs in addition to the thumb_MouseMove handler set in the
        /// XAML.
        /// </summary>
        private void thumb_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as Thumb).AddHandler(Control.MouseDoubleClickEvent
                , new MouseButtonEventHandler(thumb_MouseDoubleClick), true);
            (sender as Thumb).AddHandler(UIElement.MouseDownEvent
                , new MouseButtonEventHandler(thumb_MouseDown), true);
            (sender as Thumb).AddHandler(UIElement.MouseUpEvent
                , new MouseButtonEventHandler(thumb_MouseUp), true);
            (sender as Thumb).AddHandler(UIElement.MouseMoveEvent
                , new MouseEventHandler(thumb_MouseMoveC), true);
        }

        /// <summary>
        /// Backing value for PreviewMode, false after construction.
        /// </summary>
        private bool previewMode;

    }
}
