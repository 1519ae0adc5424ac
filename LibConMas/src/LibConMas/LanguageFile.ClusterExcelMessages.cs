/*
 * Keeps one replaceable text per interface message. The texts are grouped by name prefix, such as
 * Main, Login, Setting, SheetInfo, Cluster and Excel, and each name ends in a running number.
 * Every property passes straight through to a private field of the same name starting in lower
 * case, with no validation, conversion or lookup in between. Whatever fills the texts does so
 * through the setters, and readers get them back through the getters, so a read returns exactly
 * what the last assignment to that property stored. The System import is needed because the
 * properties are typed as `String`, the System type name, rather than the `string` keyword.
 */
using System;

namespace LibConMas
{
    public partial class LanguageFile
    {



        //Mainジャンル
        public String MainMessageSave3
        {
            // Returns the stored reference unchanged, with no fallback to another text and no
            // default substitution. If nothing has assigned MainMessageSave3 yet, the caller gets
            // whatever the field currently holds. Because .NET strings are immutable, a caller
            // cannot alter the stored text through the returned reference; the setter is the only
            // way to change it.
            get { return mainMessageSave3; }
            // Stores the given value as is, without trimming, formatting or checking for null or
            // an empty string. Writing null is accepted and will be handed back unchanged by the
            // getter. The last write wins: assigning "A" and then "B" leaves "B", and assigning
            // the same text twice changes nothing.
            set { mainMessageSave3 = value; }
        }


        /// <summary>
        /// Each numbered property has its own field, so writing one never disturbs another. Setting
        /// MainMessageSave4 to "A" leaves MainMessageSave3 and MainMessageSave5 exactly as they
        /// were. The number is part of the identifier only; nothing here computes it, parses it or
        /// checks that the sequence is complete.
        /// </summary>
        public String MainMessageSave4
        {
            // A getter and its setter must name the same field. If they pointed at different
            // fields, a text written through MainMessageSave4 would never be read back, and
            // another property's text would appear in its place.
            get { return mainMessageSave4; }
            set { mainMessageSave4 = value; }
        }

        public String MainMessageSave5
        {
            get { return mainMessageSave5; }
            set { mainMessageSave5 = value; }
        }
        public String MainMessageSave6
        {
            get { return mainMessageSave6; }
            set { mainMessageSave6 = value; }
        }
        public String MainMessageSave7
        {
            get { return mainMessageSave7; }
            set { mainMessageSave7 = value; }
        }
        public String MainMessageSave8
        {
            // Like every accessor here, this read takes no lock. The runtime assigns a reference
            // atomically, so a concurrent reader sees either the old text or the new one, never a
            // mix of the two.
            get { return mainMessageSave8; }
            set { mainMessageSave8 = value; }
        }
        public String MainMessageSave9
        {
            get { return mainMessageSave9; }
            set { mainMessageSave9 = value; }
        }
        public String MainMessageSave10
        {
            get { return mainMessageSave10; }
            set { mainMessageSave10 = value; }
        }
        public String MainMessageSave11
        {
            get { return mainMessageSave11; }
            set { mainMessageSave11 = value; }
        }
        /// <summary>
        /// MainMessageSave12 through MainMessageSave23 repeat the same pass-through pattern. Adding
        /// a new text means declaring a new field and a property whose getter and setter both use
        /// it, and keeping the casing pairing intact, for example MainMessageSave24 with
        /// mainMessageSave24.
        /// </summary>
        public String MainMessageSave12
        {
            get { return mainMessageSave12; }
            set { mainMessageSave12 = value; }
        }
        public String MainMessageSave13
        {
            get { return mainMessageSave13; }
            set { mainMessageSave13 = value; }
        }
        public String MainMessageSave14
        {
            get { return mainMessageSave14; }
            set { mainMessageSave14 = value; }
        }
        public String MainMessageSave15
        {
            get { return mainMessageSave15; }
            set { mainMessageSave15 = value; }
        }
        public String MainMessageSave16
        {
            get { return mainMessageSave16; }
            set { mainMessageSave16 = value; }
        }
        public String MainMessageSave17
        {
            get { return mainMessageSave17; }
            set { mainMessageSave17 = value; }
        }
        public String MainMessageSave18
        {
            get { return mainMessageSave18; }
            set { mainMessageSave18 = value; }
        }
        public String MainMessageSave19
        {
            get { return mainMessageSave19; }
            set { mainMessageSave19 = value; }
        }
        public String MainMessageSave20
        {
            get { return mainMessageSave20; }
            // The setter raises no change event. Anything that already copied the earlier value of
            // MainMessageSave20 keeps the old text until it reads the property again.
            set { mainMessageSave20 = value; }
        }
        public String MainMessageSave21
        {
            get { return mainMessageSave21; }
            set { mainMessageSave21 = value; }
        }
        public String MainMessageSave22
        {
            get { return mainMessageSave22; }
            set { mainMessageSave22 = value; }
        }

        public String MainMessageSave23
        {
            get { return mainMessageSave23; }
            set { mainMessageSave23 = value; }
        }
        /// <summary>
        /// MainMessageGroupId1 follows the same storage rule as the Save texts but has its own
        /// field, mainMessageGroupId1. Replacing it has no effect on any MainMessageSave or
        /// MainMessageEtc text.
        /// </summary>
        public String MainMessageGroupId1
        {
            get { return mainMessageGroupId1; }
            set { mainMessageGroupId1 = value; }
        }


        /// <summary>
        /// The Etc texts, MainMessageEtc1 through MainMessageEtc9, are independent slots. As with
        /// every property here, renaming one breaks each caller that uses it by name. Any code that
        /// reaches these names through strings, such as reflection or a serializer, would only fail
        /// at run time.
        /// </summary>
        public String MainMessageEtc1
        {
            get { return mainMessageEtc1; }
            set { mainMessageEtc1 = value; }
        }
        public String MainMessageEtc2
        {
            get { return mainMessageEtc2; }
            set { mainMessageEtc2 = value; }
        }
        public String MainMessageEtc3
        {
            get { return mainMessageEtc3; }
            set { mainMessageEtc3 = value; }
        }
        public String MainMessageEtc4
        {
            get { return mainMessageEtc4; }
            set { mainMessageEtc4 = value; }
        }
        public String MainMessageEtc5
        {
            get { return mainMessageEtc5; }
            set { mainMessageEtc5 = value; }
        }
        public String MainMessageEtc6
        {
            get { return mainMessageEtc6; }
            set { mainMessageEtc6 = value; }
        }
        public String MainMessageEtc7
        {
            get { return mainMessageEtc7; }
            set { mainMessageEtc7 = value; }
        }
        public String MainMessageEtc8
        {
            get { return mainMessageEtc8; }
            set { mainMessageEtc8 = value; }
        }

        public String MainMessageEtc9
        {
            get { return mainMessageEtc9; }
            // The setter accepts any string length, so a very long text is stored whole. Whether
            // it fits where it is shown depends entirely on the reader, because nothing here
            // limits or truncates it.
            set { mainMessageEtc9 = value; }
        }




























        //Loginジャンル
        public String LoginMessage1
        {
            // The Login group runs from LoginMessage1 to LoginMessage24 and is read exactly like
            // the Main group. The getter returns the field reference directly, so an unassigned
            // Login text comes back as whatever loginMessage1 holds.
            get { return loginMessage1; }
            // Replacing a Login text only swaps the field reference. For example, after
            // LoginMessage1 is set to "X", the next read of LoginMessage1 returns "X", while
            // LoginMessage2 still returns its earlier value.
            set { loginMessage1 = value; }
        }
        public String LoginMessage2
        {
            get { return loginMessage2; }
            set { loginMessage2 = value; }
        }
        public String LoginMessage3
        {
            get { return loginMessage3; }
            set { loginMessage3 = value; }
        }
        public String LoginMessage4
        {
            get { return loginMessage4; }
            set { loginMessage4 = value; }
        }
        public String LoginMessage5
        {
            get { return loginMessage5; }
            set { loginMessage5 = value; }
        }
        public String LoginMessage6
        {
            get { return loginMessage6; }
            set { loginMessage6 = value; }
        }
        public String LoginMessage7
        {
            get { return loginMessage7; }
            set { loginMessage7 = value; }
        }
        public String LoginMessage8
        {
            get { return loginMessage8; }
            set { loginMessage8 = value; }
        }
        public String LoginMessage9
        {
            get { return loginMessage9; }
            set { loginMessage9 = value; }
        }
        public String LoginMessage10
        {
            get { return loginMessage10; }
            set { loginMessage10 = value; }
        }
        public String LoginMessage11
        {
            get { return loginMessage11; }
            set { loginMessage11 = value; }
        }
        public String LoginMessage12
        {
            // LoginMessage12 is handled like its neighbours. No accessor in this class derives one
            // text from another, so a message built from several parts must be put together by its
            // reader.
            get { return loginMessage12; }
            set { loginMessage12 = value; }
        }
        public String LoginMessage13
        {
            get { return loginMessage13; }
            set { loginMessage13 = value; }
        }
        public String LoginMessage14
        {
            get { return loginMessage14; }
            set { loginMessage14 = value; }
        }
        public String LoginMessage15
        {
            get { return loginMessage15; }
            set { loginMessage15 = value; }
        }
        public String LoginMessage16
        {
            get { return loginMessage16; }
            set { loginMessage16 = value; }
        }
        public String LoginMessage17
        {
            get { return loginMessage17; }
            set { loginMessage17 = value; }
        }
        public String LoginMessage18
        {
            get { return loginMessage18; }
            set { loginMessage18 = value; }
        }
        public String LoginMessage19
        {
            get { return loginMessage19; }
            set { loginMessage19 = value; }
        }
        public String LoginMessage20
        {
            get { return loginMessage20; }
            set { loginMessage20 = value; }
        }
        public String LoginMessage21
        {
            get { return loginMessage21; }
            set { loginMessage21 = value; }
        }
        public String LoginMessage22
        {
            get { return loginMessage22; }
            set { loginMessage22 = value; }
        }
        public String LoginMessage23
        {
            get { return loginMessage23; }
            set { loginMessage23 = value; }
        }
        public String LoginMessage24
        {
            get { return loginMessage24; }
            // LoginMessage24 is the last Login slot. Adding another means a new field and property
            // pair, LoginMessage25 with loginMessage25, following the same getter and setter
            // shape.
            set { loginMessage24 = value; }
        }














        //Settingジャンル
        public String SettingMessage1
        {
            // The Setting texts, SettingMessage1 to SettingMessage8, are stored the same way.
            // Reading a Setting text has no side effect, so it can be called any number of times
            // and in any order relative to the other properties.
            get { return settingMessage1; }
            set { settingMessage1 = value; }
        }
        public String SettingMessage2
        {
            get { return settingMessage2; }
            set { settingMessage2 = value; }
        }
        public String SettingMessage3
        {
            get { return settingMessage3; }
            set { settingMessage3 = value; }
        }
        public String SettingMessage4
        {
            get { return settingMessage4; }
            set { settingMessage4 = value; }
        }
        public String SettingMessage5
        {
            get { return settingMessage5; }
            set { settingMessage5 = value; }
        }
        public String SettingMessage6
        {
            get { return settingMessage6; }
            set { settingMessage6 = value; }
        }
        public String SettingMessage7
        {
            get { return settingMessage7; }
            set { settingMessage7 = value; }
        }
        public String SettingMessage8
        {
            get { return settingMessage8; }
            // Assigning SettingMessage8 overwrites only settingMessage8. The earlier value is
            // discarded with no copy kept, so restoring it requires assigning it again.
            set { settingMessage8 = value; }
        }







        //SheetInfoジャンル
        public String SheetInfoMessage1
        {
            // The SheetInfo texts, SheetInfoMessage1 to SheetInfoMessage11, are read without any
            // transformation. Case, whitespace and line breaks come back exactly as they were
            // stored.
            get { return sheetInfoMessage1; }
            set { sheetInfoMessage1 = value; }
        }
        public String SheetInfoMessage2
        {
            get { return sheetInfoMessage2; }
            set { sheetInfoMessage2 = value; }
        }
        public String SheetInfoMessage3
        {
            get { return sheetInfoMessage3; }
            set { sheetInfoMessage3 = value; }
        }
        public String SheetInfoMessage4
        {
            get { return sheetInfoMessage4; }
            set { sheetInfoMessage4 = value; }
        }
        public String SheetInfoMessage5
        {
            get { return sheetInfoMessage5; }
            set { sheetInfoMessage5 = value; }
        }
        public String SheetInfoMessage6
        {
            get { return sheetInfoMessage6; }
            set { sheetInfoMessage6 = value; }
        }
        public String SheetInfoMessage7
        {
            get { return sheetInfoMessage7; }
            set { sheetInfoMessage7 = value; }
        }
        public String SheetInfoMessage8
        {
            get { return sheetInfoMessage8; }
            set { sheetInfoMessage8 = value; }
        }

        /// <summary>
        /// SheetInfoMessage9 to SheetInfoMessage11 continue the same pattern after the blank
        /// spacing. The gaps between declarations have no effect on how the class behaves; only the
        /// names and fields matter.
        /// </summary>
        public String SheetInfoMessage9
        {
            get { return sheetInfoMessage9; }
            set { sheetInfoMessage9 = value; }
        }

        public String SheetInfoMessage10
        {
            get { return sheetInfoMessage10; }
            set { sheetInfoMessage10 = value; }
        }

        public String SheetInfoMessage11
        {
            get { return sheetInfoMessage11; }
            set { sheetInfoMessage11 = value; }
        }























        //SheetSettingジャンル
        public String SheetSettingMessage1
        {
            // The SheetSetting texts are a separate set from SheetInfo, even though both run from
            // 1 to 11. SheetSettingMessage3 and SheetInfoMessage3 use different fields,
            // sheetSettingMessage3 and sheetInfoMessage3, so setting one leaves the other
            // untouched.
            get { return sheetSettingMessage1; }
            set { sheetSettingMessage1 = value; }
        }
        public String SheetSettingMessage2
        {
            get { return sheetSettingMessage2; }
            set { sheetSettingMessage2 = value; }
        }
        public String SheetSettingMessage3
        {
            get { return sheetSettingMessage3; }
            set { sheetSettingMessage3 = value; }
        }
        public String SheetSettingMessage4
        {
            get { return sheetSettingMessage4; }
            set { sheetSettingMessage4 = value; }
        }
        public String SheetSettingMessage5
        {
            get { return sheetSettingMessage5; }
            set { sheetSettingMessage5 = value; }
        }
        public String SheetSettingMessage6
        {
            get { return sheetSettingMessage6; }
            set { sheetSettingMessage6 = value; }
        }
        public String SheetSettingMessage7
        {
            get { return sheetSettingMessage7; }
            set { sheetSettingMessage7 = value; }
        }
        public String SheetSettingMessage8
        {
            get { return sheetSettingMessage8; }
            set { sheetSettingMessage8 = value; }
        }

        public String SheetSettingMessage9
        {
            get { return sheetSettingMessage9; }
            set { sheetSettingMessage9 = value; }
        }

        public String SheetSettingMessage10
        {
            get { return sheetSettingMessage10; }
            set { sheetSettingMessage10 = value; }
        }

        public String SheetSettingMessage11
        {
            get { return sheetSettingMessage11; }
            // SheetSettingMessage11 closes this group. An empty string assigned here is stored and
            // returned as empty; it is not treated as missing or replaced with another text.
            set { sheetSettingMessage11 = value; }
        }


        //MultiPageジャンル
        public String MultiPageMessage1
        {
            // The MultiPage texts, MultiPageMessage1 to MultiPageMessage8, follow the same getter
            // rule. Whatever is in multiPageMessage1 is returned directly, with no caching beyond
            // the field itself.
            get { return multiPageMessage1; }
            set { multiPageMessage1 = value; }
        }
        public String MultiPageMessage2
        {
            get { return multiPageMessage2; }
            set { multiPageMessage2 = value; }
        }
        public String MultiPageMessage3
        {
            get { return multiPageMessage3; }
            set { multiPageMessage3 = value; }
        }
        public String MultiPageMessage4
        {
            get { return multiPageMessage4; }
            set { multiPageMessage4 = value; }
        }
        public String MultiPageMessage5
        {
            get { return multiPageMessage5; }
            set { multiPageMessage5 = value; }
        }
        public String MultiPageMessage6
        {
            get { return multiPageMessage6; }
            set { multiPageMessage6 = value; }
        }
        public String MultiPageMessage7
        {
            get { return multiPageMessage7; }
            set { multiPageMessage7 = value; }
        }
        public String MultiPageMessage8
        {
            get { return multiPageMessage8; }
            // Setting MultiPageMessage8 touches only multiPageMessage8. None of the PdfPage texts
            // that follow share storage with the MultiPage ones.
            set { multiPageMessage8 = value; }
        }






























        //PdfPageジャンル
        public String PdfPageMessage1
        {
            // The PdfPage texts, PdfPageMessage1 to PdfPageMessage12, are returned as stored.
            // Placeholders or format markers inside a text are not filled in here; any formatting
            // happens where the text is used.
            get { return pdfPageMessage1; }
            set { pdfPageMessage1 = value; }
        }
        public String PdfPageMessage2
        {
            get { return pdfPageMessage2; }
            set { pdfPageMessage2 = value; }
        }
        public String PdfPageMessage3
        {
            get { return pdfPageMessage3; }
            set { pdfPageMessage3 = value; }
        }
        public String PdfPageMessage4
        {
            get { return pdfPageMessage4; }
            set { pdfPageMessage4 = value; }
        }
        public String PdfPageMessage5
        {
            get { return pdfPageMessage5; }
            set { pdfPageMessage5 = value; }
        }
        public String PdfPageMessage6
        {
            get { return pdfPageMessage6; }
            set { pdfPageMessage6 = value; }
        }
        public String PdfPageMessage7
        {
            get { return pdfPageMessage7; }
            set { pdfPageMessage7 = value; }
        }
        public String PdfPageMessage8
        {
            get { return pdfPageMessage8; }
            set { pdfPageMessage8 = value; }
        }
        public String PdfPageMessage9
        {
            get { return pdfPageMessage9; }
            set { pdfPageMessage9 = value; }
        }
        public String PdfPageMessage10
        {
            // PdfPageMessage10 is read and written like the rest. Two-digit suffixes use the same
            // naming scheme as one-digit ones, for example pdfPageMessage10 backs
            // PdfPageMessage10.
            get { return pdfPageMessage10; }
            set { pdfPageMessage10 = value; }
        }
        public String PdfPageMessage11
        {
            get { return pdfPageMessage11; }
            set { pdfPageMessage11 = value; }
        }
        public String PdfPageMessage12
        {
            get { return pdfPageMessage12; }
            // PdfPageMessage12 is the last PdfPage slot. Its setter stores null as readily as
            // text, so a reader that formats or measures the value must handle null itself.
            set { pdfPageMessage12 = value; }
        }











        //Logoutジャンル
        public String LogoutMessage1
        {
            // The Logout texts, LogoutMessage1 to LogoutMessage7, are independent fields read
            // without side effects. The order in which they are assigned does not matter, because
            // no text depends on another.
            get { return logoutMessage1; }
            set { logoutMessage1 = value; }
        }
        public String LogoutMessage2
        {
            get { return logoutMessage2; }
            set { logoutMessage2 = value; }
        }
        public String LogoutMessage3
        {
            get { return logoutMessage3; }
            set { logoutMessage3 = value; }
        }
        public String LogoutMessage4
        {
            get { return logoutMessage4; }
            set { logoutMessage4 = value; }
        }
        public String LogoutMessage5
        {
            get { return logoutMessage5; }
            set { logoutMessage5 = value; }
        }
        public String LogoutMessage6
        {
            get { return logoutMessage6; }
            set { logoutMessage6 = value; }
        }
        public String LogoutMessage7
        {
            get { return logoutMessage7; }
            // Writing LogoutMessage7 replaces logoutMessage7 only. A later read of LogoutMessage7
            // returns that value until another assignment changes it.
            set { logoutMessage7 = value; }
        }









        //Clusterジャンル
        public String ClusterMessageTitle
        {
            // ClusterMessageTitle has no number and its own field, clusterMessageTitle. Setting it
            // does not change ClusterMessage1 or any other Cluster text, and reading it does not
            // combine them.
            get { return clusterMessageTitle; }
            set { clusterMessageTitle = value; }
        }



        /// <summary>
        /// The numbered Cluster texts, ClusterMessage1 to ClusterMessage54, form the largest group
        /// apart from Excel. Each one reads its own clusterMessage field directly.
        /// </summary>
        public String ClusterMessage1
        {
            get { return clusterMessage1; }
            // As everywhere in this class, a write here is a single reference assignment with no
            // validation or event. For example, setting ClusterMessage1 to "Y" makes the next read
            // of ClusterMessage1 return "Y" and leaves ClusterMessageTitle unchanged.
            set { clusterMessage1 = value; }
        }
        public String ClusterMessage2
        {
            get { return clusterMessage2; }
            set { clusterMessage2 = value; }
        }
        public String ClusterMessage3
        {
            get { return clusterMessage3; }
            set { clusterMessage3 = value; }
        }
        public String ClusterMessage4
        {
            get { return clusterMessage4; }
            set { clusterMessage4 = value; }
        }
        public String ClusterMessage5
        {
            get { return clusterMessage5; }
            set { clusterMessage5 = value; }
        }
        public String ClusterMessage6
        {
            get { return clusterMessage6; }
            set { clusterMessage6 = value; }
        }
        public String ClusterMessage7
        {
            get { return clusterMessage7; }
            set { clusterMessage7 = value; }
        }
        public String ClusterMessage8
        {
            get { return clusterMessage8; }
            set { clusterMessage8 = value; }
        }
        public String ClusterMessage9
        {
            get { return clusterMessage9; }
            set { clusterMessage9 = value; }
        }
        public String ClusterMessage10
        {
            get { return clusterMessage10; }
            set { clusterMessage10 = value; }
        }
        public String ClusterMessage11
        {
            get { return clusterMessage11; }
            set { clusterMessage11 = value; }
        }
        public String ClusterMessage12
        {
            get { return clusterMessage12; }
            set { clusterMessage12 = value; }
        }
        public String ClusterMessage13
        {
            get { return clusterMessage13; }
            set { clusterMessage13 = value; }
        }
        public String ClusterMessage14
        {
            get { return clusterMessage14; }
            set { clusterMessage14 = value; }
        }
        public String ClusterMessage15
        {
            get { return clusterMessage15; }
            set { clusterMessage15 = value; }
        }
        public String ClusterMessage16
        {
            get { return clusterMessage16; }
            set { clusterMessage16 = value; }
        }
        public String ClusterMessage17
        {
            get { return clusterMessage17; }
            set { clusterMessage17 = value; }
        }
        public String ClusterMessage18
        {
            get { return clusterMessage18; }
            set { clusterMessage18 = value; }
        }
        public String ClusterMessage19
        {
            get { return clusterMessage19; }
            set { clusterMessage19 = value; }
        }

        /// <summary>
        /// ClusterMessage20 onward keep the same shape. When editing these long runs, check that
        /// each getter and setter name the field whose number matches the property. A copy-paste
        /// slip, such as ClusterMessage21 returning clusterMessage20, compiles without any error.
        /// </summary>
        public String ClusterMessage20
        {
            get { return clusterMessage20; }
            set { clusterMessage20 = value; }
        }
        public String ClusterMessage21
        {
            get { return clusterMessage21; }
            set { clusterMessage21 = value; }
        }
        public String ClusterMessage22
        {
            get { return clusterMessage22; }
            set { clusterMessage22 = value; }
        }
        public String ClusterMessage23
        {
            get { return clusterMessage23; }
            set { clusterMessage23 = value; }
        }
        public String ClusterMessage24
        {
            get { return clusterMessage24; }
            set { clusterMessage24 = value; }
        }
        public String ClusterMessage25
        {
            get { return clusterMessage25; }
            set { clusterMessage25 = value; }
        }
        public String ClusterMessage26
        {
            get { return clusterMessage26; }
            set { clusterMessage26 = value; }
        }
        public String ClusterMessage27
        {
            get { return clusterMessage27; }
            set { clusterMessage27 = value; }
        }
        public String ClusterMessage28
        {
            get { return clusterMessage28; }
            set { clusterMessage28 = value; }
        }
        public String ClusterMessage29
        {
            get { return clusterMessage29; }
            set { clusterMessage29 = value; }
        }
        public String ClusterMessage30
        {
            get { return clusterMessage30; }
            set { clusterMessage30 = value; }
        }
        public String ClusterMessage31
        {
            get { return clusterMessage31; }
            set { clusterMessage31 = value; }
        }
        public String ClusterMessage32
        {
            get { return clusterMessage32; }
            set { clusterMessage32 = value; }
        }
        public String ClusterMessage33
        {
            get { return clusterMessage33; }
            set { clusterMessage33 = value; }
        }
        public String ClusterMessage34
        {
            get { return clusterMessage34; }
            // ClusterMessage34 returns clusterMessage34 unchanged. Like every getter here, it
            // never throws, whatever the field holds.
            set { clusterMessage34 = value; }
        }
        public String ClusterMessage35
        {
            get { return clusterMessage35; }
            set { clusterMessage35 = value; }
        }
        public String ClusterMessage36
        {
            get { return clusterMessage36; }
            set { clusterMessage36 = value; }
        }
        public String ClusterMessage37
        {
            get { return clusterMessage37; }
            set { clusterMessage37 = value; }
        }
        public String ClusterMessage38
        {
            get { return clusterMessage38; }
            set { clusterMessage38 = value; }
        }
        public String ClusterMessage39
        {
            get { return clusterMessage39; }
            set { clusterMessage39 = value; }
        }
        public String ClusterMessage40
        {
            get { return clusterMessage40; }
            set { clusterMessage40 = value; }
        }
        public String ClusterMessage41
        {
            get { return clusterMessage41; }
            set { clusterMessage41 = value; }
        }
        public String ClusterMessage42
        {
            get { return clusterMessage42; }
            set { clusterMessage42 = value; }
        }
        public String ClusterMessage43
        {
            get { return clusterMessage43; }
            set { clusterMessage43 = value; }
        }
        public String ClusterMessage44
        {
            get { return clusterMessage44; }
            set { clusterMessage44 = value; }
        }
        public String ClusterMessage45
        {
            get { return clusterMessage45; }
            set { clusterMessage45 = value; }
        }
        public String ClusterMessage46
        {
            get { return clusterMessage46; }
            set { clusterMessage46 = value; }
        }
        public String ClusterMessage47
        {
            get { return clusterMessage47; }
            set { clusterMessage47 = value; }
        }
        public String ClusterMessage48
        {
            get { return clusterMessage48; }
            set { clusterMessage48 = value; }
        }
        public String ClusterMessage49
        {
            get { return clusterMessage49; }
            set { clusterMessage49 = value; }
        }
        public String ClusterMessage50
        {
            get { return clusterMessage50; }
            set { clusterMessage50 = value; }
        }
        public String ClusterMessage51
        {
            get { return clusterMessage51; }
            set { clusterMessage51 = value; }
        }
        public String ClusterMessage52
        {
            get { return clusterMessage52; }
            set { clusterMessage52 = value; }
        }
        public String ClusterMessage53
        {
            get { return clusterMessage53; }
            set { clusterMessage53 = value; }
        }

        /// <summary>
        /// ClusterMessage54 is the last Cluster slot. Texts added after it need new fields, because
        /// nothing here grows or indexes the group dynamically.
        /// </summary>
        public String ClusterMessage54
        {
            get { return clusterMessage54; }
            set { clusterMessage54 = value; }
        }



















        //Thumbnailジャンル
        public String ThumbnailMessage1
        {
            // The Thumbnail texts, ThumbnailMessage1 to ThumbnailMessage7, are plain stored
            // strings read without any change.
            get { return thumbnailMessage1; }
            set { thumbnailMessage1 = value; }
        }
        public String ThumbnailMessage2
        {
            get { return thumbnailMessage2; }
            set { thumbnailMessage2 = value; }
        }
        public String ThumbnailMessage3
        {
            get { return thumbnailMessage3; }
            set { thumbnailMessage3 = value; }
        }
        public String ThumbnailMessage4
        {
            get { return thumbnailMessage4; }
            set { thumbnailMessage4 = value; }
        }
        public String ThumbnailMessage5
        {
            get { return thumbnailMessage5; }
            set { thumbnailMessage5 = value; }
        }
        public String ThumbnailMessage6
        {
            get { return thumbnailMessage6; }
            set { thumbnailMessage6 = value; }
        }
        public String ThumbnailMessage7
        {
            get { return thumbnailMessage7; }
            // Setting ThumbnailMessage7 overwrites thumbnailMessage7 only, and a null or empty
            // value is kept exactly as given.
            set { thumbnailMessage7 = value; }
        }






        //AutoTitleジャンル
        public String AutoTitleMessage1
        {
            // The AutoTitle texts, AutoTitleMessage1 to AutoTitleMessage9, are stored and read the
            // same way. Any pattern or wording inside them is not interpreted by these accessors.
            get { return autoTitleMessage1; }
            set { autoTitleMessage1 = value; }
        }
        public String AutoTitleMessage2
        {
            get { return autoTitleMessage2; }
            set { autoTitleMessage2 = value; }
        }
        public String AutoTitleMessage3
        {
            get { return autoTitleMessage3; }
            set { autoTitleMessage3 = value; }
        }
        public String AutoTitleMessage4
        {
            get { return autoTitleMessage4; }
            set { autoTitleMessage4 = value; }
        }
        public String AutoTitleMessage5
        {
            get { return autoTitleMessage5; }
            set { autoTitleMessage5 = value; }
        }
        public String AutoTitleMessage6
        {
            get { return autoTitleMessage6; }
            set { autoTitleMessage6 = value; }
        }
        public String AutoTitleMessage7
        {
            get { return autoTitleMessage7; }
            set { autoTitleMessage7 = value; }
        }
        public String AutoTitleMessage8
        {
            get { return autoTitleMessage8; }
            set { autoTitleMessage8 = value; }
        }
        public String AutoTitleMessage9
        {
            get { return autoTitleMessage9; }
            // AutoTitleMessage9 closes the AutoTitle group. Its getter returns the last value
            // assigned to autoTitleMessage9 without caching or copying it.
            set { autoTitleMessage9 = value; }
        }












        //LblDLジャンル
        public String LblDLMessage1
        {
            // The LblDL texts, LblDLMessage1 to LblDLMessage7, keep the prefix exactly as written.
            // Their fields start with lblDL, so the getter for LblDLMessage1 reads lblDLMessage1.
            get { return lblDLMessage1; }
            set { lblDLMessage1 = value; }
        }
        public String LblDLMessage2
        {
            get { return lblDLMessage2; }
            set { lblDLMessage2 = value; }
        }
        public String LblDLMessage3
        {
            get { return lblDLMessage3; }
            set { lblDLMessage3 = value; }
        }
        public String LblDLMessage4
        {
            get { return lblDLMessage4; }
            set { lblDLMessage4 = value; }
        }
        public String LblDLMessage5
        {
            get { return lblDLMessage5; }
            set { lblDLMessage5 = value; }
        }
        public String LblDLMessage6
        {
            get { return lblDLMessage6; }
            set { lblDLMessage6 = value; }
        }
        public String LblDLMessage7
        {
            get { return lblDLMessage7; }
            // Writing LblDLMessage7 replaces only lblDLMessage7. No other group's value is
            // touched.
            set { lblDLMessage7 = value; }
        }


        //Excel出力ジャンル
        public String ExcelMessage1
        {
            // The Excel texts, ExcelMessage1 to ExcelMessage46, form the longest numbered run.
            // Each getter returns its excelMessage field as stored, so a reader gets back the
            // exact characters assigned, including any leading or trailing spaces.
            get { return excelMessage1; }
            // The setter does no conversion. For example, if ExcelMessage1 is set to " Sheet "
            // with spaces around it, reading it returns " Sheet " with the spaces kept.
            set { excelMessage1 = value; }
        }
        public String ExcelMessage2
        {
            get { return excelMessage2; }
            set { excelMessage2 = value; }
        }
        public String ExcelMessage3
        {
            get { return excelMessage3; }
            set { excelMessage3 = value; }
        }
        public String ExcelMessage4
        {
            get { return excelMessage4; }
            set { excelMessage4 = value; }
        }
        public String ExcelMessage5
        {
            get { return excelMessage5; }
            set { excelMessage5 = value; }
        }
        public String ExcelMessage6
        {
            get { return excelMessage6; }
            set { excelMessage6 = value; }
        }
        public String ExcelMessage7
        {
            get { return excelMessage7; }
            set { excelMessage7 = value; }
        }
        public String ExcelMessage8
        {
            get { return excelMessage8; }
            set { excelMessage8 = value; }
        }
        public String ExcelMessage9
        {
            get { return excelMessage9; }
            set { excelMessage9 = value; }
        }

        public String ExcelMessage10
        {
            get { return excelMessage10; }
            set { excelMessage10 = value; }
        }
        public String ExcelMessage11
        {
            get { return excelMessage11; }
            set { excelMessage11 = value; }
        }
        public String ExcelMessage12
        {
            get { return excelMessage12; }
            set { excelMessage12 = value; }
        }
        public String ExcelMessage13
        {
            get { return excelMessage13; }
            set { excelMessage13 = value; }
        }
        public String ExcelMessage14
        {
            get { return excelMessage14; }
            set { excelMessage14 = value; }
        }
        public String ExcelMessage15
        {
            get { return excelMessage15; }
            set { excelMessage15 = value; }
        }
        public String ExcelMessage16
        {
            get { return excelMessage16; }
            set { excelMessage16 = value; }
        }
        public String ExcelMessage17
        {
            get { return excelMessage17; }
            set { excelMessage17 = value; }
        }
        public String ExcelMessage18
        {
            get { return excelMessage18; }
            set { excelMessage18 = value; }
        }
        public String ExcelMessage19
        {
            get { return excelMessage19; }
            set { excelMessage19 = value; }
        }

        /// <summary>
        /// ExcelMessage20 onward repeat the pattern. With so many near-identical members, matching
        /// each property's number to its field's number is the invariant to preserve when adding or
        /// editing entries.
        /// </summary>
        public String ExcelMessage20
        {
            get { return excelMessage20; }
            set { excelMessage20 = value; }
        }
        public String ExcelMessage21
        {
            get { return excelMessage21; }
            set { excelMessage21 = value; }
        }
        public String ExcelMessage22
        {
            get { return excelMessage22; }
            set { excelMessage22 = value; }
        }
        public String ExcelMessage23
        {
            get { return excelMessage23; }
            set { excelMessage23 = value; }
        }
        public String ExcelMessage24
        {
            get { return excelMessage24; }
            set { excelMessage24 = value; }
        }
        public String ExcelMessage25
        {
            get { return excelMessage25; }
            set { excelMessage25 = value; }
        }
        public String ExcelMessage26
        {
            get { return excelMessage26; }
            set { excelMessage26 = value; }
        }
        public String ExcelMessage27
        {
            get { return excelMessage27; }
            set { excelMessage27 = value; }
        }
        public String ExcelMessage28
        {
            get { return excelMessage28; }
            set { excelMessage28 = value; }
        }
        public String ExcelMessage29
        {
            get { return excelMessage29; }
            set { excelMessage29 = value; }
        }

        /// <summary>
        /// ExcelMessage30 to ExcelMessage39 work exactly like the earlier Excel texts, with no side
        /// effects on read and a plain replacement on write.
        /// </summary>
        public String ExcelMessage30
        {
            get { return excelMessage30; }
            set { excelMessage30 = value; }
        }
        public String ExcelMessage31
        {
            get { return excelMessage31; }
            set { excelMessage31 = value; }
        }
        public String ExcelMessage32
        {
            get { return excelMessage32; }
            set { excelMessage32 = value; }
        }
        public String ExcelMessage33
        {
            get { return excelMessage33; }
            set { excelMessage33 = value; }
        }
        public String ExcelMessage34
        {
            get { return excelMessage34; }
            set { excelMessage34 = value; }
        }
        public String ExcelMessage35
        {
            get { return excelMessage35; }
            set { excelMessage35 = value; }
        }
        public String ExcelMessage36
        {
            get { return excelMessage36; }
            set { excelMessage36 = value; }
        }
        public String ExcelMessage37
        {
            get { return excelMessage37; }
            set { excelMessage37 = value; }
        }
        public String ExcelMessage38
        {
            get { return excelMessage38; }
            set { excelMessage38 = value; }
        }
        public String ExcelMessage39
        {
            get { return excelMessage39; }
            set { excelMessage39 = value; }
        }

        /// <summary>
        /// ExcelMessage40 starts the final stretch of the group. Each of these properties is
        /// independent, so they can be assigned in any order without changing the result.
        /// </summary>
        public String ExcelMessage40
        {
            get { return excelMessage40; }
            set { excelMessage40 = value; }
        }
        public String ExcelMessage41
        {
            get { return excelMessage41; }
            set { excelMessage41 = value; }
        }
        public String ExcelMessage42
        {
            get { return excelMessage42; }
            set { excelMessage42 = value; }
        }
        public String ExcelMessage43
        {
            get { return excelMessage43; }
            set { excelMessage43 = value; }
        }
        public String ExcelMessage44
        {
            get { return excelMessage44; }
            set { excelMessage44 = value; }
        }
        public String ExcelMessage45
        {
            get { return excelMessage45; }
            set { excelMessage45 = value; }
        }
        public String ExcelMessage46
        {
            // ExcelMessage46 is the last property in the class. It returns excelMessage46
            // unchanged, in the same way as every other text.
            get { return excelMessage46; }
            // Storing into excelMessage46 completes the same pass-through used throughout the
            // class. A new text after this point needs its own field and a matching getter and
            // setter that name it.
            set { excelMessage46 = value; }
        }










    }
}
