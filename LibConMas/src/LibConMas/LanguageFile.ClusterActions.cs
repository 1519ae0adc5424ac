/*
 * Exposes a flat set of public read-write string properties, each a pass-through to one private
 * field whose name is the property name with a lower-case first letter, for example RbtnImageSize3
 * over rbtnImageSize3. No accessor validates, trims, converts or raises a change notification: a
 * setter stores the reference it is given, null and empty strings included, and the matching
 * getter returns that same reference until the next assignment. No two properties read or write
 * the same field, so the captions are independent and can be filled in any order. Related captions
 * are grouped only by shared name stems and numeric suffixes, never by an array or collection, so
 * adding an option means adding a new property and field.
 */
using System.Xml.Serialization;

namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// Compact single-line accessors behave exactly like the expanded get and set blocks used
        /// for most properties below. Example: after RbtnImageSize3 = "Large", a read returns that
        /// same "Large" string, because the setter only assigns the reference.
        /// </summary>
        public string RbtnImageSize3
        {
            // Returns the field's current value with no fallback. If the field was never assigned,
            // the result is whatever the field holds, which may be null; callers that display it
            // must handle that themselves.
            get { return rbtnImageSize3; }
            // Stores the incoming value without any check, so assigning null or an empty string is
            // accepted and will be read back unchanged by the getter above.
            set { rbtnImageSize3 = value; }
        }

        /// <summary>
        /// Shares the image-size topic with RbtnImageSize3 and the whole-image captions below by
        /// name only. Each owns a separate field, so writing this caption leaves the others
        /// untouched.
        /// </summary>
        public string LblImageSizePick
        {
            get
            {
                // The getter must read the same field that the setter below writes. If the two
                // pointed at different fields, an assigned caption would never read back.
                return lblImageSizePick;
            }

            set
            {
                lblImageSizePick = value;
            }
        }

        /// <summary>
        /// This standalone entry has no Lbl counterpart of the same stem, unlike most entries in
        /// this class, which come as Lbl and Cbx pairs.
        /// </summary>
        public string CbxFreeDrawDefaultWhole
        {
            get
            {
                return cbxFreeDrawDefaultWhole;
            }

            set
            {
                cbxFreeDrawDefaultWhole = value;
            }
        }

        /// <summary>
        /// Serves as the heading caption for the three RbtnImageSizeModeWhole entries that follow.
        /// The link between them is by name only; nothing in the code ties them together.
        /// </summary>
        public string LblImageSizeWhole
        {
            get
            {
                return lblImageSizeWhole;
            }

            set
            {
                lblImageSizeWhole = value;
            }
        }

        /// <summary>
        /// This is the first of three captions indexed 0 to 2. The index is part of the property
        /// name rather than a parameter, so there is no bounds check, and a fourth option would
        /// need its own property and backing field.
        /// </summary>
        public string RbtnImageSizeModeWhole0
        {
            get
            {
                return rbtnImageSizeModeWhole0;
            }

            set
            {
                rbtnImageSizeModeWhole0 = value;
            }
        }

        public string RbtnImageSizeModeWhole1
        {
            get
            {
                return rbtnImageSizeModeWhole1;
            }

            set
            {
                rbtnImageSizeModeWhole1 = value;
            }
        }

        /// <summary>
        /// This is the last of the 0 to 2 group. Reading RbtnImageSizeModeWhole3 is a compile
        /// error, not a runtime null, because no such member exists.
        /// </summary>
        public string RbtnImageSizeModeWhole2
        {
            get
            {
                return rbtnImageSizeModeWhole2;
            }

            set
            {
                rbtnImageSizeModeWhole2 = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxUseKeyboard below. The two properties hold two separate strings,
        /// so a translation must set both of them.
        /// </summary>
        public string LblUseKeyboard
        {
            get
            {
                return lblUseKeyboard;
            }

            set
            {
                lblUseKeyboard = value;
            }
        }

        /// <summary>
        /// Assigning here does not touch LblUseKeyboard, even though the two share a stem. Every
        /// property writes only its own field.
        /// </summary>
        public string CbxUseKeyboard
        {
            get
            {
                return cbxUseKeyboard;
            }

            set
            {
                cbxUseKeyboard = value;
            }
        }

        /// <summary>
        /// Heading caption for the TxtKeyboardType entries that follow. It is stored independently
        /// of them.
        /// </summary>
        public string LblKeyboardType
        {
            get
            {
                return lblKeyboardType;
            }

            set
            {
                lblKeyboardType = value;
            }
        }

        /// <summary>
        /// The suffixes in this group run from 1 to 4, while several other groups in this class
        /// start at 0. Anything that picks a caption by number must use the suffix as written,
        /// because there is no TxtKeyboardType0.
        /// </summary>
        public string TxtKeyboardType1
        {
            get
            {
                return txtKeyboardType1;
            }

            set
            {
                txtKeyboardType1 = value;
            }
        }

        public string TxtKeyboardType2
        {
            get
            {
                return txtKeyboardType2;
            }

            set
            {
                txtKeyboardType2 = value;
            }
        }

        public string TxtKeyboardType3
        {
            get
            {
                return txtKeyboardType3;
            }

            set
            {
                txtKeyboardType3 = value;
            }
        }

        /// <summary>
        /// This is the highest index of the keyboard-type group, which has four entries, 1 through
        /// 4, each in its own field.
        /// </summary>
        public string TxtKeyboardType4
        {
            get
            {
                return txtKeyboardType4;
            }

            set
            {
                txtKeyboardType4 = value;
            }
        }

        /// <summary>
        /// BtnCalculateClear is a separate property and field from BtnClear further down. Changing
        /// one caption leaves the other as it was.
        /// </summary>
        public string BtnCalculateClear
        {
            get
            {
                return btnCalculateClear;
            }

            set
            {
                btnCalculateClear = value;
            }
        }

        /// <summary>
        /// This entry opens two Lbl and Cbx pairs, Min and then Max, which are backed by four
        /// independent fields. Setting the Min captions has no effect on the Max ones.
        /// </summary>
        public string LblMessageAllowMin
        {
            get
            {
                return lblMessageAllowMin;
            }

            set
            {
                lblMessageAllowMin = value;
            }
        }

        public string CbxMessageAllowMin
        {
            get
            {
                return cbxMessageAllowMin;
            }

            set
            {
                cbxMessageAllowMin = value;
            }
        }

        /// <summary>
        /// This is the Max counterpart of LblMessageAllowMin above. It uses the same pass-through
        /// pattern and has no link to the Min values.
        /// </summary>
        public string LblMessageAllowMax
        {
            get
            {
                return lblMessageAllowMax;
            }

            set
            {
                lblMessageAllowMax = value;
            }
        }

        public string CbxMessageAllowMax
        {
            get
            {
                return cbxMessageAllowMax;
            }

            set
            {
                cbxMessageAllowMax = value;
            }
        }

        /// <summary>
        /// Heading caption for the three Select options that follow: RbtnRollSelect,
        /// RbtnToggleSelect and RbtnLineSelect.
        /// </summary>
        public string LblToggleInputSelect
        {
            get
            {
                return lblToggleInputSelect;
            }

            set
            {
                lblToggleInputSelect = value;
            }
        }

        /// <summary>
        /// Unlike the numbered groups, this option set is named by word rather than by index, so
        /// its order is fixed only by where it is declared.
        /// </summary>
        public string RbtnRollSelect
        {
            get
            {
                return rbtnRollSelect;
            }

            set
            {
                rbtnRollSelect = value;
            }
        }

        public string RbtnToggleSelect
        {
            get
            {
                return rbtnToggleSelect;
            }

            set
            {
                rbtnToggleSelect = value;
            }
        }

        public string RbtnLineSelect
        {
            get
            {
                return rbtnLineSelect;
            }

            set
            {
                rbtnLineSelect = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxHiddenCluster below, and each of the two has its own field.
        /// </summary>
        public string LblHiddenCluster
        {
            get
            {
                return lblHiddenCluster;
            }

            set
            {
                lblHiddenCluster = value;
            }
        }

        public string CbxHiddenCluster
        {
            get
            {
                return cbxHiddenCluster;
            }

            set
            {
                cbxHiddenCluster = value;
            }
        }

        /// <summary>
        /// There is no LblEditLabel in this class, so this caption stands alone. Callers should not
        /// expect a matching label property.
        /// </summary>
        public string CbxEditLabel
        {
            get
            {
                return cbxEditLabel;
            }

            set
            {
                cbxEditLabel = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxShortcutCamera below. The pattern is the same pass-through as
        /// elsewhere, with no validation of the text.
        /// </summary>
        public string LblShortcutCamera
        {
            get
            {
                return lblShortcutCamera;
            }

            set
            {
                lblShortcutCamera = value;
            }
        }

        public string CbxShortcutCamera
        {
            get
            {
                return cbxShortcutCamera;
            }

            set
            {
                cbxShortcutCamera = value;
            }
        }

        /// <summary>
        /// This standalone label has no Cbx or Rbtn entry sharing its stem.
        /// </summary>
        public string LblDefaultText
        {
            get
            {
                return lblDefaultText;
            }

            set
            {
                lblDefaultText = value;
            }
        }

        /// <summary>
        /// Heading caption for RbtnTextMode0 to RbtnTextMode2. It is distinct from
        /// LblTextModeAction and LblTextModeActionButton further down, each of which has its own
        /// field.
        /// </summary>
        public string LblTextMode
        {
            get
            {
                return lblTextMode;
            }

            set
            {
                lblTextMode = value;
            }
        }

        /// <summary>
        /// RbtnTextMode0 is a different property from RbtnTextMode near the end of the class. The
        /// two use different backing fields, so one cannot stand in for the other.
        /// </summary>
        public string RbtnTextMode0
        {
            get
            {
                return rbtnTextMode0;
            }

            set
            {
                rbtnTextMode0 = value;
            }
        }

        public string RbtnTextMode1
        {
            get
            {
                return rbtnTextMode1;
            }

            set
            {
                rbtnTextMode1 = value;
            }
        }

        /// <summary>
        /// This is the last entry of the 0 to 2 text-mode group.
        /// </summary>
        public string RbtnTextMode2
        {
            get
            {
                return rbtnTextMode2;
            }

            set
            {
                rbtnTextMode2 = value;
            }
        }

        /// <summary>
        /// CbxSelectComma and CbxSelectNewLine are two independent captions. Neither setter reads
        /// or changes the other.
        /// </summary>
        public string CbxSelectComma
        {
            get
            {
                return cbxSelectComma;
            }

            set
            {
                cbxSelectComma = value;
            }
        }

        public string CbxSelectNewLine
        {
            get
            {
                return cbxSelectNewLine;
            }

            set
            {
                cbxSelectNewLine = value;
            }
        }

        /// <summary>
        /// Kept separate from LblIsNumericQr further down. The Qr suffix gives that entry its own
        /// field, so the two can hold different texts.
        /// </summary>
        public string LblIsNumeric
        {
            get
            {
                return lblIsNumeric;
            }

            set
            {
                lblIsNumeric = value;
            }
        }

        public string CbxIsNumeric
        {
            get
            {
                return cbxIsNumeric;
            }

            set
            {
                cbxIsNumeric = value;
            }
        }
        /// <summary>
        /// Pairs by name with CbxColorManageCluster below.
        /// </summary>
        public string LblColorManageCluster
        {
            get
            {
                return lblColorManageCluster;
            }

            set
            {
                lblColorManageCluster = value;
            }
        }

        public string CbxColorManageCluster
        {
            get
            {
                return cbxColorManageCluster;
            }

            set
            {
                cbxColorManageCluster = value;
            }
        }

        /// <summary>
        /// This is the Qr variant of the numeric pair. It is stored apart from LblIsNumeric and
        /// CbxIsNumeric.
        /// </summary>
        public string LblIsNumericQr
        {
            get
            {
                return lblIsNumericQr;
            }

            set
            {
                lblIsNumericQr = value;
            }
        }

        public string CbxIsNumericQr
        {
            get
            {
                return cbxIsNumericQr;
            }

            set
            {
                cbxIsNumericQr = value;
            }
        }

        /// <summary>
        /// Heading caption for RbtnUseExternalDevice0 to RbtnUseExternalDevice2, a 0-based group of
        /// three entries.
        /// </summary>
        public string LblUseExternalDevice
        {
            get
            {
                return lblUseExternalDevice;
            }

            set
            {
                lblUseExternalDevice = value;
            }
        }

        public string RbtnUseExternalDevice0
        {
            get
            {
                return rbtnUseExternalDevice0;
            }

            set
            {
                rbtnUseExternalDevice0 = value;
            }
        }

        public string RbtnUseExternalDevice1
        {
            get
            {
                return rbtnUseExternalDevice1;
            }

            set
            {
                rbtnUseExternalDevice1 = value;
            }
        }

        /// <summary>
        /// This is the last of the 0 to 2 external-device captions. No property exists past index
        /// 2.
        /// </summary>
        public string RbtnUseExternalDevice2
        {
            get
            {
                return rbtnUseExternalDevice2;
            }

            set
            {
                rbtnUseExternalDevice2 = value;
            }
        }

        /// <summary>
        /// Heading caption for RbtnRearCamera and RbtnFrontCamera, which are named by word rather
        /// than by index.
        /// </summary>
        public string LblDefaultCamera
        {
            get
            {
                return lblDefaultCamera;
            }

            set
            {
                lblDefaultCamera = value;
            }
        }

        public string RbtnRearCamera
        {
            get
            {
                return rbtnRearCamera;
            }

            set
            {
                rbtnRearCamera = value;
            }
        }

        public string RbtnFrontCamera
        {
            get
            {
                return rbtnFrontCamera;
            }

            set
            {
                rbtnFrontCamera = value;
            }
        }

        /// <summary>
        /// Heading caption for CbxPhotoDate and CbxPhotoDate2.
        /// </summary>
        public string LblPhotoDate
        {
            get
            {
                return lblPhotoDate;
            }

            set
            {
                lblPhotoDate = value;
            }
        }

        public string CbxPhotoDate
        {
            get
            {
                return cbxPhotoDate;
            }

            set
            {
                cbxPhotoDate = value;
            }
        }

        /// <summary>
        /// Despite the similar name, this entry has a field of its own. It is not an alias of
        /// CbxPhotoDate, so both must be set to show two texts.
        /// </summary>
        public string CbxPhotoDate2
        {
            get
            {
                return cbxPhotoDate2;
            }

            set
            {
                cbxPhotoDate2 = value;
            }
        }

        /// <summary>
        /// This standalone caption has no Lbl entry sharing its stem.
        /// </summary>
        public string CbxFreeDrawAutoStartCamera
        {
            get
            {
                return cbxFreeDrawAutoStartCamera;
            }

            set
            {
                cbxFreeDrawAutoStartCamera = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxPickView below.
        /// </summary>
        public string LblPickView
        {
            get
            {
                return lblPickView;
            }

            set
            {
                lblPickView = value;
            }
        }

        public string CbxPickView
        {
            get
            {
                return cbxPickView;
            }

            set
            {
                cbxPickView = value;
            }
        }

        /// <summary>
        /// This standalone label has no option captions sharing its stem in this class.
        /// </summary>
        public string LblImageFormat
        {
            get
            {
                return lblImageFormat;
            }

            set
            {
                lblImageFormat = value;
            }
        }

        /// <summary>
        /// The label stem ends in Top, while the Txt entry below drops it. They remain two separate
        /// fields that happen to share a topic.
        /// </summary>
        public string LblFreeDrawMinimumEditTop
        {
            get
            {
                return lblFreeDrawMinimumEditTop;
            }

            set
            {
                lblFreeDrawMinimumEditTop = value;
            }
        }

        /// <summary>
        /// Holds the text for the minimum-edit entry. The text is stored exactly as assigned.
        /// </summary>
        public string TxtFreeDrawMinimumEdit
        {
            get
            {
                return txtFreeDrawMinimumEdit;
            }

            set
            {
                txtFreeDrawMinimumEdit = value;
            }
        }

        /// <summary>
        /// This entry is named as it stands and follows the same get and set pattern as every other
        /// property here.
        /// </summary>
        public string GbFreeDrawSettingiOS
        {
            get
            {
                return gbFreeDrawSettingiOS;
            }

            set
            {
                gbFreeDrawSettingiOS = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxQuickSave below.
        /// </summary>
        public string LblQuickSave
        {
            get
            {
                return lblQuickSave;
            }

            set
            {
                lblQuickSave = value;
            }
        }

        public string CbxQuickSave
        {
            get
            {
                return cbxQuickSave;
            }

            set
            {
                cbxQuickSave = value;
            }
        }

        /// <summary>
        /// Heading caption for RbtnPinNoType0 and RbtnPinNoType1. Note that the stem changes
        /// between the label and the options, so they cannot be found by a common prefix.
        /// </summary>
        public string LblPinTypeDrawingPinNo
        {
            get
            {
                return lblPinTypeDrawingPinNo;
            }

            set
            {
                lblPinTypeDrawingPinNo = value;
            }
        }

        public string RbtnPinNoType0
        {
            get
            {
                return rbtnPinNoType0;
            }

            set
            {
                rbtnPinNoType0 = value;
            }
        }

        /// <summary>
        /// This is the second and last entry of the 0-based pin-number group.
        /// </summary>
        public string RbtnPinNoType1
        {
            get
            {
                return rbtnPinNoType1;
            }

            set
            {
                rbtnPinNoType1 = value;
            }
        }

        /// <summary>
        /// Opens a run of four DrawingImage labels: color, align, vertical align and enable
        /// shortcut. Each one is backed by its own field.
        /// </summary>
        public string LblColorDrawingImage
        {
            get
            {
                return lblColorDrawingImage;
            }

            set
            {
                lblColorDrawingImage = value;
            }
        }

        public string LblAlignDrawingImage
        {
            get
            {
                return lblAlignDrawingImage;
            }

            set
            {
                lblAlignDrawingImage = value;
            }
        }

        public string LblVerticalAlignDrawingImage
        {
            get
            {
                return lblVerticalAlignDrawingImage;
            }

            set
            {
                lblVerticalAlignDrawingImage = value;
            }
        }

        public string LblEnableShortcutDrawingImage
        {
            get
            {
                return lblEnableShortcutDrawingImage;
            }

            set
            {
                lblEnableShortcutDrawingImage = value;
            }
        }

        /// <summary>
        /// This is the first of four image-menu captions indexed 0 to 3, the largest 0-based option
        /// group in this class.
        /// </summary>
        public string RbtnImageMenuMode0
        {
            get
            {
                return rbtnImageMenuMode0;
            }

            set
            {
                rbtnImageMenuMode0 = value;
            }
        }

        public string RbtnImageMenuMode1
        {
            get
            {
                return rbtnImageMenuMode1;
            }

            set
            {
                rbtnImageMenuMode1 = value;
            }
        }

        public string RbtnImageMenuMode2
        {
            get
            {
                return rbtnImageMenuMode2;
            }

            set
            {
                rbtnImageMenuMode2 = value;
            }
        }

        /// <summary>
        /// Index 3 is the upper end of the image-menu group. There is no fifth entry.
        /// </summary>
        public string RbtnImageMenuMode3
        {
            get
            {
                return rbtnImageMenuMode3;
            }

            set
            {
                rbtnImageMenuMode3 = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxOutputVisible below.
        /// </summary>
        public string LblOutputVisible
        {
            get
            {
                return lblOutputVisible;
            }

            set
            {
                lblOutputVisible = value;
            }
        }

        public string CbxOutputVisible
        {
            get
            {
                return cbxOutputVisible;
            }

            set
            {
                cbxOutputVisible = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxButtonMode below. It is stored separately from
        /// LblDisplayModeRecording and the other mode captions.
        /// </summary>
        public string LblButtonMode
        {
            get
            {
                return lblButtonMode;
            }

            set
            {
                lblButtonMode = value;
            }
        }

        public string CbxButtonMode
        {
            get
            {
                return cbxButtonMode;
            }

            set
            {
                cbxButtonMode = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxLineVisibleAction below.
        /// </summary>
        public string LblLineVisibleAction
        {
            get
            {
                return lblLineVisibleAction;
            }

            set
            {
                lblLineVisibleAction = value;
            }
        }

        public string CbxLineVisibleAction
        {
            get
            {
                return cbxLineVisibleAction;
            }

            set
            {
                cbxLineVisibleAction = value;
            }
        }

        /// <summary>
        /// Opens the display-string and button captions. From here through LblActionButtonColor,
        /// every label has its own field and no option entries.
        /// </summary>
        public string LblDisplayString
        {
            get
            {
                return lblDisplayString;
            }

            set
            {
                lblDisplayString = value;
            }
        }

        public string LblButtonImagePath
        {
            get
            {
                return lblButtonImagePath;
            }

            set
            {
                lblButtonImagePath = value;
            }
        }

        public string LblButtonAlign
        {
            get
            {
                return lblButtonAlign;
            }

            set
            {
                lblButtonAlign = value;
            }
        }

        /// <summary>
        /// This entry starts the ActionButton style labels. A parallel set named LblAction without
        /// Button appears further down with separate fields, so editing one set never changes the
        /// other.
        /// </summary>
        public string LblActionButtonBackColor
        {
            get
            {
                return lblActionButtonBackColor;
            }

            set
            {
                lblActionButtonBackColor = value;
            }
        }

        public string LblTextModeActionButton
        {
            get
            {
                return lblTextModeActionButton;
            }

            set
            {
                lblTextModeActionButton = value;
            }
        }

        public string LblActionButtonFontAlign
        {
            get
            {
                return lblActionButtonFontAlign;
            }

            set
            {
                lblActionButtonFontAlign = value;
            }
        }

        public string LblActionButtonFontVerticalAlign
        {
            get
            {
                return lblActionButtonFontVerticalAlign;
            }

            set
            {
                lblActionButtonFontVerticalAlign = value;
            }
        }

        /// <summary>
        /// LblActionButtonFont is independent of LblActionFont. Both must be set if both texts are
        /// shown.
        /// </summary>
        public string LblActionButtonFont
        {
            get
            {
                return lblActionButtonFont;
            }

            set
            {
                lblActionButtonFont = value;
            }
        }

        public string LblActionButtonFontSize
        {
            get
            {
                return lblActionButtonFontSize;
            }

            set
            {
                lblActionButtonFontSize = value;
            }
        }

        public string LblActionButtonWeight
        {
            get
            {
                return lblActionButtonWeight;
            }

            set
            {
                lblActionButtonWeight = value;
            }
        }

        public string LblActionButtonColor
        {
            get
            {
                return lblActionButtonColor;
            }

            set
            {
                lblActionButtonColor = value;
            }
        }

        /// <summary>
        /// Uses the compact accessor form, with behavior identical to the expanded properties
        /// around it.
        /// </summary>
        public string CbxWindowsModeAction
        {
            get { return cbxWindowsModeAction; }
            set { cbxWindowsModeAction = value; }
        }

        public string LblDisplayAction
        {
            get
            {
                return lblDisplayAction;
            }

            set
            {
                lblDisplayAction = value;
            }
        }

        /// <summary>
        /// Opens a run of Item captions, each stored as plain text. ItemDocumentAction and the
        /// entries that follow share no state.
        /// </summary>
        public string ItemDocumentAction
        {
            get
            {
                return itemDocumentAction;
            }

            set
            {
                itemDocumentAction = value;
            }
        }

        /// <summary>
        /// This entry is named as it stands. Callers bind to this exact name at compile time, so
        /// any other form fails to build rather than returning null.
        /// </summary>
        public string ItemShettJumpAction
        {
            get
            {
                return itemShettJumpAction;
            }

            set
            {
                itemShettJumpAction = value;
            }
        }

        public string ItemMenuAction
        {
            get
            {
                return itemMenuAction;
            }

            set
            {
                itemMenuAction = value;
            }
        }

        public string ItemSheetCopy
        {
            get
            {
                return itemSheetCopy;
            }

            set
            {
                itemSheetCopy = value;
            }
        }

        public string ItemURLToOpen
        {
            get
            {
                return itemURLToOpen;
            }

            set
            {
                itemURLToOpen = value;
            }
        }

        /// <summary>
        /// This entry is named as it stands and uses the same pass-through accessors as the rest of
        /// the class.
        /// </summary>
        public string ItemCig
        {
            get
            {
                return itemCig;
            }

            set
            {
                itemCig = value;
            }
        }

        public string ItemActionTimerStart
        {
            get
            {
                return itemActionTimerStart;
            }

            set
            {
                itemActionTimerStart = value;
            }
        }

        public string ItemCreateQRCode
        {
            get
            {
                return itemCreateQRCode;
            }

            set
            {
                itemCreateQRCode = value;
            }
        }

        public string ItemRunCommand
        {
            get
            {
                return itemRunCommand;
            }

            set
            {
                itemRunCommand = value;
            }
        }

        public string ItemOutputText
        {
            get
            {
                return itemOutputText;
            }

            set
            {
                itemOutputText = value;
            }
        }

        public string ItemActionAutoInput
        {
            get
            {
                return itemActionAutoInput;
            }

            set
            {
                itemActionAutoInput = value;
            }
        }

        public string ItemBackToLibrary
        {
            get
            {
                return itemBackToLibrary;
            }

            set
            {
                itemBackToLibrary = value;
            }
        }

        /// <summary>
        /// The Cbx entry here is declared before its Lbl counterpart, unlike most pairs.
        /// Declaration order does not affect how either property behaves.
        /// </summary>
        public string CbxOutputFileName
        {
            get
            {
                return cbxOutputFileName;
            }

            set
            {
                cbxOutputFileName = value;
            }
        }

        public string LblOutputFileName
        {
            get
            {
                return lblOutputFileName;
            }

            set
            {
                lblOutputFileName = value;
            }
        }

        public string LblOutputText
        {
            get
            {
                return lblOutputText;
            }

            set
            {
                lblOutputText = value;
            }
        }

        /// <summary>
        /// Heading caption for RbtnOutputTextMode0 and RbtnOutputTextMode1.
        /// </summary>
        public string LblOutputTextMode
        {
            get
            {
                return lblOutputTextMode;
            }

            set
            {
                lblOutputTextMode = value;
            }
        }

        /// <summary>
        /// This standalone caption has no label sharing its stem.
        /// </summary>
        public string CbxMultipleExecution
        {
            get
            {
                return cbxMultipleExecution;
            }

            set
            {
                cbxMultipleExecution = value;
            }
        }

        /// <summary>
        /// Pairs by name with LblReturnValue below. LblReturnErrorMessage that follows is a
        /// separate, unpaired caption.
        /// </summary>
        public string CbxReturnValue
        {
            get
            {
                return cbxReturnValue;
            }

            set
            {
                cbxReturnValue = value;
            }
        }

        public string LblReturnValue
        {
            get
            {
                return lblReturnValue;
            }

            set
            {
                lblReturnValue = value;
            }
        }

        public string LblReturnErrorMessage
        {
            get
            {
                return lblReturnErrorMessage;
            }

            set
            {
                lblReturnErrorMessage = value;
            }
        }

        public string CbxDeleteFile
        {
            get
            {
                return cbxDeleteFile;
            }

            set
            {
                cbxDeleteFile = value;
            }
        }

        public string CbxAutoInputEditable
        {
            get
            {
                return cbxAutoInputEditable;
            }

            set
            {
                cbxAutoInputEditable = value;
            }
        }

        /// <summary>
        /// This is the first of the 0 to 1 output-text-mode captions. It is distinct from
        /// RbtnTextMode0, which has its own field.
        /// </summary>
        public string RbtnOutputTextMode0
        {
            get
            {
                return rbtnOutputTextMode0;
            }

            set
            {
                rbtnOutputTextMode0 = value;
            }
        }

        public string RbtnOutputTextMode1
        {
            get
            {
                return rbtnOutputTextMode1;
            }

            set
            {
                rbtnOutputTextMode1 = value;
            }
        }

        public string LblActionAutoInput
        {
            get
            {
                return lblActionAutoInput;
            }

            set
            {
                lblActionAutoInput = value;
            }
        }

        public string LblRunCommand
        {
            get
            {
                return lblRunCommand;
            }

            set
            {
                lblRunCommand = value;
            }
        }

        /// <summary>
        /// ItemActionMovie and ItemActionSound are separate captions. Their message texts live in
        /// LblActionMovieMessage and LblActionSoundeMessage further down.
        /// </summary>
        public string ItemActionMovie
        {
            get
            {
                return itemActionMovie;
            }

            set
            {
                itemActionMovie = value;
            }
        }

        public string ItemActionSound
        {
            get
            {
                return itemActionSound;
            }

            set
            {
                itemActionSound = value;
            }
        }

        /// <summary>
        /// Opens the action detail labels for document id, sheet number, server menu and URLs. Each
        /// of these is an independent string.
        /// </summary>
        public string LblDocumentIdAction
        {
            get
            {
                return lblDocumentIdAction;
            }

            set
            {
                lblDocumentIdAction = value;
            }
        }

        public string LblActionSheetNo
        {
            get
            {
                return lblActionSheetNo;
            }

            set
            {
                lblActionSheetNo = value;
            }
        }

        public string LblServerMenu
        {
            get
            {
                return lblServerMenu;
            }

            set
            {
                lblServerMenu = value;
            }
        }

        public string LblActionURL
        {
            get
            {
                return lblActionURL;
            }

            set
            {
                lblActionURL = value;
            }
        }

        /// <summary>
        /// Separate from LblActionURL above even though both concern URLs, because each uses its
        /// own field.
        /// </summary>
        public string LblActionServerMenuURL
        {
            get
            {
                return lblActionServerMenuURL;
            }

            set
            {
                lblActionServerMenuURL = value;
            }
        }

        /// <summary>
        /// Opens a run of menu Item captions. ItemMenuLocalSave and ItemMenuLocalSaveWindows are
        /// two distinct fields, so one can differ from the other.
        /// </summary>
        public string ItemMenuLocalSave
        {
            get
            {
                return itemMenuLocalSave;
            }

            set
            {
                itemMenuLocalSave = value;
            }
        }

        public string ItemMenuLocalSaveWindows
        {
            get
            {
                return itemMenuLocalSaveWindows;
            }

            set
            {
                itemMenuLocalSaveWindows = value;
            }
        }

        public string ItemSaveReportContinuation
        {
            get
            {
                return itemSaveReportContinuation;
            }

            set
            {
                itemSaveReportContinuation = value;
            }
        }

        public string ItemMenuServerSave
        {
            get
            {
                return itemMenuServerSave;
            }

            set
            {
                itemMenuServerSave = value;
            }
        }

        public string ItemMenuFinishSave
        {
            get
            {
                return itemMenuFinishSave;
            }

            set
            {
                itemMenuFinishSave = value;
            }
        }

        /// <summary>
        /// The Continuation save captions are stored apart from ItemMenuServerSave and
        /// ItemMenuFinishSave above. Setting one pair leaves the other pair unchanged.
        /// </summary>
        public string ItemContinuationServerSave
        {
            get
            {
                return itemContinuationServerSave;
            }

            set
            {
                itemContinuationServerSave = value;
            }
        }

        public string ItemContinuationFinishSave
        {
            get
            {
                return itemContinuationFinishSave;
            }

            set
            {
                itemContinuationFinishSave = value;
            }
        }

        public string ItemMenuMailImage
        {
            get
            {
                return itemMenuMailImage;
            }

            set
            {
                itemMenuMailImage = value;
            }
        }

        public string ItemMenuMailPdf
        {
            get
            {
                return itemMenuMailPdf;
            }

            set
            {
                itemMenuMailPdf = value;
            }
        }

        public string ItemMenuOpenApp
        {
            get
            {
                return itemMenuOpenApp;
            }

            set
            {
                itemMenuOpenApp = value;
            }
        }

        public string ItemMenuPrint
        {
            get
            {
                return itemMenuPrint;
            }

            set
            {
                itemMenuPrint = value;
            }
        }

        public string ItemMenuSavePdf
        {
            get
            {
                return itemMenuSavePdf;
            }

            set
            {
                itemMenuSavePdf = value;
            }
        }

        public string ItemMenuSaveExcel
        {
            get
            {
                return itemMenuSaveExcel;
            }

            set
            {
                itemMenuSaveExcel = value;
            }
        }

        public string ItemMenuPrintReceipt
        {
            get
            {
                return itemMenuPrintReceipt;
            }

            set
            {
                itemMenuPrintReceipt = value;
            }
        }

        /// <summary>
        /// This is the last menu Item caption of the run, and it follows the same pattern as the
        /// others.
        /// </summary>
        public string ItemMenuContinuationSavePrint
        {
            get
            {
                return itemMenuContinuationSavePrint;
            }

            set
            {
                itemMenuContinuationSavePrint = value;
            }
        }

        /// <summary>
        /// Starts a compact-form group of sheet-copy captions. The shorter layout does not change
        /// behavior.
        /// </summary>
        public string LblSheetCopyCount
        {
            get { return lblSheetCopyCount; }
            set { lblSheetCopyCount = value; }
        }

        public string LblSheetCopyValue
        {
            get { return lblSheetCopyValue; }
            set { lblSheetCopyValue = value; }
        }

        public string CbxSheetCopyValue
        {
            get { return cbxSheetCopyValue; }
            set { cbxSheetCopyValue = value; }
        }

        public string CbxUseReportCopySetting
        {
            get { return cbxUseReportCopySetting; }
            set { cbxUseReportCopySetting = value; }
        }

        public string LblSheetCopyPlace
        {
            get { return lblSheetCopyPlace; }
            set { lblSheetCopyPlace = value; }
        }

        /// <summary>
        /// RbtnSheetCopyPlaceBack and RbtnSheetCopyPlaceFront are named by word, and the
        /// LblSheetCopyPlace above is their heading.
        /// </summary>
        public string RbtnSheetCopyPlaceBack
        {
            get { return rbtnSheetCopyPlaceBack; }
            set { rbtnSheetCopyPlaceBack = value; }
        }

        public string RbtnSheetCopyPlaceFront
        {
            get { return rbtnSheetCopyPlaceFront; }
            set { rbtnSheetCopyPlaceFront = value; }
        }

        /// <summary>
        /// Opens the LblAction style labels, which parallel the LblActionButton set above but have
        /// separate fields. LblTextModeAction is also distinct from LblTextMode and
        /// LblTextModeActionButton.
        /// </summary>
        public string LblTextModeAction
        {
            get { return lblTextModeAction; }
            set { lblTextModeAction = value; }
        }

        public string LblActionFontAlign
        {
            get { return lblActionFontAlign; }
            set { lblActionFontAlign = value; }
        }

        public string LblActionFontVerticalAlign
        {
            get { return lblActionFontVerticalAlign; }
            set { lblActionFontVerticalAlign = value; }
        }

        public string LblActionFont
        {
            get { return lblActionFont; }
            set { lblActionFont = value; }
        }

        public string LblActionFontSize
        {
            get { return lblActionFontSize; }
            set { lblActionFontSize = value; }
        }

        public string LblActionWeight
        {
            get { return lblActionWeight; }
            set { lblActionWeight = value; }
        }

        public string LblActionColor
        {
            get { return lblActionColor; }
            set { lblActionColor = value; }
        }

        public string LblActionDocumentMessage
        {
            get { return lblActionDocumentMessage; }
            set { lblActionDocumentMessage = value; }
        }

        public string LblActionMovieMessage
        {
            get { return lblActionMovieMessage; }
            set { lblActionMovieMessage = value; }
        }

        /// <summary>
        /// This entry is named as it stands, and its caption is not linked to ItemActionSound in
        /// any way.
        /// </summary>
        public string LblActionSoundeMessage
        {
            get { return lblActionSoundeMessage; }
            set { lblActionSoundeMessage = value; }
        }

        /// <summary>
        /// Kept separate from LblPutNoNeedMark further down, which has its own field.
        /// </summary>
        public string ItemPutNoNeedMark
        {
            get { return itemPutNoNeedMark; }
            set { itemPutNoNeedMark = value; }
        }

        /// <summary>
        /// LblToken, LblGatewayMethod and LblGatewayPost are three independent captions.
        /// </summary>
        public string LblToken
        {
            get { return lblToken; }
            set { lblToken = value; }
        }

        public string LblGatewayMethod
        {
            get { return lblGatewayMethod; }
            set { lblGatewayMethod = value; }
        }

        public string LblGatewayPost
        {
            get { return lblGatewayPost; }
            set { lblGatewayPost = value; }
        }

        public string LblScheduledTime
        {
            get
            {
                return lblScheduledTime;
            }

            set
            {
                lblScheduledTime = value;
            }
        }

        /// <summary>
        /// LblQRCodeFrom and LblQRCodeTo are two separate fields, so setting one leaves the other
        /// as it was.
        /// </summary>
        public string LblQRCodeFrom
        {
            get
            {
                return lblQRCodeFrom;
            }

            set
            {
                lblQRCodeFrom = value;
            }
        }

        public string LblQRCodeTo
        {
            get
            {
                return lblQRCodeTo;
            }

            set
            {
                lblQRCodeTo = value;
            }
        }
        /// <summary>
        /// This standalone caption has no label sharing its stem.
        /// </summary>
        public string CbxQRCodeMessage
        {
            get
            {
                return cbxQRCodeMessage;
            }

            set
            {
                cbxQRCodeMessage = value;
            }
        }

        /// <summary>
        /// Opens the biometrics captions, followed by CbxBmSetLoginUserId and LblBmSuccessMessage,
        /// each with its own field.
        /// </summary>
        public string ItemBiometrics
        {
            get { return itemBiometrics; }
            set { itemBiometrics = value; }
        }

        public string CbxBmSetLoginUserId
        {
            get { return cbxBmSetLoginUserId; }
            set { cbxBmSetLoginUserId = value; }
        }

        public string LblBmSuccessMessage
        {
            get { return lblBmSuccessMessage; }
            set { lblBmSuccessMessage = value; }
        }

        /// <summary>
        /// Opens the batch-clear captions. The three Btn entries that follow, Line, Sheet and All,
        /// are named by word, not by index.
        /// </summary>
        public string ItemBatchClear
        {
            get { return itemBatchClear; }
            set { itemBatchClear = value; }
        }

        public string CbxActionClearConfirmDialog
        {
            get { return cbxActionClearConfirmDialog; }
            set { cbxActionClearConfirmDialog = value; }
        }

        /// <summary>
        /// Separate from CbxActionClearConfirmDialog above even though the two names differ only in
        /// the last word.
        /// </summary>
        public string CbxActionClearConfirmMode
        {
            get { return cbxActionClearConfirmMode; }
            set { cbxActionClearConfirmMode = value; }
        }

        public string BtnBatchClearLine
        {
            get { return btnBatchClearLine; }
            set { btnBatchClearLine = value; }
        }

        public string BtnBatchClearSheet
        {
            get { return btnBatchClearSheet; }
            set { btnBatchClearSheet = value; }
        }

        public string BtnBatchClearAll
        {
            get { return btnBatchClearAll; }
            set { btnBatchClearAll = value; }
        }

        public string LblClearClusters
        {
            get
            {
                return lblClearClusters;
            }

            set
            {
                lblClearClusters = value;
            }
        }

        public string LblPutNoNeedMark
        {
            get
            {
                return lblPutNoNeedMark;
            }

            set
            {
                lblPutNoNeedMark = value;
            }
        }

        /// <summary>
        /// Distinct from BtnCalculateClear and the BtnBatchClear entries. Assigning one clear
        /// caption leaves the others as they were.
        /// </summary>
        public string BtnClear
        {
            get { return btnClear; }
            set { btnClear = value; }
        }

        public string BtnImageSetting
        {
            get
            {
                return btnImageSetting;
            }

            set
            {
                btnImageSetting = value;
            }
        }

        /// <summary>
        /// Stored independently of LblUseKeyboard and CbxUseKeyboard. The similar name creates no
        /// link between them.
        /// </summary>
        public string MasterUseKeyboard
        {
            get
            {
                return masterUseKeyboard;
            }

            set
            {
                masterUseKeyboard = value;
            }
        }

        public string DirectInput
        {
            get
            {
                return directInput;
            }

            set
            {
                directInput = value;
            }
        }

        /// <summary>
        /// Heading caption for CbxCounterMode1 and CbxCounterMode2, whose suffixes start at 1
        /// rather than 0.
        /// </summary>
        public string LblNumericCounter
        {
            get { return lblNumericCounter; }
            set { lblNumericCounter = value; }
        }

        public string CbxCounterMode1
        {
            get { return cbxCounterMode1; }
            set { cbxCounterMode1 = value; }
        }

        public string CbxCounterMode2
        {
            get { return cbxCounterMode2; }
            set { cbxCounterMode2 = value; }
        }

        /// <summary>
        /// RbtnDateStartAuto and RbtnTimeStartAuto are two separate captions, and TxtDateTapEdit
        /// follows as a third.
        /// </summary>
        public string RbtnDateStartAuto
        {
            get
            {
                return rbtnDateStartAuto;
            }

            set
            {
                rbtnDateStartAuto = value;
            }
        }

        public string RbtnTimeStartAuto
        {
            get
            {
                return rbtnTimeStartAuto;
            }

            set
            {
                rbtnTimeStartAuto = value;
            }
        }

        public string TxtDateTapEdit
        {
            get
            {
                return txtDateTapEdit;
            }

            set
            {
                txtDateTapEdit = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxApproveRequiredCheck below.
        /// </summary>
        public string LblApproveRequiredCheck
        {
            get
            {
                return lblApproveRequiredCheck;
            }

            set
            {
                lblApproveRequiredCheck = value;
            }
        }

        public string CbxApproveRequiredCheck
        {
            get
            {
                return cbxApproveRequiredCheck;
            }

            set
            {
                cbxApproveRequiredCheck = value;
            }
        }

        /// <summary>
        /// Pairs by name with CbxIfConditionString below.
        /// </summary>
        public string LblIfConditionString
        {
            get
            {
                return lblIfConditionString;
            }

            set
            {
                lblIfConditionString = value;
            }
        }

        public string CbxIfConditionString
        {
            get
            {
                return cbxIfConditionString;
            }

            set
            {
                cbxIfConditionString = value;
            }
        }

        /// <summary>
        /// Three login-user option captions, StartAuto, Auto and Tap, are named by word and each
        /// backed by its own field.
        /// </summary>
        public string RbtnLoginUserStartAuto
        {
            get { return rbtnLoginUserStartAuto; }
            set { rbtnLoginUserStartAuto = value; }
        }

        public string RbtnLoginUserAuto
        {
            get { return rbtnLoginUserAuto; }
            set { rbtnLoginUserAuto = value; }
        }

        public string RbtnLoginUserTap
        {
            get { return rbtnLoginUserTap; }
            set { rbtnLoginUserTap = value; }
        }

        /// <summary>
        /// Pairs by name with CbxLoginUserFirst below.
        /// </summary>
        public string LblLoginUserFirst
        {
            get { return lblLoginUserFirst; }
            set { lblLoginUserFirst = value; }
        }

        public string CbxLoginUserFirst
        {
            get { return cbxLoginUserFirst; }
            set { cbxLoginUserFirst = value; }
        }

        /// <summary>
        /// Heading caption for LblCalculateDataType0 to LblCalculateDataType2. Here the options use
        /// the Lbl stem, not Rbtn.
        /// </summary>
        public string LblCalculateDataType
        {
            get { return lblCalculateDataType; }
            set { lblCalculateDataType = value; }
        }

        public string LblCalculateDataType0
        {
            get { return lblCalculateDataType0; }
            set { lblCalculateDataType0 = value; }
        }

        public string LblCalculateDataType1
        {
            get { return lblCalculateDataType1; }
            set { lblCalculateDataType1 = value; }
        }

        public string LblCalculateDataType2
        {
            get { return lblCalculateDataType2; }
            set { lblCalculateDataType2 = value; }
        }

        /// <summary>
        /// Heading caption for LblCalculateErrorType0 and LblCalculateErrorType1, a 0-based pair.
        /// </summary>
        public string LblCalculateErrorType
        {
            get { return lblCalculateErrorType; }
            set { lblCalculateErrorType = value; }
        }

        public string LblCalculateErrorType0
        {
            get { return lblCalculateErrorType0; }
            set { lblCalculateErrorType0 = value; }
        }

        public string LblCalculateErrorType1
        {
            get { return lblCalculateErrorType1; }
            set { lblCalculateErrorType1 = value; }
        }

        public string LblCalculateDateFormat
        {
            get { return lblCalculateDateFormat; }
            set { lblCalculateDateFormat = value; }
        }

        public string LblCalculateDateDay
        {
            get { return lblCalculateDateDay; }
            set { lblCalculateDateDay = value; }
        }

        /// <summary>
        /// Pairs by name with CbxCalculateAcrossDay. LblCalculateAcrossDayComment is a third,
        /// separate text.
        /// </summary>
        public string LblCalculateAcrossDay
        {
            get { return lblCalculateAcrossDay; }
            set { lblCalculateAcrossDay = value; }
        }

        public string CbxCalculateAcrossDay
        {
            get { return cbxCalculateAcrossDay; }
            set { cbxCalculateAcrossDay = value; }
        }

        public string LblCalculateAcrossDayComment
        {
            get { return lblCalculateAcrossDayComment; }
            set { lblCalculateAcrossDayComment = value; }
        }
        /// <summary>
        /// Pairs with CbxAutoNumbering below even though the stems differ. Each of the two has its
        /// own field.
        /// </summary>
        public string LblAutoNumberingKeyboard
        {
            get
            {
                return lblAutoNumberingKeyboard;
            }

            set
            {
                lblAutoNumberingKeyboard = value;
            }
        }

        public string CbxAutoNumbering
        {
            get
            {
                return cbxAutoNumbering;
            }

            set
            {
                cbxAutoNumbering = value;
            }
        }

        /// <summary>
        /// Opens the recording captions. RbtnIconMode and RbtnTextMode below are headed by
        /// LblDisplayModeRecording.
        /// </summary>
        public string LblRecordingTime
        {
            get { return lblRecordingTime; }
            set { lblRecordingTime = value; }
        }

        public string LblDisplayModeRecording
        {
            get { return lblDisplayModeRecording; }
            set { lblDisplayModeRecording = value; }
        }

        public string RbtnIconMode
        {
            get { return rbtnIconMode; }
            set { rbtnIconMode = value; }
        }

        /// <summary>
        /// RbtnTextMode has no numeric suffix and uses a field separate from RbtnTextMode0 to
        /// RbtnTextMode2 above. Setting it does not change those captions.
        /// </summary>
        public string RbtnTextMode
        {
            get { return rbtnTextMode; }
            set { rbtnTextMode = value; }
        }

        /// <summary>
        /// LblRecordingBefore, LblRecordingMessage, LblRecorded and LblRecordedMessage are four
        /// independent strings.
        /// </summary>
        public string LblRecordingBefore
        {
            get { return lblRecordingBefore; }
            set { lblRecordingBefore = value; }
        }

        public string LblRecordingMessage
        {
            get { return lblRecordingMessage; }
            set { lblRecordingMessage = value; }
        }

        public string LblRecorded
        {
            get { return lblRecorded; }
            set { lblRecorded = value; }
        }

        public string LblRecordedMessage
        {
            get { return lblRecordedMessage; }
            set { lblRecordedMessage = value; }
        }

        public string LblAudioRecordingEnableAutoFontSize
        {
            get { return lblAudioRecordingEnableAutoFontSize; }
            set { lblAudioRecordingEnableAutoFontSize = value; }
        }

        /// <summary>
        /// Like every property here, it stores and returns the text exactly as given, with no
        /// default substituted for null.
        /// </summary>
        public string TitleLoginWindow
        {
            get { return titleLoginWindow; }
            set { titleLoginWindow = value; }
        }
    }
}
