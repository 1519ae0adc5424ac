/*
 * Holds the settings of a photo input field and converts them to and from a key/value parameter
 * string. The constructor and the ParameterText setter read the same keys in two passes over
 * ParseParameterText. The first pass fixes Required, the camera shortcut, the date-stamp choice
 * and the size mode. The second pass reads the size only once the mode is known. The getter folds
 * the paired flags back into single numbers and hands them to MakeParameterText, and the
 * ImageSizeMode0–2 and ImageSize0–3 groups each act as one choice spread over several flags.
 */
namespace LibConMas.ImageDb
{
    public class ImageClusterParameter : ClusterParameter
    {
        /// <summary>
        /// Key names written into the parameter string and matched against parsed pairs by exact,
        /// case-sensitive string equality.
        /// </summary>
        public static readonly string ItemRequired = "Required";
        public static readonly string ItemIsOriginal = "IsOriginal";
        public static readonly string ItemImageSize = "ImageSize";
        public static readonly string ItemEnableShortcut = "EnableShortcut";
        public static readonly string ItemPhotoDate = "PhotoDate";

        /// <summary>
        /// Builds the settings from a stored parameter string, or from defaults when the string is
        /// empty.
        /// </summary>
        public ImageClusterParameter(string inputParameter)
        {
            // Only an exactly empty string takes the default branch. ImageSizeMode1,
            // ImageSizeMode2 and PhotoDateImageValue2 are left at false and 0 by the language, so
            // the starting state is mode 0 with no date stamp.
            if (inputParameter == "")
            {
                //■クラスターを条件なしで作成した場合
                this.Required = 0;
                this.IsShortcutCameraImage = 0;
                this.ImageSizeMode0 = true;
                this.ImageSize0 = false;
                this.ImageSize1 = false;
                this.ImageSize2 = false;
                this.ImageSize3 = false;
                // ImageCustomSize starts at 800 here and in both parse paths. The getter writes it
                // only when mode 2 and ImageSize3 are both set.
                this.ImageCustomSize = 800;
                PhotoDateImageValue = 0; //2024.10.18 Added
            }
            else
            {
                // First pass. Each pair is handled inside its own try, so a value that int.Parse
                // rejects (text, empty, out of int range) is skipped and leaves that property at
                // its previous value, while the remaining pairs still apply.
                foreach (var item in this.ParseParameterText(inputParameter))
                {
                    try
                    {
                        if (item.Key == ItemRequired)
                        {
                            this.Required = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemEnableShortcut)
                        {
                            this.IsShortcutCameraImage = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemPhotoDate)               //2024.10.18 Added
                        {
                            // The date stamp is one of three states stored as two flags: "1" gives
                            // (1,0), "2" gives (0,1), and any other text, such as "0" or "3",
                            // clears both.
                            string Val = item.Value;
                            if (Val == "1")
                            {
                                PhotoDateImageValue = 1;
                                PhotoDateImageValue2 = 0;
                            }
                            else if (Val == "2")
                            {
                                PhotoDateImageValue = 0;
                                PhotoDateImageValue2 = 1;
                            }
                            else 
                            {
                                PhotoDateImageValue = 0;
                                PhotoDateImageValue2 = 0;
                            }
                        }
                        else if (item.Key == ItemIsOriginal)
                        {
                            // Mode numbers other than 0, 1 and 2 change none of the mode flags. If
                            // no IsOriginal pair is present at all, every mode flag stays false
                            // and the getter later writes mode 0.
                            int ModeNo = int.Parse(item.Value);
                            if (ModeNo == 0)
                            {
                                this.ImageSizeMode0 = true;
                                this.ImageSizeMode1 = false;
                                this.ImageSizeMode2 = false;
                            }
                            else if (ModeNo == 1)
                            {
                                this.ImageSizeMode0 = false;
                                this.ImageSizeMode1 = true;
                                this.ImageSizeMode2 = false;
                            }
                            else if (ModeNo == 2)
                            {
                                this.ImageSizeMode0 = false;
                                this.ImageSizeMode1 = false;
                                this.ImageSizeMode2 = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Second pass over the same string. ImageSize is honoured only when mode 2 was
                // selected, and splitting the passes makes that check independent of where
                // IsOriginal sits in the string.
                this.ImageCustomSize = 800;
                foreach (var item in this.ParseParameterText(inputParameter))
                {
                    try
                    {
                        if (item.Key == ItemImageSize)
                        {
                            if (this.ImageSizeMode2)
                            {
                                // The three preset sizes turn on their own flag and put
                                // ImageCustomSize back to 800. Any other number, for example 1024,
                                // sets ImageSize3 and is kept as the custom size. If int.Parse
                                // throws, no flag is set and the size stays 800.
                                this.ImageCustomSize = int.Parse(item.Value);
                                if (this.ImageCustomSize == 1280)
                                {
                                    this.ImageSize0 = true;
                                    this.ImageCustomSize = 800;
                                }
                                else if (this.ImageCustomSize == 640)
                                {
                                    this.ImageSize1 = true;
                                    this.ImageCustomSize = 800;
                                }
                                else if (this.ImageCustomSize == 320)
                                {
                                    this.ImageSize2 = true;
                                    this.ImageCustomSize = 800;
                                }
                                else
                                {
                                    this.ImageSize3 = true;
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

        public override ClusterType ClusterType => ClusterType.Image;
        public int IsShortcutCameraImage { get; set; }
        /// <summary>
        /// PhotoDateImageValue and PhotoDateImageValue2 are one three-way choice split in two. If
        /// both are 1, the getter gives PhotoDateImageValue precedence and writes 1.
        /// </summary>
        public int PhotoDateImageValue { get; set; }
        public int PhotoDateImageValue2 { get; set; }
        /// <summary>
        /// Only one of the three mode flags is expected to be true. The getter takes the first true
        /// one in the order 0, 1, 2.
        /// </summary>
        public bool ImageSizeMode0 { get; set; }
        public bool ImageSizeMode1 { get; set; }
        public bool ImageSizeMode2 { get; set; }
        /// <summary>
        /// These flags matter only under mode 2. The getter takes the first true flag in the order
        /// 0 to 3, so ImageSize3 and the custom size are used only when no preset flag is set.
        /// </summary>
        public bool ImageSize0 { get; set; }
        public bool ImageSize1 { get; set; }
        public bool ImageSize2 { get; set; }
        public bool ImageSize3 { get; set; }
        public int ImageCustomSize { get; set; }

        public override string ParameterText
        {
            get
            {
                // ModeNo and resize default to 0, so with no mode flag set, mode 0 is written and
                // no ImageSize pair appears.
                int ModeNo = 0;
                int resize = 0;
                if (this.ImageSizeMode0) { ModeNo = 0; }
                else if (this.ImageSizeMode1) { ModeNo = 1; }
                else if (this.ImageSizeMode2)
                {
                    ModeNo = 2;
                    if (this.ImageSize0) { resize = 1280; }
                    else if (this.ImageSize1) { resize = 640; }
                    else if (this.ImageSize2) { resize = 320; }
                    else if (this.ImageSize3) { resize = this.ImageCustomSize; }
                }

                // Example: PhotoDateImageValue 0 and PhotoDateImageValue2 1 give PhotoDate=2,
                // which the parser turns back into the same two flags.
                int PhotoDateValue = 0;
                if (PhotoDateImageValue == 1) { PhotoDateValue = 1; }
                else if (PhotoDateImageValue2 == 1) { PhotoDateValue = 2; }

                // ImageSize is written only for a positive size. Modes 0 and 1, mode 2 without any
                // size flag, and a custom size of 0 or below all produce the shorter form without
                // it.
                if (0 < resize)
                {
                    return this.MakeParameterText(
                        ItemRequired, this.Required,
                        ItemEnableShortcut, this.IsShortcutCameraImage,
                        ItemPhotoDate, PhotoDateValue,                  //2024.10.17
                        ItemIsOriginal, ModeNo,
                        ItemImageSize, resize
                        );
                }
                else
                {
                    return this.MakeParameterText(
                        ItemRequired, this.Required,
                        ItemEnableShortcut, this.IsShortcutCameraImage,
                        ItemPhotoDate, PhotoDateValue,                  //2024.10.17
                        ItemIsOriginal, ModeNo
                        );
                }
            }
            set
            {
                // Parses exactly like the constructor's non-empty branch but starts from the
                // current state. Pairs that are missing, unparsable or out of range leave their
                // properties as they were, and a parsed ImageSize clears ImageSize0–ImageSize3
                // before setting the matching one.
                foreach (var item in this.ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == ItemRequired)
                        {
                            this.Required = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemEnableShortcut)
                        {
                            this.IsShortcutCameraImage = int.Parse(item.Value);
                        }
                        else if (item.Key == ItemPhotoDate)               //2024.10.18 Added
                        {
                            string Val = item.Value;
                            if (Val == "1")
                            {
                                PhotoDateImageValue = 1;
                                PhotoDateImageValue2 = 0;
                            }
                            else if (Val == "2")
                            {
                                PhotoDateImageValue = 0;
                                PhotoDateImageValue2 = 1;
                            }
                            else
                            {
                                PhotoDateImageValue = 0;
                                PhotoDateImageValue2 = 0;
                            }

                        }
                        else if (item.Key == ItemIsOriginal)
                        {
                            int ModeNo = int.Parse(item.Value);
                            if (ModeNo == 0)
                            {
                                this.ImageSizeMode0 = true;
                                this.ImageSizeMode1 = false;
                                this.ImageSizeMode2 = false;
                            }
                            else if (ModeNo == 1)
                            {
                                this.ImageSizeMode0 = false;
                                this.ImageSizeMode1 = true;
                                this.ImageSizeMode2 = false;
                            }
                            else if (ModeNo == 2)
                            {
                                this.ImageSizeMode0 = false;
                                this.ImageSizeMode1 = false;
                                this.ImageSizeMode2 = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Unlike the other properties, ImageCustomSize is reset before the second pass. A
                // string without an ImageSize pair, or one not in mode 2, therefore leaves it at
                // 800.
                this.ImageCustomSize = 800;
                foreach (var item in this.ParseParameterText(value))
                {
                    try
                    {
                        if (item.Key == ItemImageSize)
                        {
                            if (this.ImageSizeMode2)
                            {
                                this.ImageCustomSize = int.Parse(item.Value);
                                this.ImageSize0 = false;
                                this.ImageSize1 = false;
                                this.ImageSize2 = false;
                                this.ImageSize3 = false;
                                if (this.ImageCustomSize == 1280)
                                {
                                    this.ImageSize0 = true;
                                    this.ImageCustomSize = 800;
                                }
                                else if (this.ImageCustomSize == 640)
                                {
                                    this.ImageSize1 = true;
                                    this.ImageCustomSize = 800;
                                }
                                else if (this.ImageCustomSize == 320)
                                {
                                    this.ImageSize2 = true;
                                    this.ImageCustomSize = 800;
                                }
                                else
                                {
                                    this.ImageSize3 = true;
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
