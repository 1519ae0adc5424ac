/*
 * Holds a flat set of named text values, each exposed as a read-write property that passes
 * straight through to its own backing field in the same partial class. A caller assigns a text
 * through a setter, and any later read of that property returns the same string reference. No
 * property here checks, trims, formats or falls back on its input. Nothing here orders the calls
 * or makes one property depend on another. The properties only share the object they live on, so
 * two callers holding the same instance see each other's assignments at once.
 */
namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// The getter returns whatever the setter last stored, and the field's default of null
        /// until then. A caller that formats or measures this text before any assignment must
        /// handle null itself, because nothing here substitutes an empty string.
        /// </summary>
        public string ExcelMessage47
        {
            get { return excelMessage47; }
            // Assignment stores the reference as given, with no null or length check and no change
            // event raised from this accessor. A bound control therefore does not refresh from
            // this setter alone. Because string is immutable, storing the reference is enough: no
            // caller can alter the stored text through it afterwards.
            set { excelMessage47 = value; }
        }

        /// <summary>
        /// Numbering in this group starts at 47 and runs up to 62, with Sub1 and Sub2 placed
        /// between 58 and 59. Each number maps one-to-one to a field of the same number, so
        /// ExcelMessage48 reads and writes only excelMessage48.
        /// </summary>
        public string ExcelMessage48
        {
            get { return excelMessage48; }
            set { excelMessage48 = value; }
        }

        public string ExcelMessage49
        {
            get { return excelMessage49; }
            set { excelMessage49 = value; }
        }

        public string ExcelMessage50
        {
            // Like every getter here, this read has no side effects. Reading the property
            // repeatedly, or before any write, leaves the object unchanged.
            get { return excelMessage50; }
            set { excelMessage50 = value; }
        }

        public string ExcelMessage51
        {
            get { return excelMessage51; }
            set { excelMessage51 = value; }
        }

        public string ExcelMessage52
        {
            get { return excelMessage52; }
            set { excelMessage52 = value; }
        }

        public string ExcelMessage53
        {
            get { return excelMessage53; }
            set { excelMessage53 = value; }
        }

        public string ExcelMessage54
        {
            get { return excelMessage54; }
            set { excelMessage54 = value; }
        }

        public string ExcelMessage55
        {
            get { return excelMessage55; }
            set { excelMessage55 = value; }
        }

        public string ExcelMessage56
        {
            get { return excelMessage56; }
            set { excelMessage56 = value; }
        }

        public string ExcelMessage57
        {
            get { return excelMessage57; }
            set { excelMessage57 = value; }
        }

        public string ExcelMessage58
        {
            get { return excelMessage58; }
            set { excelMessage58 = value; }
        }

        /// <summary>
        /// The Sub variants are separate fields, not derived from ExcelMessage58 or ExcelMessage59.
        /// Assigning ExcelMessageSub1 leaves both numbered neighbours untouched, and the reverse
        /// holds too.
        /// </summary>
        public string ExcelMessageSub1
        {
            get { return excelMessageSub1; }
            set { excelMessageSub1 = value; }
        }

        /// <summary>
        /// As with Sub1, this value is independent. Reading ExcelMessageSub2 never combines or
        /// falls back to any numbered Excel message.
        /// </summary>
        public string ExcelMessageSub2
        {
            get { return excelMessageSub2; }
            set { excelMessageSub2 = value; }
        }

        /// <summary>
        /// The numbered sequence resumes at 59 after the two Sub entries. The pairing of property
        /// and field by number stays strict, so ExcelMessage59 maps to excelMessage59 only.
        /// </summary>
        public string ExcelMessage59
        {
            get { return excelMessage59; }
            set { excelMessage59 = value; }
        }

        public string ExcelMessage60
        {
            get { return excelMessage60; }
            set { excelMessage60 = value; }
        }

        public string ExcelMessage61
        {
            get { return excelMessage61; }
            set { excelMessage61 = value; }
        }

        public string ExcelMessage62
        {
            get { return excelMessage62; }
            set { excelMessage62 = value; }
        }

        /// <summary>
        /// The Toggle group runs from 1 to 12 with one field per property. A later assignment
        /// simply replaces the earlier one: setting ToggleMessage1 to "A" and then to "B" makes the
        /// getter return "B", and nothing keeps the old value.
        /// </summary>
        public string ToggleMessage1
        {
            get { return toggleMessage1; }
            set { toggleMessage1 = value; }
        }

        public string ToggleMessage2
        {
            get { return toggleMessage2; }
            set { toggleMessage2 = value; }
        }

        public string ToggleMessage3
        {
            get { return toggleMessage3; }
            set { toggleMessage3 = value; }
        }

        public string ToggleMessage4
        {
            get { return toggleMessage4; }
            set { toggleMessage4 = value; }
        }

        public string ToggleMessage5
        {
            get { return toggleMessage5; }
            set { toggleMessage5 = value; }
        }

        public string ToggleMessage6
        {
            get { return toggleMessage6; }
            // An empty string and null are stored as given and returned unchanged. A caller that
            // needs to tell "not set" apart from "set to empty" can compare against null, because
            // no setter here turns one into the other.
            set { toggleMessage6 = value; }
        }

        public string ToggleMessage7
        {
            get { return toggleMessage7; }
            set { toggleMessage7 = value; }
        }

        public string ToggleMessage8
        {
            get { return toggleMessage8; }
            set { toggleMessage8 = value; }
        }

        public string ToggleMessage9
        {
            get { return toggleMessage9; }
            set { toggleMessage9 = value; }
        }

        public string ToggleMessage10
        {
            get { return toggleMessage10; }
            set { toggleMessage10 = value; }
        }

        public string ToggleMessage11
        {
            get { return toggleMessage11; }
            set { toggleMessage11 = value; }
        }

        public string ToggleMessage12
        {
            get { return toggleMessage12; }
            set { toggleMessage12 = value; }
        }

        /// <summary>
        /// The Proxy group holds six independent texts. None of these accessors reads or changes
        /// any other state, so assigning one proxy text has no effect on other settings held by
        /// this object.
        /// </summary>
        public string ProxyMessage1
        {
            get { return proxyMessage1; }
            set { proxyMessage1 = value; }
        }

        public string ProxyMessage2
        {
            get { return proxyMessage2; }
            set { proxyMessage2 = value; }
        }

        public string ProxyMessage3
        {
            get { return proxyMessage3; }
            set { proxyMessage3 = value; }
        }

        public string ProxyMessage4
        {
            get { return proxyMessage4; }
            set { proxyMessage4 = value; }
        }

        /// <summary>
        /// This getter and setter follow the same pass-through rule as the rest. Reading
        /// ProxyMessage5 right after assigning it returns that exact reference.
        /// </summary>
        public string ProxyMessage5
        {
            get { return proxyMessage5; }
            set { proxyMessage5 = value; }
        }

        public string ProxyMessage6
        {
            get { return proxyMessage6; }
            set { proxyMessage6 = value; }
        }

        /// <summary>
        /// The ReportCopy group runs from 1 to 15. Each property is backed by its own field, so
        /// overwriting one message never clears or shifts the others; for example, setting
        /// ReportCopyMessage4 leaves ReportCopyMessage5 exactly as it was.
        /// </summary>
        public string ReportCopyMessage1
        {
            get { return reportCopyMessage1; }
            set { reportCopyMessage1 = value; }
        }

        public string ReportCopyMessage2
        {
            get { return reportCopyMessage2; }
            set { reportCopyMessage2 = value; }
        }

        public string ReportCopyMessage3
        {
            get { return reportCopyMessage3; }
            set { reportCopyMessage3 = value; }
        }

        public string ReportCopyMessage4
        {
            get { return reportCopyMessage4; }
            set { reportCopyMessage4 = value; }
        }

        public string ReportCopyMessage5
        {
            get { return reportCopyMessage5; }
            set { reportCopyMessage5 = value; }
        }

        public string ReportCopyMessage6
        {
            get { return reportCopyMessage6; }
            set { reportCopyMessage6 = value; }
        }

        public string ReportCopyMessage7
        {
            get { return reportCopyMessage7; }
            set { reportCopyMessage7 = value; }
        }

        /// <summary>
        /// No range or length rule is enforced. A long multi-line text is stored and returned
        /// intact, so any wrapping or truncation must happen where the text is shown.
        /// </summary>
        public string ReportCopyMessage8
        {
            get { return reportCopyMessage8; }
            set { reportCopyMessage8 = value; }
        }

        public string ReportCopyMessage9
        {
            get { return reportCopyMessage9; }
            set { reportCopyMessage9 = value; }
        }

        public string ReportCopyMessage10
        {
            get { return reportCopyMessage10; }
            set { reportCopyMessage10 = value; }
        }

        public string ReportCopyMessage11
        {
            get { return reportCopyMessage11; }
            set { reportCopyMessage11 = value; }
        }

        public string ReportCopyMessage12
        {
            get { return reportCopyMessage12; }
            set { reportCopyMessage12 = value; }
        }

        public string ReportCopyMessage13
        {
            get { return reportCopyMessage13; }
            set { reportCopyMessage13 = value; }
        }

        public string ReportCopyMessage14
        {
            get { return reportCopyMessage14; }
            set { reportCopyMessage14 = value; }
        }

        public string ReportCopyMessage15
        {
            get { return reportCopyMessage15; }
            set { reportCopyMessage15 = value; }
        }

        /// <summary>
        /// The Xml group holds ten texts from 1 to 10. As with the other groups, reading any of
        /// them before assignment yields null.
        /// </summary>
        public string XmlMessage1
        {
            get { return xmlMessage1; }
            set { xmlMessage1 = value; }
        }

        public string XmlMessage2
        {
            get { return xmlMessage2; }
            set { xmlMessage2 = value; }
        }

        public string XmlMessage3
        {
            get { return xmlMessage3; }
            set { xmlMessage3 = value; }
        }

        public string XmlMessage4
        {
            get { return xmlMessage4; }
            set { xmlMessage4 = value; }
        }

        public string XmlMessage5
        {
            get { return xmlMessage5; }
            set { xmlMessage5 = value; }
        }

        public string XmlMessage6
        {
            get { return xmlMessage6; }
            set { xmlMessage6 = value; }
        }

        public string XmlMessage7
        {
            get { return xmlMessage7; }
            set { xmlMessage7 = value; }
        }

        /// <summary>
        /// The pass-through here matches every other accessor. There is no lazy loading and no
        /// cache, so a read costs only a field access.
        /// </summary>
        public string XmlMessage8
        {
            get { return xmlMessage8; }
            set { xmlMessage8 = value; }
        }

        public string XmlMessage9
        {
            get { return xmlMessage9; }
            set { xmlMessage9 = value; }
        }

        public string XmlMessage10
        {
            get { return xmlMessage10; }
            set { xmlMessage10 = value; }
        }

        /// <summary>
        /// The SheetCopy group has only two entries, each a plain field wrapper with no link to the
        /// ReportCopy group above.
        /// </summary>
        public string SheetCopyMessage1
        {
            get { return sheetCopyMessage1; }
            set { sheetCopyMessage1 = value; }
        }

        public string SheetCopyMessage2
        {
            get { return sheetCopyMessage2; }
            set { sheetCopyMessage2 = value; }
        }

        /// <summary>
        /// The Action group is the largest numbered run here, from 1 to 48. Each index has its own
        /// field, so ActionMessage10 maps to actionMessage10 and never to actionMessage1 followed
        /// by a zero.
        /// </summary>
        public string ActionMessage1
        {
            get { return actionMessage1; }
            set { actionMessage1 = value; }
        }

        public string ActionMessage2
        {
            get { return actionMessage2; }
            set { actionMessage2 = value; }
        }

        public string ActionMessage3
        {
            get { return actionMessage3; }
            set { actionMessage3 = value; }
        }

        public string ActionMessage4
        {
            get { return actionMessage4; }
            set { actionMessage4 = value; }
        }

        public string ActionMessage5
        {
            get { return actionMessage5; }
            set { actionMessage5 = value; }
        }

        public string ActionMessage6
        {
            get { return actionMessage6; }
            set { actionMessage6 = value; }
        }

        public string ActionMessage7
        {
            get { return actionMessage7; }
            set { actionMessage7 = value; }
        }

        public string ActionMessage8
        {
            get { return actionMessage8; }
            set { actionMessage8 = value; }
        }

        public string ActionMessage9
        {
            get { return actionMessage9; }
            set { actionMessage9 = value; }
        }

        public string ActionMessage10
        {
            get { return actionMessage10; }
            set { actionMessage10 = value; }
        }

        /// <summary>
        /// The behaviour is the same as in the rest of the group: the last value written is
        /// returned, and null is allowed.
        /// </summary>
        public string ActionMessage11
        {
            get { return actionMessage11; }
            set { actionMessage11 = value; }
        }

        public string ActionMessage12
        {
            get { return actionMessage12; }
            set { actionMessage12 = value; }
        }

        public string ActionMessage13
        {
            get { return actionMessage13; }
            set { actionMessage13 = value; }
        }

        public string ActionMessage14
        {
            get { return actionMessage14; }
            set { actionMessage14 = value; }
        }

        public string ActionMessage15
        {
            get { return actionMessage15; }
            set { actionMessage15 = value; }
        }

        public string ActionMessage16
        {
            get { return actionMessage16; }
            set { actionMessage16 = value; }
        }

        public string ActionMessage17
        {
            get { return actionMessage17; }
            set { actionMessage17 = value; }
        }

        public string ActionMessage18
        {
            get { return actionMessage18; }
            set { actionMessage18 = value; }
        }

        public string ActionMessage19
        {
            get { return actionMessage19; }
            set { actionMessage19 = value; }
        }

        /// <summary>
        /// The mapping from index to field holds across this whole run. A change to one property's
        /// accessor affects only that property.
        /// </summary>
        public string ActionMessage20
        {
            get { return actionMessage20; }
            set { actionMessage20 = value; }
        }

        public string ActionMessage21
        {
            get { return actionMessage21; }
            set { actionMessage21 = value; }
        }

        public string ActionMessage22
        {
            get { return actionMessage22; }
            set { actionMessage22 = value; }
        }

        public string ActionMessage23
        {
            get { return actionMessage23; }
            set { actionMessage23 = value; }
        }

        public string ActionMessage24
        {
            get { return actionMessage24; }
            set { actionMessage24 = value; }
        }

        public string ActionMessage25
        {
            get { return actionMessage25; }
            set { actionMessage25 = value; }
        }

        public string ActionMessage26
        {
            get { return actionMessage26; }
            set { actionMessage26 = value; }
        }

        public string ActionMessage27
        {
            get { return actionMessage27; }
            set { actionMessage27 = value; }
        }

        public string ActionMessage28
        {
            get { return actionMessage28; }
            set { actionMessage28 = value; }
        }

        public string ActionMessage29
        {
            get { return actionMessage29; }
            set { actionMessage29 = value; }
        }

        public string ActionMessage30
        {
            get { return actionMessage30; }
            set { actionMessage30 = value; }
        }

        public string ActionMessage31
        {
            get { return actionMessage31; }
            set { actionMessage31 = value; }
        }

        /// <summary>
        /// Writing here replaces only actionMessage32. Any formatting placeholders inside the
        /// stored text are kept as they are, because the setter does not inspect the content.
        /// </summary>
        public string ActionMessage32
        {
            get { return actionMessage32; }
            set { actionMessage32 = value; }
        }

        public string ActionMessage33
        {
            get { return actionMessage33; }
            set { actionMessage33 = value; }
        }

        public string ActionMessage34
        {
            get { return actionMessage34; }
            set { actionMessage34 = value; }
        }

        public string ActionMessage35
        {
            get { return actionMessage35; }
            set { actionMessage35 = value; }
        }

        public string ActionMessage36
        {
            get { return actionMessage36; }
            set { actionMessage36 = value; }
        }

        public string ActionMessage37
        {
            get { return actionMessage37; }
            set { actionMessage37 = value; }
        }

        public string ActionMessage38
        {
            get { return actionMessage38; }
            set { actionMessage38 = value; }
        }

        public string ActionMessage39
        {
            get { return actionMessage39; }
            set { actionMessage39 = value; }
        }

        public string ActionMessage40
        {
            get { return actionMessage40; }
            set { actionMessage40 = value; }
        }

        public string ActionMessage41
        {
            get { return actionMessage41; }
            set { actionMessage41 = value; }
        }

        public string ActionMessage42
        {
            get { return actionMessage42; }
            set { actionMessage42 = value; }
        }

        public string ActionMessage43
        {
            get { return actionMessage43; }
            set { actionMessage43 = value; }
        }

        public string ActionMessage44
        {
            get { return actionMessage44; }
            set { actionMessage44 = value; }
        }

        public string ActionMessage45
        {
            get { return actionMessage45; }
            set { actionMessage45 = value; }
        }

        public string ActionMessage46
        {
            get { return actionMessage46; }
            set { actionMessage46 = value; }
        }

        public string ActionMessage47
        {
            get { return actionMessage47; }
            set { actionMessage47 = value; }
        }

        /// <summary>
        /// This is the last entry in the Action run. The next group starts a separate numbering at
        /// 1.
        /// </summary>
        public string ActionMessage48
        {
            get { return actionMessage48; }
            set { actionMessage48 = value; }
        }

        /// <summary>
        /// This group runs from 1 to 31, with one backing field each. Its numbering is separate
        /// from the DpmDivide and DeviceCodeDivide groups, so QrDivideMessage1 and
        /// DpmDivideMessage1 hold different values.
        /// </summary>
        public string QrDivideMessage1
        {
            get { return qrDivideMessage1; }
            set { qrDivideMessage1 = value; }
        }

        public string QrDivideMessage2
        {
            get { return qrDivideMessage2; }
            set { qrDivideMessage2 = value; }
        }

        public string QrDivideMessage3
        {
            get { return qrDivideMessage3; }
            set { qrDivideMessage3 = value; }
        }

        public string QrDivideMessage4
        {
            get { return qrDivideMessage4; }
            set { qrDivideMessage4 = value; }
        }

        public string QrDivideMessage5
        {
            get { return qrDivideMessage5; }
            set { qrDivideMessage5 = value; }
        }

        public string QrDivideMessage6
        {
            get { return qrDivideMessage6; }
            set { qrDivideMessage6 = value; }
        }

        public string QrDivideMessage7
        {
            get { return qrDivideMessage7; }
            set { qrDivideMessage7 = value; }
        }

        public string QrDivideMessage8
        {
            get { return qrDivideMessage8; }
            set { qrDivideMessage8 = value; }
        }

        public string QrDivideMessage9
        {
            get { return qrDivideMessage9; }
            set { qrDivideMessage9 = value; }
        }

        public string QrDivideMessage10
        {
            get { return qrDivideMessage10; }
            set { qrDivideMessage10 = value; }
        }

        public string QrDivideMessage11
        {
            get { return qrDivideMessage11; }
            set { qrDivideMessage11 = value; }
        }

        /// <summary>
        /// A read returns the stored reference without copying it. This is harmless because strings
        /// cannot be changed in place.
        /// </summary>
        public string QrDivideMessage12
        {
            get { return qrDivideMessage12; }
            set { qrDivideMessage12 = value; }
        }

        public string QrDivideMessage13
        {
            get { return qrDivideMessage13; }
            set { qrDivideMessage13 = value; }
        }

        public string QrDivideMessage14
        {
            get { return qrDivideMessage14; }
            set { qrDivideMessage14 = value; }
        }

        public string QrDivideMessage15
        {
            get { return qrDivideMessage15; }
            set { qrDivideMessage15 = value; }
        }

        public string QrDivideMessage16
        {
            get { return qrDivideMessage16; }
            set { qrDivideMessage16 = value; }
        }

        public string QrDivideMessage17
        {
            get { return qrDivideMessage17; }
            set { qrDivideMessage17 = value; }
        }

        public string QrDivideMessage18
        {
            get { return qrDivideMessage18; }
            set { qrDivideMessage18 = value; }
        }

        public string QrDivideMessage19
        {
            get { return qrDivideMessage19; }
            set { qrDivideMessage19 = value; }
        }

        public string QrDivideMessage20
        {
            get { return qrDivideMessage20; }
            set { qrDivideMessage20 = value; }
        }

        public string QrDivideMessage21
        {
            get { return qrDivideMessage21; }
            set { qrDivideMessage21 = value; }
        }

        public string QrDivideMessage22
        {
            get { return qrDivideMessage22; }
            set { qrDivideMessage22 = value; }
        }

        public string QrDivideMessage23
        {
            get { return qrDivideMessage23; }
            set { qrDivideMessage23 = value; }
        }

        public string QrDivideMessage24
        {
            get { return qrDivideMessage24; }
            set { qrDivideMessage24 = value; }
        }

        public string QrDivideMessage25
        {
            get { return qrDivideMessage25; }
            set { qrDivideMessage25 = value; }
        }

        public string QrDivideMessage26
        {
            get { return qrDivideMessage26; }
            set { qrDivideMessage26 = value; }
        }

        public string QrDivideMessage27
        {
            get { return qrDivideMessage27; }
            set { qrDivideMessage27 = value; }
        }

        public string QrDivideMessage28
        {
            get { return qrDivideMessage28; }
            set { qrDivideMessage28 = value; }
        }

        public string QrDivideMessage29
        {
            get { return qrDivideMessage29; }
            set { qrDivideMessage29 = value; }
        }
        /// <summary>
        /// No blank line separates this property from the one above, but it is still a separate
        /// member with its own field and the same pass-through behaviour.
        /// </summary>
        public string QrDivideMessage30
        {
            get { return qrDivideMessage30; }
            set { qrDivideMessage30 = value; }
        }

        public string QrDivideMessage31
        {
            get { return qrDivideMessage31; }
            set { qrDivideMessage31 = value; }
        }

        /// <summary>
        /// This group holds seven texts. Each setter stores only its own field and does not touch
        /// the QrDivide or DeviceCodeDivide values of the same index.
        /// </summary>
        public string DpmDivideMessage1
        {
            get { return dpmDivideMessage1; }
            set { dpmDivideMessage1 = value; }
        }

        public string DpmDivideMessage2
        {
            get { return dpmDivideMessage2; }
            set { dpmDivideMessage2 = value; }
        }

        public string DpmDivideMessage3
        {
            get { return dpmDivideMessage3; }
            set { dpmDivideMessage3 = value; }
        }

        public string DpmDivideMessage4
        {
            get { return dpmDivideMessage4; }
            set { dpmDivideMessage4 = value; }
        }

        public string DpmDivideMessage5
        {
            get { return dpmDivideMessage5; }
            set { dpmDivideMessage5 = value; }
        }

        public string DpmDivideMessage6
        {
            get { return dpmDivideMessage6; }
            set { dpmDivideMessage6 = value; }
        }

        public string DpmDivideMessage7
        {
            get { return dpmDivideMessage7; }
            set { dpmDivideMessage7 = value; }
        }

        /// <summary>
        /// The CustomMaster group runs from 1 to 42. Each index pairs with exactly one field, for
        /// example CustomMasterMessage12 with customMasterMessage12.
        /// </summary>
        public string CustomMasterMessage1
        {
            get { return customMasterMessage1; }
            set { customMasterMessage1 = value; }
        }

        public string CustomMasterMessage2
        {
            get { return customMasterMessage2; }
            set { customMasterMessage2 = value; }
        }

        public string CustomMasterMessage3
        {
            get { return customMasterMessage3; }
            set { customMasterMessage3 = value; }
        }

        public string CustomMasterMessage4
        {
            get { return customMasterMessage4; }
            set { customMasterMessage4 = value; }
        }

        public string CustomMasterMessage5
        {
            get { return customMasterMessage5; }
            set { customMasterMessage5 = value; }
        }

        public string CustomMasterMessage6
        {
            get { return customMasterMessage6; }
            set { customMasterMessage6 = value; }
        }

        public string CustomMasterMessage7
        {
            get { return customMasterMessage7; }
            set { customMasterMessage7 = value; }
        }

        public string CustomMasterMessage8
        {
            get { return customMasterMessage8; }
            set { customMasterMessage8 = value; }
        }

        public string CustomMasterMessage9
        {
            get { return customMasterMessage9; }
            set { customMasterMessage9 = value; }
        }

        public string CustomMasterMessage10
        {
            get { return customMasterMessage10; }
            set { customMasterMessage10 = value; }
        }

        public string CustomMasterMessage11
        {
            get { return customMasterMessage11; }
            set { customMasterMessage11 = value; }
        }
        
        /// <summary>
        /// Assigning null here is accepted and later read back as null, like any other property in
        /// this class.
        /// </summary>
        public string CustomMasterMessage12
        {
            get { return customMasterMessage12; }
            set { customMasterMessage12 = value; }
        }

        public string CustomMasterMessage13
        {
            get { return customMasterMessage13; }
            set { customMasterMessage13 = value; }
        }

        public string CustomMasterMessage14
        {
            get { return customMasterMessage14; }
            set { customMasterMessage14 = value; }
        }

        public string CustomMasterMessage15
        {
            get { return customMasterMessage15; }
            set { customMasterMessage15 = value; }
        }

        public string CustomMasterMessage16
        {
            get { return customMasterMessage16; }
            set { customMasterMessage16 = value; }
        }

        public string CustomMasterMessage17
        {
            get { return customMasterMessage17; }
            set { customMasterMessage17 = value; }
        }

        public string CustomMasterMessage18
        {
            get { return customMasterMessage18; }
            set { customMasterMessage18 = value; }
        }

        public string CustomMasterMessage19
        {
            get { return customMasterMessage19; }
            set { customMasterMessage19 = value; }
        }

        public string CustomMasterMessage20
        {
            get { return customMasterMessage20; }
            set { customMasterMessage20 = value; }
        }
        /// <summary>
        /// This property sits directly after CustomMasterMessage20 with no blank line, but it
        /// follows the same one-field mapping.
        /// </summary>
        public string CustomMasterMessage21
        {
            get { return customMasterMessage21; }
            set { customMasterMessage21 = value; }
        }

        public string CustomMasterMessage22
        {
            get { return customMasterMessage22; }
            set { customMasterMessage22 = value; }
        }

        public string CustomMasterMessage23
        {
            get { return customMasterMessage23; }
            set { customMasterMessage23 = value; }
        }

        public string CustomMasterMessage24
        {
            get { return customMasterMessage24; }
            set { customMasterMessage24 = value; }
        }

        public string CustomMasterMessage25
        {
            get { return customMasterMessage25; }
            set { customMasterMessage25 = value; }
        }

        public string CustomMasterMessage26
        {
            get { return customMasterMessage26; }
            set { customMasterMessage26 = value; }
        }

        public string CustomMasterMessage27
        {
            get { return customMasterMessage27; }
            set { customMasterMessage27 = value; }
        }

        public string CustomMasterMessage28
        {
            get { return customMasterMessage28; }
            set { customMasterMessage28 = value; }
        }

        public string CustomMasterMessage29
        {
            get { return customMasterMessage29; }
            set { customMasterMessage29 = value; }
        }

        public string CustomMasterMessage30
        {
            get { return customMasterMessage30; }
            set { customMasterMessage30 = value; }
        }

        /// <summary>
        /// Repeated reads return the same reference until the next assignment, so comparing two
        /// reads by reference gives true when there is no write in between.
        /// </summary>
        public string CustomMasterMessage31
        {
            get { return customMasterMessage31; }
            set { customMasterMessage31 = value; }
        }

        public string CustomMasterMessage32
        {
            get { return customMasterMessage32; }
            set { customMasterMessage32 = value; }
        }

        public string CustomMasterMessage33
        {
            get { return customMasterMessage33; }
            set { customMasterMessage33 = value; }
        }

        public string CustomMasterMessage34
        {
            get { return customMasterMessage34; }
            set { customMasterMessage34 = value; }
        }

        public string CustomMasterMessage35
        {
            get { return customMasterMessage35; }
            set { customMasterMessage35 = value; }
        }

        public string CustomMasterMessage36
        {
            get { return customMasterMessage36; }
            set { customMasterMessage36 = value; }
        }

        public string CustomMasterMessage37
        {
            get { return customMasterMessage37; }
            set { customMasterMessage37 = value; }
        }

        public string CustomMasterMessage38
        {
            get { return customMasterMessage38; }
            set { customMasterMessage38 = value; }
        }

        public string CustomMasterMessage39
        {
            get { return customMasterMessage39; }
            set { customMasterMessage39 = value; }
        }

        public string CustomMasterMessage40
        {
            get { return customMasterMessage40; }
            set { customMasterMessage40 = value; }
        }

        public string CustomMasterMessage41
        {
            get { return customMasterMessage41; }
            set { customMasterMessage41 = value; }
        }

        /// <summary>
        /// This is the last entry in the CustomMaster run. The accessors that follow start a new
        /// group with its own numbering.
        /// </summary>
        public string CustomMasterMessage42
        {
            get { return customMasterMessage42; }
            set { customMasterMessage42 = value; }
        }

        
        /// <summary>
        /// The DeviceCodeDivide group runs from 1 to 12. Each property is independent, so nothing
        /// keeps it in step with the QrDivide or DpmDivide texts of the same index.
        /// </summary>
        public string DeviceCodeDivideMessage1
        {
            get { return deviceCodeDivideMessage1; }
            set { deviceCodeDivideMessage1 = value; }
        }

        public string DeviceCodeDivideMessage2
        {
            get { return deviceCodeDivideMessage2; }
            set { deviceCodeDivideMessage2 = value; }
        }

        public string DeviceCodeDivideMessage3
        {
            get { return deviceCodeDivideMessage3; }
            set { deviceCodeDivideMessage3 = value; }
        }

        public string DeviceCodeDivideMessage4
        {
            get { return deviceCodeDivideMessage4; }
            set { deviceCodeDivideMessage4 = value; }
        }

        public string DeviceCodeDivideMessage5
        {
            get { return deviceCodeDivideMessage5; }
            set { deviceCodeDivideMessage5 = value; }
        }

        public string DeviceCodeDivideMessage6
        {
            get { return deviceCodeDivideMessage6; }
            set { deviceCodeDivideMessage6 = value; }
        }

        public string DeviceCodeDivideMessage7
        {
            get { return deviceCodeDivideMessage7; }
            set { deviceCodeDivideMessage7 = value; }
        }

        public string DeviceCodeDivideMessage8
        {
            get { return deviceCodeDivideMessage8; }
            set { deviceCodeDivideMessage8 = value; }
        }

        /// <summary>
        /// The same pass-through rule holds: there is no validation on write and no side effect on
        /// read.
        /// </summary>
        public string DeviceCodeDivideMessage9
        {
            get { return deviceCodeDivideMessage9; }
            set { deviceCodeDivideMessage9 = value; }
        }

        public string DeviceCodeDivideMessage10
        {
            get { return deviceCodeDivideMessage10; }
            set { deviceCodeDivideMessage10 = value; }
        }

        public string DeviceCodeDivideMessage11
        {
            get { return deviceCodeDivideMessage11; }
            set { deviceCodeDivideMessage11 = value; }
        }

        public string DeviceCodeDivideMessage12
        {
            get { return deviceCodeDivideMessage12; }
            set { deviceCodeDivideMessage12 = value; }
        }

        /// <summary>
        /// The CheckVersion group holds three texts. These properties only store text; nothing in
        /// these accessors compares or checks versions.
        /// </summary>
        public string CheckVersionMessage1
        {
            get { return checkVersionMessage1; }
            set { checkVersionMessage1 = value; }
        }

        public string CheckVersionMessage2
        {
            get { return checkVersionMessage2; }
            set { checkVersionMessage2 = value; }
        }

        public string CheckVersionMessage3
        {
            get { return checkVersionMessage3; }
            set { checkVersionMessage3 = value; }
        }

        /// <summary>
        /// This Ver group starts its numbering at 3 and runs to 7. Each number maps to its own
        /// field, so LblVerMessage3 reads lblVerMessage3.
        /// </summary>
        public string LblVerMessage3
        {
            get { return lblVerMessage3; }
            set { lblVerMessage3 = value; }
        }

        public string LblVerMessage4
        {
            get { return lblVerMessage4; }
            set { lblVerMessage4 = value; }
        }

        public string LblVerMessage5
        {
            get { return lblVerMessage5; }
            set { lblVerMessage5 = value; }
        }

        public string LblVerMessage6
        {
            get { return lblVerMessage6; }
            set { lblVerMessage6 = value; }
        }

        public string LblVerMessage7
        {
            get { return lblVerMessage7; }
            set { lblVerMessage7 = value; }
        }

        /// <summary>
        /// This is a separate text with its own field, not built from the numbered LblVer messages.
        /// Assigning it leaves those five unchanged.
        /// </summary>
        public string LblVerLatestEdition
        {
            get { return lblVerLatestEdition; }
            set { lblVerLatestEdition = value; }
        }

        /// <summary>
        /// The SearchSort group holds three independent texts. Reading or writing them has no
        /// effect on any sort order, because the accessors only store and return the string.
        /// </summary>
        public string SearchSortMessage1
        {
            get { return searchSortMessage1; }
            set { searchSortMessage1 = value; }
        }

        public string SearchSortMessage2
        {
            get { return searchSortMessage2; }
            set { searchSortMessage2 = value; }
        }

        public string SearchSortMessage3
        {
            get { return searchSortMessage3; }
            set { searchSortMessage3 = value; }
        }

        /// <summary>
        /// The ChangeName group runs from 1 to 7. Each setter replaces only its own field, so
        /// renaming-related texts can be changed one by one without affecting the others.
        /// </summary>
        public string ChangeNameMessage1
        {
            get { return changeNameMessage1; }
            set { changeNameMessage1 = value; }
        }

        public string ChangeNameMessage2
        {
            get { return changeNameMessage2; }
            set { changeNameMessage2 = value; }
        }

        public string ChangeNameMessage3
        {
            get { return changeNameMessage3; }
            set { changeNameMessage3 = value; }
        }

        public string ChangeNameMessage4
        {
            get { return changeNameMessage4; }
            set { changeNameMessage4 = value; }
        }

        public string ChangeNameMessage5
        {
            get { return changeNameMessage5; }
            set { changeNameMessage5 = value; }
        }

        public string ChangeNameMessage6
        {
            get { return changeNameMessage6; }
            set { changeNameMessage6 = value; }
        }

        /// <summary>
        /// The behaviour is the same as the rest of the group: the last assignment wins, and null
        /// is kept.
        /// </summary>
        public string ChangeNameMessage7
        {
            get { return changeNameMessage7; }
            set { changeNameMessage7 = value; }
        }

        /// <summary>
        /// The PinSetting group runs from 1 to 7. These properties hold only text; no value here is
        /// compared against, checked or stored as a PIN.
        /// </summary>
        public string PinSettingMessage1
        {
            get { return pinSettingMessage1; }
            set { pinSettingMessage1 = value; }
        }

        public string PinSettingMessage2
        {
            get { return pinSettingMessage2; }
            set { pinSettingMessage2 = value; }
        }

        public string PinSettingMessage3
        {
            get { return pinSettingMessage3; }
            set { pinSettingMessage3 = value; }
        }

        public string PinSettingMessage4
        {
            get { return pinSettingMessage4; }
            set { pinSettingMessage4 = value; }
        }

        public string PinSettingMessage5
        {
            get { return pinSettingMessage5; }
            set { pinSettingMessage5 = value; }
        }

        public string PinSettingMessage6
        {
            get { return pinSettingMessage6; }
            set { pinSettingMessage6 = value; }
        }

        /// <summary>
        /// This is the final property of the class. Like every accessor above, it returns null
        /// until it is first assigned and afterwards returns the last string stored.
        /// </summary>
        public string PinSettingMessage7
        {
            get { return pinSettingMessage7; }
            set { pinSettingMessage7 = value; }
        }
    }
} 
