/*
 * Packs a layout XML and menu images into one zip stored without compression. MakeZipFile saves
 * the XElement as a file in zipFolder, replacing any older one, and deletes any existing zip at
 * the target path. It then adds the XML at the archive root and passes the open ZipFile to
 * SaveTemporalyImages. That method names each image from its menu ids and routes it through
 * AddImage, which adds it to the archive as an in-memory entry. Only when no ZipFile is passed
 * does AddImage write a loose file into zipFolder instead.
 */
using System.IO;
using Ionic.Zip;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Model;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using System.Linq;
using System;
using System.Diagnostics;

namespace Wellarix.BrilaTra.Util
{
    public static class ZipUtility
    {
        /// <summary>
        /// Logger named after the declaring type via reflection, shared by every static method
        /// here.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 指定したパスにxmlを保存し保存先ファイル名を返却する。
        /// 直接streamを返しうまく動作しないため一時的にファイルを保存
        /// しファイル名を返却する。
        /// </summary>
        /// <param name="xConMas"></param>
        /// <param name="savePath"></param>
        /// <returns></returns>
        private static string SaveTempXmlFile(XElement xConMas, string savePath)
        {
            // Any file already at savePath is removed before the save, and the path passed in is
            // returned unchanged.
            if (File.Exists(savePath)) File.Delete(savePath);
            xConMas.Save(savePath);
            return savePath;
        }

        /// <summary>
        /// 指定したパスにイメージファイルを作成を行う。
        /// </summary>
        /// <param name="val"></param>
        /// <param name="zipFolder"></param>
        /// <param name="fileName"></param>
        private static void AddTemporaryImageFile(byte[] val, string zipFolder, string fileName)
        {
            try 
            {
                // A null byte array writes nothing and creates no file.
                if (val != null) {
                    // OpenOrCreate keeps an existing file's bytes, so SetLength truncates or
                    // extends it to exactly val.Length before the write. Without that step, a
                    // shorter image written over a longer one would keep the old trailing bytes.
                    using (FileStream fs = new FileStream(Path.Combine(zipFolder, fileName), FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        fs.SetLength(val.Length);
                        fs.Write(val, 0, val.Length);
                        fs.Close();
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("××× Exception occured type:[{0}], Message:[{1}] ×××", e.GetType().FullName, e.Message);
                // Logs and then rethrows, so the caller still sees the failure.
                throw e;
            }
        }

        /// <summary>
        /// MenuImageIFが基本メニューかどうかを判定します。
        /// </summary>
        /// <param name="custom_id"></param>
        /// <returns></returns>
        private static bool IsNormalMenu(int custom_id)
        {
            // custom_id 0 marks the normal menu. IsCustomMenu is its exact negation, so every
            // image falls into exactly one of the two groups.
            return custom_id == 0 ? true : false;
        }

        /// <summary>
        /// MenuImageIFがカスタムメニューかどうかを判定します。
        /// </summary>
        /// <param name="custom_id"></param>
        /// <returns></returns>
        private static bool IsCustomMenu(int custom_id)
        {
            return custom_id == 0 ? false : true;
        }

        /// <summary>
        /// メニュー設定クラスメニュー情報をZipFileに登録し一時フォルダへメニューイメージを保存を行う。
        /// </summary>
        /// <param name="menuImageList"></param>
        /// <param name="menuSettingImageList"></param>
        /// <param name="zipFolder"></param>
        /// <param name="zip"></param>
        private static void SaveTemporalyImages(List<MenuImageIF> menuImageList, List<MenuSettingImageIF> menuSettingImageList, string zipFolder, ZipFile zip = null)
        {
            try
            {
                // Runs before the null check below, so a null menuImageList is skipped here.
                logger.DebugFormat($"2018.07.25-02 menuImage.Count:[{menuImageList?.Count()}]");
                menuImageList?.ForEach(c => logger.DebugFormat(@"==> customId:[{0}], customizeType:[{1}]", c.custom_id, c.customize_type));
                if (menuImageList != null && menuImageList.Count() > 0)
                {
                    logger.DebugFormat($"2018.07.25-03 menuImageList.Count:[{menuImageList.Count()}]");
                    menuImageList.ForEach(c => logger.DebugFormat(@"==> customId:[{0}], customizeType:[{1}]", c.custom_id, c.customize_type));

                    // Only the first normal-menu image is added, under the fixed name normalMenu.
                    // Any further entries with custom_id 0 are ignored.
                    if (menuImageList.Where(c => IsNormalMenu(c.custom_id)).Count() > 0)
                    {
                        AddImage(menuImageList.Where(c => IsNormalMenu(c.custom_id)).Select(c => c.image_file).First(), zipFolder, @"normalMenu", zip);
                    }
                    logger.DebugFormat($"2018.07.25-04 menuImageList.Count:[{menuImageList.Count()}]");

                    // 2018.08.07 １設定につき１カスタムメニューの構成となったためcustom_menu_idは無視でOK
                    if (menuImageList.Where(c => IsCustomMenu(c.custom_id)).Count() > 0)
                    {
                        logger.DebugFormat($"2018.07.25-03 menuImageList.Count:[{menuImageList.Count()}]");
                        menuImageList.ForEach(c => logger.DebugFormat(@"==> customId:[{0}], customizeType:[{1}]", c.custom_id, c.customize_type));

                        // custom_id毎にファイルを作る    2018.08.23
                        foreach (var item in menuImageList.Where(c => IsCustomMenu(c.custom_id)).ToList<MenuImageIF>())
                        {
                            // The returned prefix is used as a format string with custom_id as its
                            // first argument. For this reason, two menu images with the same
                            // custom_id produce the same entry name.
                            var customMenuLogoFileName = Misc.GetCustomMenuLogoFileNamePrefix();
                            logger.DebugFormat("2018.08.07-01 targetFileName:[{0}], custom_id:[{1}]", customMenuLogoFileName, item.custom_id.ToString());
                            AddImage(item.image_file, zipFolder, string.Format(customMenuLogoFileName, item.custom_id.ToString()), zip);
                        }
                    }
                }
                // メニュー設定はメニュー(設定)イメージの登録
                if (menuSettingImageList != null)
                {
                    logger.DebugFormat($"2018.07.25-06 menuSettingImageList.Count:[{menuSettingImageList.Count()}]");
                    // Reads menuImageList.Count, which logs empty when menuImageList is
                    // null.
                    logger.DebugFormat($"2018.07.25-07 menuImageList.Count:[{menuImageList?.Count()}]");
                    menuSettingImageList.ForEach(c => logger.DebugFormat(@"==> customId:[{0}], customMenuId:[{1}], customizeType:[{2}], displayNumber:[{3}]", c.custom_id, c.custom_menu_id, c.customize_type, c.display_number));
                    foreach (var item in menuSettingImageList)
                    {
                        var customMenuImageFileName = Misc.GetCustomMenuImageFileNamePrefix();
                        // The name is formatted with custom_id and custom_menu_id as the first and
                        // second arguments, the same pair XmlLayout joins for its keys. Setting
                        // images are added even when menuImageList is null or empty.
                        AddImage(item.image_file, zipFolder, string.Format(customMenuImageFileName, item.custom_id.ToString(), item.custom_menu_id.ToString()), zip);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ZipFileを作成する。
        /// </summary>
        /// <param name="menuImageList"></param>
        /// <param name="menuSettingImageList"></param>
        /// <param name="xConMas"></param>
        /// <param name="zipFolder"></param>
        /// <param name="xmlFileName"></param>
        /// <param name="zipFileName"></param>
        public static void MakeZipFile(List<MenuImageIF> menuImageList, List<MenuSettingImageIF> menuSettingImageList, XElement xConMas, string zipFolder, string xmlFileName, string zipFileName)
        {
            // Both the XML file and the zip sit directly in zipFolder.
            string xmlPath = Path.Combine(zipFolder, xmlFileName);
            string zipPath = Path.Combine(zipFolder, zipFileName);
            logger.DebugFormat("zipFolder:[{0}], xmlFileName:[{1}] ===> xmlPath:[{2}], zipPath:[{3}]", zipFolder, xmlFileName, xmlPath, zipPath);
            
            xmlPath = SaveTempXmlFile(xConMas, xmlPath);

            // A zip already at the path is removed first, so the saved archive holds only the
            // entries added below.
            if (File.Exists(zipPath)) File.Delete(zipPath);
            // UTF8 is the encoding used for entry names inside the archive.
            using (ZipFile zip = new ZipFile(zipPath, System.Text.Encoding.UTF8))
            {
                // 2018.07.30 compress add
                zip.CompressionLevel = Ionic.Zlib.CompressionLevel.None;
                // An empty directory path places the XML at the root of the archive.
                zip.AddFile(xmlPath, "");
                // Passing zip makes every image an in-memory entry of this archive instead of a
                // loose file in zipFolder.
                SaveTemporalyImages(menuImageList, menuSettingImageList, zipFolder, zip);
                // Nothing is written to zipPath until Save. The XML file saved earlier stays in
                // zipFolder afterwards.
                zip.Save();
            }
        }

        /// <summary>
        /// イメージを追加する。zipがnullの場合は一時フォルダへイメージを保存を行い、zipがnullでない場合はzipへイメージを追加する。
        /// 一時フォルダへ保存すると、不正アクセス例外となる(Xampp, イントラ内書き込みが不正となるため)などの理由のため、
        /// ZipFile内に圧縮したファイルを格納することとした。
        /// </summary>
        /// <param name="imageVal"></param>
        /// <param name="zipFolder"></param>
        /// <param name="fileName"></param>
        /// <param name="zip"></param>
        public static void AddImage(byte[] imageVal, string zipFolder, string fileName, ZipFile zip = null)
        {
            // With a zip, null or empty byte arrays are skipped. Without one, an empty array still
            // creates a zero-length file, while null writes nothing.
            if(zip != null) 
            {
                if (imageVal != null && imageVal.Length != 0) zip.AddEntry(fileName, imageVal);
            }
            else
            {
                logger.Debug($"★☆★ 2018.07.25-03 AddImage zip == null");
                AddTemporaryImageFile(imageVal, zipFolder, fileName);
            }
        }
    }
}
