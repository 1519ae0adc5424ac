/*
 * Turns menu rows and their per-menu setting rows into one XML tree rooted at conmas. The tree
 * holds the data version, a normalMenuSetting block for the menu whose custom_id is 0, and a
 * customMenuSettings block with one customMenu per other menu. Each customMenu nests its own
 * customMenuSetting children. Settings are matched to their menu through a composite key of
 * custom_id and custom_menu_id joined by an underscore. A private helper also turns DataTable rows
 * into a dictionary keyed by one column.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// XmlLayoutクラスです。
    /// </summary>
    public class XmlLayout
    {
        #region logger
        /// <summary>
        /// Logger named after the declaring type, which reflection finds when the type initialises;
        /// all instances share it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        #endregion

        #region コンストラクタ
        /// <summary>
        /// XmlLayout
        /// </summary>
        public XmlLayout()
        {
        }
        #endregion

        #region 独自関数
        /// <summary>
        /// データテーブルを指定の条件でディクショナリに変換します。
        /// </summary>
        /// <param name="targetDt">対象データテーブル</param>
        /// <param name="pKey">指定するプロパティ</param>
        /// <returns>ディクショナリ</returns>
        private Dictionary<string, DataRow> ConvertToDictionary(DataTable targetDt, string pKey)
        {
            logger.Debug($"started.");

            Dictionary<string, DataRow> myDictionary = new Dictionary<string, DataRow>();

            myDictionary.Clear();

            // Each row is keyed by the string value of its pKey column, so two rows with the same
            // value throw ArgumentException for a duplicate key. An empty table gives an
            // empty dictionary and a one-row table gives one entry.
            myDictionary = targetDt.Select().ToDictionary(row => row[pKey].ToString());

            return myDictionary;
        }
        #endregion

        //*******************************************************************************
        // データ操作
        //*******************************************************************************
        #region  CreateCustomMenuLayout 権限別カスタムメニューレイアウトXMLファイルの作成を行う。
        private const string PKEY_NORMAL_MENU = "0";
        private const string IN_USE = "1";

        /// <summary>
        /// Public so other code can name the root element. Every ELM_ constant below is an element
        /// name written into the layout. Several of them (menuTitle, fontSize, bold, fontColor,
        /// customizeType, displayNumber) appear at more than one level of the tree.
        /// </summary>
        public const string ELM_ROOT = "conmas";
        private const string ELM_VERSION = "version";
        private const string ELM_NORMAL_MENU_SETTINGS = "normalMenuSetting";
        private const string ELM_CUSTOMIZE_TYPE = "customizeType";
        private const string ELM_MENU_TITLE = "menuTitle";
        private const string ELM_FONT_SIZE = "fontSize";
        private const string ELM_BOLD = "bold";
        private const string ELM_FONT_COLOR = "fontColor";
        private const string ELM_DISPLAY_NUMBER = "displayNumber";
        private const string ELM_CUSTOM_MENU_SETTINGS = "customMenuSettings";
        private const string ELM_CUSTOM_MENU = "customMenu";
        private const string ELM_CUSTOM_ID = "customId";
        private const string ELM_LOGO_TYPE = "logoType";
        private const string ELM_LAYOUT_TYPE = "layoutType";
        private const string ELM_CUSTOM_MENU_SETTING = "customMenuSetting";
        private const string ELM_CUSTOM_MENU_ID = "customMenuId";
        private const string ELM_MODE = "mode";
        private const string ELM_SEARCH_RULE = "searchRule";
        private const string ELM_DEF_TOP_ID = "defTopId";
        private const string ELM_DEF_TOP_ORG = "defTopOrg";
        private const string ELM_DECODE_LOGIC = "decodeLogic";
        private const string ELM_ENCODING = "encoding";
        private const string ELM_DEVICE_TYPE = "deviceType";
        private const string ELM_UUID = "uuid";
        private const string ELM_DISTANCE = "distance";
        private const string ELM_NFC_USE_FIELD = "nfcUseField";
        private const string ELM_SYSTEM_KEY = "systemKey";
        private const string ELM_DEVICE_MENU = "deviceMenu";
        /// <summary>
        /// 権限別カスタムメニューレイアウトXMLファイルの作成を行う。
        /// </summary>
        /// <param name="menuList"></param>
        /// <param name="menuSettingIFList"></param>
        /// <param name="dataVersion"></param>
        /// <returns></returns>
        public XElement CreateCustomMenuLayout(List<CustomMenuEx> menuList, IEnumerable<CustomMenuSettingEx> menuSettingIFList, string dataVersion)
        {
            XElement xConMas;

            logger.Debug("CreateCustomMenuLayout started.");

            // Built before the try block, so a duplicate custom_id throws ArgumentException to the
            // caller instead of becoming a null return. A null menuList throws here too. Keys are
            // the decimal string of custom_id, which is why the normal menu is looked up by the
            // string 0.
            var menuDic = menuList.ToDictionary(c => c.custom_id.ToString());

            logger.DebugFormat("menuDic count:[{0}]", menuDic.Count());

            // Each setting is keyed custom_id_custom_menu_id: custom_id 3 with custom_menu_id 7
            // gives 3_7. A repeated pair throws ArgumentException outside the try, like the menu
            // dictionary above. Each menu's settings are filtered and re-sorted again below before
            // they are written.
            var menuSettingDic = menuSettingIFList.OrderBy(c => c.display_number).ThenBy(c => c.custom_id.ToString() + "_" + c.custom_menu_id.ToString())
                                               .ToDictionary(c => c.custom_id.ToString() + "_" + c.custom_menu_id.ToString());

            logger.DebugFormat("menuSettingDic count:[{0}]", menuSettingDic.Count());

            // Anything thrown while the elements are built is logged and turns into a null return,
            // so callers must check the result for null.
            try
            {
                var normalMenuElement = new XElement(ELM_NORMAL_MENU_SETTINGS);

                // The menu with custom_id 0 fills normalMenuSetting with its style fields. When it
                // is absent the block is still emitted but holds only customizeType 0.
                if (menuDic.ContainsKey(PKEY_NORMAL_MENU))
                {
                    // Normal menu exists
                    logger.Debug($"NormalMenu exists!!");
                    normalMenuElement.Add(new XElement(ELM_CUSTOMIZE_TYPE, menuDic[PKEY_NORMAL_MENU].customize_type),
                             new XElement(ELM_MENU_TITLE, menuDic[PKEY_NORMAL_MENU].menu_title),
                             new XElement(ELM_FONT_SIZE, menuDic[PKEY_NORMAL_MENU].font_size),
                             new XElement(ELM_BOLD, menuDic[PKEY_NORMAL_MENU].bold),
                             new XElement(ELM_FONT_COLOR, menuDic[PKEY_NORMAL_MENU].font_color)
                 );
                }
                else
                {
                    logger.Debug($"NormalMenu not exist ...");
                    normalMenuElement.Add(new XElement(ELM_CUSTOMIZE_TYPE, 0));
                }
                var customMenusElement = new XElement(ELM_CUSTOM_MENU_SETTINGS);
                // Every menu except the normal one becomes a customMenu element with its display
                // fields, followed by the settings that belong to it.
                foreach (var each in menuDic)
                {
                    if (!each.Key.Equals(PKEY_NORMAL_MENU))
                    {
                        customMenusElement.Add(new XElement(ELM_CUSTOM_MENU,
                             new XElement(ELM_CUSTOM_ID, menuDic[each.Key].custom_id),
                             new XElement(ELM_LOGO_TYPE, menuDic[each.Key].logo_type),
                             new XElement(ELM_LAYOUT_TYPE, menuDic[each.Key].layout_type),
                             new XElement(ELM_MENU_TITLE, menuDic[each.Key].menu_title),
                             new XElement(ELM_FONT_SIZE, menuDic[each.Key].font_size),
                             new XElement(ELM_BOLD, menuDic[each.Key].bold),
                             new XElement(ELM_FONT_COLOR, menuDic[each.Key].font_color),
                             new XElement(ELM_DISPLAY_NUMBER, menuDic[each.Key].display_number)
                         ));
                        // Selects this menu's settings by key prefix. The trailing underscore lets
                        // custom_id 1 match 1_5 but not 12_5. Within the menu, settings are
                        // ordered by display_number with ties broken by custom_menu_id: a setting
                        // with display 2 and id 9 comes before one with display 3 and id 1.
                        var targetMenuSettingDic = menuSettingDic.Where(c => c.Key.StartsWith(each.Key + "_")).OrderBy(c => c.Value.display_number).ThenBy(child => child.Value.custom_menu_id)
                                                                      .ToDictionary(c => c.Key, c => c.Value);
                        logger.DebugFormat("targetMenuSettingDic count:[{0}]", targetMenuSettingDic.Count());

                        foreach (var c in targetMenuSettingDic)
                        {
                            // Descendants(ELM_CUSTOM_MENU).Last() is the customMenu appended just
                            // above in this iteration, because it sits at the end of
                            // customMenusElement. Each setting therefore nests under its own menu.
                            // fontSize is taken from the parent menu's button_font_size, while the
                            // other style fields come from the setting itself. The deviceMenu
                            // child carries the setting's device_ style values.
                            customMenusElement.Descendants(ELM_CUSTOM_MENU).Last().Add(new XElement(ELM_CUSTOM_MENU_SETTING,
                                 new XElement(ELM_CUSTOM_MENU_ID, targetMenuSettingDic[c.Key].custom_menu_id),
                                 new XElement(ELM_CUSTOMIZE_TYPE, targetMenuSettingDic[c.Key].customize_type),
                                 new XElement(ELM_MENU_TITLE, targetMenuSettingDic[c.Key].menu_title),
                                 new XElement(ELM_FONT_SIZE, menuDic[each.Key].button_font_size),
                                 new XElement(ELM_BOLD, targetMenuSettingDic[c.Key].bold),
                                 new XElement(ELM_FONT_COLOR, targetMenuSettingDic[c.Key].font_color),
                                 new XElement(ELM_MODE, targetMenuSettingDic[c.Key].mode),
                                 new XElement(ELM_SEARCH_RULE, targetMenuSettingDic[c.Key].search_rule),
                                 new XElement(ELM_DEF_TOP_ID, targetMenuSettingDic[c.Key].def_top_id),
                                 new XElement(ELM_DEF_TOP_ORG, targetMenuSettingDic[c.Key].def_top_org),
                                 new XElement(ELM_DECODE_LOGIC, targetMenuSettingDic[c.Key].decode_logic),
                                 new XElement(ELM_ENCODING, targetMenuSettingDic[c.Key].encoding_type),
                                 new XElement(ELM_DEVICE_TYPE, targetMenuSettingDic[c.Key].device_type),
                                 new XElement(ELM_UUID, targetMenuSettingDic[c.Key].uuid),
                                 new XElement(ELM_DISTANCE, targetMenuSettingDic[c.Key].distance),
                                 new XElement(ELM_NFC_USE_FIELD, targetMenuSettingDic[c.Key].nfc_use_field),
                                 new XElement("systemKey1", targetMenuSettingDic[c.Key].system_key1),
                                 new XElement("systemKey2", targetMenuSettingDic[c.Key].system_key2),
                                 new XElement("systemKey3", targetMenuSettingDic[c.Key].system_key3),
                                 new XElement("systemKey4", targetMenuSettingDic[c.Key].system_key4),
                                 new XElement("systemKey5", targetMenuSettingDic[c.Key].system_key5),
                                 new XElement(ELM_DISPLAY_NUMBER, targetMenuSettingDic[c.Key].display_number),
                                 new XElement(ELM_DEVICE_MENU,
                                     new XElement(ELM_MENU_TITLE, targetMenuSettingDic[c.Key].device_menu_title),
                                     new XElement(ELM_FONT_SIZE, targetMenuSettingDic[c.Key].device_font_size),
                                     new XElement(ELM_BOLD, targetMenuSettingDic[c.Key].device_bold),
                                     new XElement(ELM_FONT_COLOR, targetMenuSettingDic[c.Key].device_font_color)
                                 )
                             ));
                        }
                    }
                }
                // The root is assembled only after both blocks are complete. Its children follow
                // the order version, normalMenuSetting, customMenuSettings.
                xConMas = new XElement(ELM_ROOT);
                xConMas.Add(new XElement(ELM_VERSION, dataVersion));
                xConMas.Add(normalMenuElement);
                xConMas.Add(customMenusElement);

                // The whole generated XML goes to the debug log, so the size of the log entry
                // grows with the number of menus and settings.
                logger.DebugFormat("★☆★ completed. contents:[{0}]", xConMas.ToString());
                return xConMas;
            }
            catch (Exception e)
            {
                // Only the exception type and message are logged, not the stack trace, before null
                // is returned.
                logger.ErrorFormat("××× Exception occured type:[{0}], Message:[{1}] ×××", e.GetType().FullName, e.Message);
                return null;
            }
        }
        #endregion

    }
}
