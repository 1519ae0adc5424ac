/*
 * Holds the settings of a form field that fills in the logged-in user, and converts them to and
 * from key=value parameter text. The constructor and the ParameterText setter read the same keys
 * by the same rules. Each key is handled in its own try block, so a bad value is skipped and the
 * earlier value stays. The getter writes every setting back, turning the localized display label
 * and the vertical alignment word into the tokens and digits the text stores. The display value is
 * held as a LanguageFile label, so reading and writing both depend on those labels matching
 * exactly.
 */
using System;
using System.Collections.Generic;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Required is declared outside this class and is read and written here like the other integer
    /// settings.
    /// </summary>
    public class LoginUserClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Key names shared by the getter and both parsers; renaming one changes the stored format,
        /// and older texts would no longer match that key.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemAutoInput = "AutoInput";
        public static readonly string ItemFirstOnly = "FirstOnly";
        public static readonly string ItemConfirmDialog = "ConfirmDialog";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemWeight = "Weight";
        public static readonly string ItemColor = "Color";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// The member order gives the numbers stored in the text: onStart is 0, onSave 1 and onTap
        /// 2, which Enum.Parse relies on when it reads a digit back.
        /// </summary>
        public enum AutoInputType
        {
            onStart,
            onSave,
            onTap
        }

        /// <summary>
        /// Written and read as an integer like the other keys, though declared apart from them.
        /// </summary>
        public static readonly string ItemDay = "Day";

        /// <summary>
        /// Starts as onStart, the enum's zero value, when a parsed text has no AutoInput key.
        /// </summary>
        public AutoInputType AutoInputLoginUser { get; set; }

        /// <summary>
        /// The stored value is one of UserID, UserIDandName or UserName, while
        /// LoginUserDisplayValue holds the matching localized label.
        /// </summary>
        public static readonly string ItemDisplayUserName = "DisplayUserName";
        public int LoginUserFirstOnlyValue { get; set; }

        public int LoginUserDialogValue { get; set; }

        /// <summary>
        /// Holds a LanguageFile label rather than a stored token; the getter writes an unrecognized
        /// or null label as UserName.
        /// </summary>
        public string LoginUserDisplayValue { get; set; }

        public string LoginUserAlignValue { get; set; }

        /// <summary>
        /// Holds Top, Center, Bottom or empty, while the text stores 0, 1, 2 or empty.
        /// </summary>
        public string LoginUserVerticalAlignValue { get; set; }

        public string LoginUserFontValue { get; set; }

        /// <summary>
        /// Written under both FontSize and DefaultFontSize, but only FontSize is read back.
        /// </summary>
        public int LoginUserFontSizeValue { get; set; }

        public string LoginUserWeightValue { get; set; }

        public string LoginUserColorValue { get; set; }

        /// <summary>
        /// Set to 1 before any parsing, so a text without this key still leaves auto font size on.
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        public int LoginUserDayValue { get; set; }

        /// <summary>
        /// A public field, not a property, holding the Locked value exactly as it was read.
        /// </summary>
        public string LockedValue;

        /// <summary>
        /// Supplies the localized labels that LoginUserDisplayValue is compared with and set to.
        /// </summary>
        LanguageFile La = new LanguageFile();

        public override ClusterType ClusterType
        {
            get
            {
                return ClusterType.LoginUser;
            }
        }

        /// <summary>
        /// The three bool views share one AutoInputLoginUser value, so at most one of them reads
        /// true. Setting one to false changes nothing; only setting another to true moves the mode.
        /// </summary>
        public bool SaveAutoInput
        {
            get
            {
                return (this.AutoInputLoginUser == AutoInputType.onSave);
            }
            set { if (value) this.AutoInputLoginUser = AutoInputType.onSave; }
        }

        public bool StartAutoInput
        {
            get
            {
                return (this.AutoInputLoginUser == AutoInputType.onStart);
            }
            set { if (value) this.AutoInputLoginUser = AutoInputType.onStart; }
        }

        public bool TapAutoInput
        {
            get
            {
                return (this.AutoInputLoginUser == AutoInputType.onTap);
            }
            set { if (value) this.AutoInputLoginUser = AutoInputType.onTap; }
        }

        public override string ParameterText
        {
            get
            {
                string displayUserName;
                // Maps the localized label back to the token stored in the text; anything else
                // falls through to UserName.
                if (this.LoginUserDisplayValue == La.LblDisplayUserID)
                    displayUserName = "UserID";
                else if (this.LoginUserDisplayValue == La.LblDisplayUserIDandName)
                    displayUserName = "UserIDandName";
                else
                    displayUserName = "UserName";

                //LoginUserVerticalAlignValueには最後に使っていた値が入ってしまっているため「""」で初期化。
                string verticalAlignValue = "";
                // Any value other than Top, Center or Bottom, including null, leaves
                // verticalAlignValue empty.
                if (this.LoginUserVerticalAlignValue == "Top")
                    verticalAlignValue = "0";
                else if (this.LoginUserVerticalAlignValue == "Center")
                    verticalAlignValue = "1";
                else if (this.LoginUserVerticalAlignValue == "Bottom")
                    verticalAlignValue = "2";

                // The three returns differ only in the AutoInput number: 1 for onSave, 2 for onTap
                // and 0 for everything else. Keys and values are passed as alternating items, so a
                // new key must be added to all three lists.
                if (this.AutoInputLoginUser == AutoInputType.onSave)
                    return base.MakeParameterText(new object[]{
                        ItemRequired, this.Required,
                        ItemAutoInput, 1,//Save
                        ItemFirstOnly, this.LoginUserFirstOnlyValue,
                        ItemConfirmDialog, this.LoginUserDialogValue,
                        ItemDay, this.LoginUserDayValue,
                        ItemDisplayUserName, displayUserName,
                        ItemAlign, this.LoginUserAlignValue,
                        ItemVerticalAlignment, verticalAlignValue,
                        ItemFont, this.LoginUserFontValue,
                        ItemFontSize, this.LoginUserFontSizeValue,
                        ItemDefaultFontSize, this.LoginUserFontSizeValue,
                        ItemWeight, this.LoginUserWeightValue,
                        ItemColor, this.LoginUserColorValue,
                        ItemEnableAutoFontSize, this.EnableAutoFontSize,
                        ItemLocked, this.LockedValue
                    });
                else if (this.AutoInputLoginUser == AutoInputType.onTap)
                    return base.MakeParameterText(new object[]{
                        ItemRequired, this.Required,
                        ItemAutoInput, 2,//Tap
                        ItemFirstOnly, this.LoginUserFirstOnlyValue,
                        ItemConfirmDialog, this.LoginUserDialogValue,
                        ItemDay, this.LoginUserDayValue,
                        ItemDisplayUserName, displayUserName,
                        ItemAlign, this.LoginUserAlignValue,
                        ItemVerticalAlignment, verticalAlignValue,
                        ItemFont, this.LoginUserFontValue,
                        ItemFontSize, this.LoginUserFontSizeValue,
                        ItemDefaultFontSize, this.LoginUserFontSizeValue,
                        ItemWeight, this.LoginUserWeightValue,
                        ItemColor, this.LoginUserColorValue,
                        ItemEnableAutoFontSize, this.EnableAutoFontSize,
                        ItemLocked, this.LockedValue
                    });
                else
                    return base.MakeParameterText(new object[]{
                        ItemRequired, this.Required,
                        ItemAutoInput, 0,//Start
                        ItemFirstOnly, this.LoginUserFirstOnlyValue,
                        ItemConfirmDialog, this.LoginUserDialogValue,
                        ItemDay, this.LoginUserDayValue,
                        ItemDisplayUserName, displayUserName,
                        ItemAlign, this.LoginUserAlignValue,
                        ItemVerticalAlignment, verticalAlignValue,
                        ItemFont, this.LoginUserFontValue,
                        ItemFontSize, this.LoginUserFontSizeValue,
                        ItemDefaultFontSize, this.LoginUserFontSizeValue,
                        ItemWeight, this.LoginUserWeightValue,
                        ItemColor, this.LoginUserColorValue,
                        ItemEnableAutoFontSize, this.EnableAutoFontSize,
                        ItemLocked, this.LockedValue
                    });
            }

            set
            {
                //LoginUserVerticalAlignValueには最後に使っていた値が入ってしまっているため「""」で初期化。
                this.LoginUserVerticalAlignValue = "";
                // Keys not handled below are ignored, and a key that appears twice ends with its
                // later value.
                foreach (KeyValuePair<string, string> pairs in ParseParameterText(value))
                {
                    try
                    {
                        if (pairs.Key == ItemAutoInput)
                        {
                            // Values other than 0 to 3 throw here, and the catch below keeps the
                            // previous mode.
                            if ((pairs.Value != "0") && (pairs.Value != "1") && (pairs.Value != "2") && (pairs.Value != "3"))
                            {
                                throw new FormatException(ItemAutoInput);
                            }
                            // Enum.Parse reads the digit as the member's number, so "2" becomes
                            // onTap.
                            this.AutoInputLoginUser = (AutoInputType)Enum.Parse(typeof(AutoInputType), pairs.Value);
                        }
                        else if (pairs.Key == ItemDisplayUserName)
                        {
                            // An unrecognized value leaves LoginUserDisplayValue unchanged.
                            if(pairs.Value == "UserID")
                                this.LoginUserDisplayValue = La.LblDisplayUserID;
                            else if(pairs.Value == "UserIDandName")
                                this.LoginUserDisplayValue = La.LblDisplayUserIDandName;
                            else if(pairs.Value == "UserName")
                                this.LoginUserDisplayValue = La.LblDisplayUserName;
                        }
                        else if (pairs.Key == ItemRequired)
                        {
                            // int.Parse throws on empty or non-numeric text; the catch swallows
                            // it, so Required keeps its previous value.
                            this.Required = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemFirstOnly)
                        {
                            this.LoginUserFirstOnlyValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemConfirmDialog)
                        {
                            this.LoginUserDialogValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemDay)
                        {
                            this.LoginUserDayValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemAlign)
                        {
                            this.LoginUserAlignValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemVerticalAlignment)
                        {
                            // Reverses the getter's mapping; any other value, empty included,
                            // clears the alignment.
                            if(pairs.Value == "0")
                                this.LoginUserVerticalAlignValue = "Top";
                            else if(pairs.Value == "2")
                                this.LoginUserVerticalAlignValue = "Bottom";
                            else if(pairs.Value == "1")
                                this.LoginUserVerticalAlignValue = "Center";
                            else
                                this.LoginUserVerticalAlignValue = "";
                        }
                        else if (pairs.Key == ItemFont)
                        {
                            this.LoginUserFontValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemFontSize)
                        {
                            this.LoginUserFontSizeValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemWeight)
                        {
                            this.LoginUserWeightValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemColor)
                        {
                            this.LoginUserColorValue = base.ColorToString(pairs.Value);
                        }
                        else if (pairs.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemLocked)
                        {
                            this.LockedValue = pairs.Value;
                        }
                    }
                    catch
                    {
                        // Swallowing the error per pair means one malformed entry does not stop
                        // the remaining keys from being read.
                        ; //握りつぶす
                    }
                }
            }
        }

        /// <summary>
        /// An empty string gives a new field with default settings. Any other text is parsed key by
        /// key with the same rules as the ParameterText setter, so a change to one parsing rule has
        /// to be made in both places.
        /// </summary>
        public LoginUserClusterParameter(string inputParameter)
        {
            // Set before the branch, so both new and parsed fields start with auto font size on.
            this.EnableAutoFontSize = 1;
            // Only the empty string takes the default branch; null goes to the parser.
            if (inputParameter == "")
            {//新規
                // LoginUserDayValue is not set in this branch and stays 0.
                this.Required = 0;
                this.AutoInputLoginUser = AutoInputType.onStart;
                this.LoginUserFirstOnlyValue = 0;
                this.LoginUserDialogValue = 0;
                this.LoginUserDisplayValue = La.LblDisplayUserName;
                this.LoginUserAlignValue = "Left";
                this.LoginUserVerticalAlignValue = "";
                this.LoginUserFontValue = "Arial";
                this.LoginUserFontSizeValue = 30;
                this.LoginUserWeightValue = "Normal";
                this.LoginUserColorValue = "Black";
                this.LockedValue = "";
            }
            else
            {//既存
                //LoginUserVerticalAlignValueには最後に使っていた値が入ってしまっているため「""」で初期化。
                this.LoginUserVerticalAlignValue = "";

                // Settings missing from the text keep type defaults here: 0 for integers, null for
                // strings and onStart for the mode. Vertical alignment is the exception, set to
                // empty just above.
                foreach (KeyValuePair<string, string> pairs in base.ParseParameterText(inputParameter))
                {
                    try
                    {
                        if (pairs.Key == ItemAutoInput)
                        {
                            if ((pairs.Value != "0") && (pairs.Value != "1") && (pairs.Value != "2") && (pairs.Value != "3"))
                            {
                                throw new FormatException(ItemAutoInput);
                            }
                            this.AutoInputLoginUser = (AutoInputType)Enum.Parse(typeof(AutoInputType), pairs.Value);
                        }
                        else if (pairs.Key == ItemDisplayUserName)
                        {
                            if (pairs.Value == "UserID")
                                this.LoginUserDisplayValue = La.LblDisplayUserID;
                            else if (pairs.Value == "UserIDandName")
                                this.LoginUserDisplayValue = La.LblDisplayUserIDandName;
                            else if (pairs.Value == "UserName")
                                this.LoginUserDisplayValue = La.LblDisplayUserName;
                        }
                        else if (pairs.Key == ItemRequired)
                        {
                            this.Required = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemFirstOnly)
                        {
                            this.LoginUserFirstOnlyValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemConfirmDialog)
                        {
                            this.LoginUserDialogValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemDay)
                        {
                            this.LoginUserDayValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemAlign)
                        {
                            this.LoginUserAlignValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemVerticalAlignment)
                        {
                            if (pairs.Value == "0")
                                this.LoginUserVerticalAlignValue = "Top";
                            else if (pairs.Value == "2")
                                this.LoginUserVerticalAlignValue = "Bottom";
                            else if (pairs.Value == "1")
                                this.LoginUserVerticalAlignValue = "Center";
                            else
                                this.LoginUserVerticalAlignValue = "";
                        }
                        else if (pairs.Key == ItemFont)
                        {
                            this.LoginUserFontValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemFontSize)
                        {
                            this.LoginUserFontSizeValue = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemWeight)
                        {
                            this.LoginUserWeightValue = pairs.Value;
                        }
                        else if (pairs.Key == ItemColor)
                        {
                            this.LoginUserColorValue = base.ColorToString(pairs.Value);
                        }
                        else if (pairs.Key == ItemEnableAutoFontSize)
                        {
                            this.EnableAutoFontSize = int.Parse(pairs.Value);
                        }
                        else if (pairs.Key == ItemLocked)
                        {
                            this.LockedValue = pairs.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
