/*
 * Holds the settings of an image cluster in cpe and converts them to and from a key/value
 * parameter text. The constructor and the ParameterText setter both parse the text twice. The
 * first pass reads required, shortcut, photo date and the size mode. The second pass reads the
 * image size once the mode is settled, so the size key takes effect in whatever order the keys
 * appear. The getter folds the mode flags and size flags back into a mode number and a size value
 * for MakeParameterText. Only the setter validates values and fills errorList; the constructor
 * accepts any integer that parses.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// 写真パラメータ情報クラス
    /// </summary>
    public class ImageClusterParameter : ClusterParameterBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inputParameter">入力パラメータ文字列(文字列渡し用)</param>
        public ImageClusterParameter(string inputParameter)
        {
            // Defaults before parsing are not required, shortcut off, size mode 0, no preset size
            // selected and a custom size of 800. Each default remains for any key that is absent
            // or fails to parse.
            cpe.Required = 0;
            cpe.IsShortcutCamera = 0;
            cpe.ImageSizeMode0 = true;
            cpe.ImageSizeMode1 = false;
            cpe.ImageSizeMode2 = false;
            cpe.ImageSize0 = false;
            cpe.ImageSize1 = false;
            cpe.ImageSize2 = false;
            cpe.ImageSize3 = false;
            cpe.ImageCustomSize = 800;
            cpe.PhotoDate = 0;

            // A null or empty input keeps every default and skips both passes; errorList is not
            // assigned anywhere in the constructor.
            if (!string.IsNullOrEmpty(inputParameter))
            {
                foreach (KeyValuePair<string, string> pair in ClusterParameterBase.ParseParameterText(inputParameter))
                {
                    // A value that int.Parse rejects throws into the empty catch, so that key is
                    // skipped and the loop goes on with the next pair.
                    try
                    {
                        if (pair.Key == cpe.ItemRequired)
                        {
                            cpe.Required = int.Parse(pair.Value);
                        }
                        else if (pair.Key == cpe.ItemEnableShortcut)
                        {
                            cpe.IsShortcutCamera = int.Parse(pair.Value);
                        }
                        else if (pair.Key == cpe.ItemPhotoDate)
                        {
                            cpe.PhotoDate = int.Parse(pair.Value);
                        }
                        else if (pair.Key == cpe.ItemIsOriginal)
                        {
                            int val = int.Parse(pair.Value);
                            // Mode values other than 0, 1 or 2 match no branch and leave the
                            // current mode flags as they are, here the mode 0 default.
                            if (val == 0)
                            {
                                cpe.ImageSizeMode0 = true;
                                cpe.ImageSizeMode1 = false;
                                cpe.ImageSizeMode2 = false;
                            }
                            else if (val == 1)
                            {
                                cpe.ImageSizeMode0 = false;
                                cpe.ImageSizeMode1 = true;
                                cpe.ImageSizeMode2 = false;
                            }
                            else if (val == 2)
                            {
                                cpe.ImageSizeMode0 = false;
                                cpe.ImageSizeMode1 = false;
                                cpe.ImageSizeMode2 = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // The custom size is set back to 800 before the size pass, so it differs from 800
                // only when a non-preset size is read.
                cpe.ImageCustomSize = 800;
                foreach (KeyValuePair<string, string> pair in ClusterParameterBase.ParseParameterText(inputParameter))
                {
                    try
                    {
                        // This pass does not validate the size value; any integer that parses is
                        // accepted.
                        if (pair.Key == cpe.ItemImageSize)
                        {
                            // The size key is read only in mode 2; in modes 0 and 1 it is ignored
                            // and all four size flags stay false.
                            if (cpe.ImageSizeMode2)
                            {
                                cpe.ImageCustomSize = int.Parse(pair.Value);
                                // Preset sizes map to a flag and put the custom size back to 800.
                                // For example, 640 sets ImageSize1 and leaves ImageCustomSize at
                                // 800, while 1000 sets ImageSize3 and keeps 1000 as the custom
                                // size.
                                if (cpe.ImageCustomSize == 1280)
                                {
                                    cpe.ImageSize0 = true;
                                    cpe.ImageCustomSize = 800;
                                }
                                else if (cpe.ImageCustomSize == 640)
                                {
                                    cpe.ImageSize1 = true;
                                    cpe.ImageCustomSize = 800;
                                }
                                else if (cpe.ImageCustomSize == 320)
                                {
                                    cpe.ImageSize2 = true;
                                    cpe.ImageCustomSize = 800;
                                }
                                else
                                {
                                    cpe.ImageSize3 = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// クラスタ種別
        /// </summary>
        public override ClusterType ClusterType
        {
            get
            {
                return ClusterType.Image;
            }
        }

        /// <summary>
        /// エラーリスト
        /// </summary>
        public override List<string> errorList { get; set; }

        /// <summary>
        /// パラメータ文字列
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // The mode number comes from the first mode flag found set, checked in the order
                // 0, 1, 2. customSize stays 0 unless mode 2 is set and has a size flag.
                int isOriginalValue = 0;
                int customSize = 0;
                if (cpe.ImageSizeMode0)
                {
                    isOriginalValue = 0;
                }
                else if (cpe.ImageSizeMode1)
                {
                    isOriginalValue = 1;
                }
                else if (cpe.ImageSizeMode2)
                {
                    isOriginalValue = 2;

                    // Size flags are checked in order 0 to 3, so the first flag set wins. The
                    // preset flags give 1280, 640 or 320, and ImageSize3 gives ImageCustomSize.
                    if (cpe.ImageSize0)
                    {
                        customSize = 1280;
                    }
                    else if (cpe.ImageSize1)
                    {
                        customSize = 640;
                    }
                    else if (cpe.ImageSize2)
                    {
                        customSize = 320;
                    }
                    else if (cpe.ImageSize3)
                    {
                        customSize = cpe.ImageCustomSize;
                    }
                }

                // The size key is written only when a positive size was chosen. In mode 0 or 1, or
                // in mode 2 with no size flag or a custom size of zero or less, the text carries
                // just the other four keys. For example, mode 2 with ImageSize1 writes mode 2 and
                // size 640, which the constructor or setter reads back as ImageSize1.
                if (0 < customSize)
                {
                    return ClusterParameterBase.MakeParameterText(cpe.ItemRequired, cpe.Required, cpe.ItemEnableShortcut, cpe.IsShortcutCamera, cpe.ItemPhotoDate, cpe.PhotoDate, cpe.ItemIsOriginal, isOriginalValue, cpe.ItemImageSize, customSize);
                }
                else
                {
                    return ClusterParameterBase.MakeParameterText(cpe.ItemRequired, cpe.Required, cpe.ItemEnableShortcut, cpe.IsShortcutCamera, cpe.ItemPhotoDate, cpe.PhotoDate, cpe.ItemIsOriginal, isOriginalValue);
                }
            }
            set
            {
                // Each assignment starts a new error list, so errors from an earlier assignment
                // are dropped. Keys not present in the text leave their fields unchanged rather
                // than resetting them to defaults.
                errorList = new List<string>();

                foreach (KeyValuePair<string, string> pair in ClusterParameterBase.ParseParameterText(value))
                {
                    // If int.Parse still throws after a value passes validation, the empty catch
                    // skips that pair without recording an error.
                    try
                    {
                        if (pair.Key == cpe.ItemRequired)
                        {
                            // A value the validator rejects is recorded as an error string and the
                            // field keeps its previous value. Keys that match none of the item
                            // names are ignored without an error.
                            if (ClusterValidation.ValidRequired(pair.Value))
                            {
                                cpe.Required = int.Parse(pair.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemRequired, pair.Value));
                            }
                        }
                        else if (pair.Key == cpe.ItemEnableShortcut)
                        {
                            if (ClusterValidation.ValidEnableShortcut(pair.Value))
                            {
                                cpe.IsShortcutCamera = int.Parse(pair.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemEnableShortcut, pair.Value));
                            }
                        }
                        else if (pair.Key == cpe.ItemPhotoDate)
                        {
                            if (ClusterValidation.ValidPhotoDate(pair.Value))
                            {
                                cpe.PhotoDate = int.Parse(pair.Value);
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemPhotoDate, pair.Value));
                            }
                        }
                        else if (pair.Key == cpe.ItemIsOriginal)
                        {
                            if (ClusterValidation.ValidIsOriginal(pair.Value))
                            {
                                int val = int.Parse(pair.Value);
                                // As in the constructor, a mode value that passes validation but
                                // is not 0, 1 or 2 changes none of the mode flags.
                                if (val == 0)
                                {
                                    cpe.ImageSizeMode0 = true;
                                    cpe.ImageSizeMode1 = false;
                                    cpe.ImageSizeMode2 = false;
                                }
                                else if (val == 1)
                                {
                                    cpe.ImageSizeMode0 = false;
                                    cpe.ImageSizeMode1 = true;
                                    cpe.ImageSizeMode2 = false;
                                }
                                else if (val == 2)
                                {
                                    cpe.ImageSizeMode0 = false;
                                    cpe.ImageSizeMode1 = false;
                                    cpe.ImageSizeMode2 = true;
                                }
                            }
                            else
                            {
                                errorList.Add(MakeErrString(cpe.ItemIsOriginal, pair.Value));
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // As in the constructor, this pass runs after the mode has been settled by the
                // first loop. The custom size is reset to 800 before it, and the ImageSize0 to
                // ImageSize3 flags are cleared only when a new valid size is read, so without one
                // flags set by an earlier assignment stay set.
                cpe.ImageCustomSize = 800;
                foreach (KeyValuePair<string, string> pair in ClusterParameterBase.ParseParameterText(value))
                {
                    try
                    {
                        if (pair.Key == cpe.ItemImageSize)
                        {
                            // Outside mode 2 the size key is ignored with no validation and no
                            // error entry, even if its value is malformed.
                            if (cpe.ImageSizeMode2)
                            {
                                if (ClusterValidation.ValidImageSize(pair.Value))
                                {
                                    cpe.ImageCustomSize = int.Parse(pair.Value);
                                    cpe.ImageSize0 = false;
                                    cpe.ImageSize1 = false;
                                    cpe.ImageSize2 = false;
                                    cpe.ImageSize3 = false;
                                    // For example, 1280 leaves only ImageSize0 set and restores
                                    // ImageCustomSize to 800, while 500 leaves only ImageSize3 set
                                    // and keeps 500 as the custom size.
                                    if (cpe.ImageCustomSize == 1280)
                                    {
                                        cpe.ImageSize0 = true;
                                        cpe.ImageCustomSize = 800;
                                    }
                                    else if (cpe.ImageCustomSize == 640)
                                    {
                                        cpe.ImageSize1 = true;
                                        cpe.ImageCustomSize = 800;
                                    }
                                    else if (cpe.ImageCustomSize == 320)
                                    {
                                        cpe.ImageSize2 = true;
                                        cpe.ImageCustomSize = 800;
                                    }
                                    else
                                    {
                                        cpe.ImageSize3 = true;
                                    }
                                }
                                else
                                {
                                    // An invalid size is logged only here, which means only while
                                    // mode 2 is in effect after the first pass.
                                    errorList.Add(MakeErrString(cpe.ItemImageSize, pair.Value));
                                }
                            }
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
