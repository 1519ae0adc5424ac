/*
 * Stores many independent user-interface strings, each as a read-write property backed by its own
 * private string field (declared in LanguageFile.cs) that the accessors read and write directly.
 * Every field starts as an empty string until a caller assigns its property. No property reads or changes another, so no call order
 * among them matters. Groups are told apart only by their name prefix and a numeric suffix, and
 * nothing here looks a value up by number.
 */
namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// A pure pass-through. The getter returns the stored reference unchanged. The setter
        /// overwrites it with no check, so null, an empty string or very long text are all stored
        /// as given. A second assignment simply replaces the first.
        /// </summary>
        public string PinSettingMessage8
        {
            get { return pinSettingMessage8; }
            // The assignment raises no event or notification. Anything that read the old text
            // keeps it until it reads this property again.
            set { pinSettingMessage8 = value; }
        }

        /// <summary>
        /// Works the same way as PinSettingMessage8. The two share nothing, so setting one never
        /// changes the other.
        /// </summary>
        public string PinSettingMessage9
        {
            get { return pinSettingMessage9; }
            set { pinSettingMessage9 = value; }
        }

        public string PinSettingMessage10
        {
            get { return pinSettingMessage10; }
            set { pinSettingMessage10 = value; }
        }

        public string PinSettingMessage11
        {
            get { return pinSettingMessage11; }
            set { pinSettingMessage11 = value; }
        }

        public string PinSettingMessage12
        {
            get { return pinSettingMessage12; }
            set { pinSettingMessage12 = value; }
        }

        public string PinSettingMessage13
        {
            get { return pinSettingMessage13; }
            set { pinSettingMessage13 = value; }
        }

        public string PinSettingMessage14
        {
            get { return pinSettingMessage14; }
            set { pinSettingMessage14 = value; }
        }

        public string PinSettingMessage15
        {
            get { return pinSettingMessage15; }
            set { pinSettingMessage15 = value; }
        }

        public string PinSettingMessage16
        {
            get { return pinSettingMessage16; }
            set { pinSettingMessage16 = value; }
        }

        public string PinSettingMessage17
        {
            get { return pinSettingMessage17; }
            set { pinSettingMessage17 = value; }
        }

        public string PinSettingMessage18
        {
            get { return pinSettingMessage18; }
            set { pinSettingMessage18 = value; }
        }

        public string PinSettingMessage19
        {
            get { return pinSettingMessage19; }
            set { pinSettingMessage19 = value; }
        }

        public string PinSettingMessage20
        {
            get { return pinSettingMessage20; }
            set { pinSettingMessage20 = value; }
        }

        public string PinSettingMessage21
        {
            get { return pinSettingMessage21; }
            set { pinSettingMessage21 = value; }
        }

        public string PinSettingMessage22
        {
            get { return pinSettingMessage22; }
            set { pinSettingMessage22 = value; }
        }

        public string PinSettingMessage23
        {
            get { return pinSettingMessage23; }
            set { pinSettingMessage23 = value; }
        }

        public string PinSettingMessage24
        {
            get { return pinSettingMessage24; }
            set { pinSettingMessage24 = value; }
        }

        public string PinSettingMessage25
        {
            get { return pinSettingMessage25; }
            set { pinSettingMessage25 = value; }
        }

        public string PinSettingMessage26
        {
            get { return pinSettingMessage26; }
            set { pinSettingMessage26 = value; }
        }

        public string PinSettingMessage27
        {
            get { return pinSettingMessage27; }
            set { pinSettingMessage27 = value; }
        }

        public string PinSettingMessage28
        {
            get { return pinSettingMessage28; }
            set { pinSettingMessage28 = value; }
        }

        public string PinSettingMessage29
        {
            get { return pinSettingMessage29; }
            set { pinSettingMessage29 = value; }
        }

        public string PinSettingMessage30
        {
            get { return pinSettingMessage30; }
            set { pinSettingMessage30 = value; }
        }

        public string PinSettingMessage31
        {
            get { return pinSettingMessage31; }
            set { pinSettingMessage31 = value; }
        }

        public string PinSettingMessage32
        {
            get { return pinSettingMessage32; }
            set { pinSettingMessage32 = value; }
        }

        public string PinSettingMessage33
        {
            get { return pinSettingMessage33; }
            set { pinSettingMessage33 = value; }
        }

        public string PinSettingMessage34
        {
            get { return pinSettingMessage34; }
            set { pinSettingMessage34 = value; }
        }

        public string PinSettingMessage35
        {
            get { return pinSettingMessage35; }
            set { pinSettingMessage35 = value; }
        }

        public string PinSettingMessage36
        {
            get { return pinSettingMessage36; }
            set { pinSettingMessage36 = value; }
        }

        public string PinSettingMessage37
        {
            get { return pinSettingMessage37; }
            set { pinSettingMessage37 = value; }
        }

        public string PinSettingMessage38
        {
            get { return pinSettingMessage38; }
            set { pinSettingMessage38 = value; }
        }

        public string PinSettingMessage39
        {
            get { return pinSettingMessage39; }
            set { pinSettingMessage39 = value; }
        }

        public string PinSettingMessage40
        {
            get { return pinSettingMessage40; }
            set { pinSettingMessage40 = value; }
        }

        public string PinSettingMessage41
        {
            get { return pinSettingMessage41; }
            set { pinSettingMessage41 = value; }
        }

        /// <summary>
        /// The getter returns whatever was last assigned, with no fallback text. An unassigned
        /// value therefore comes back as null rather than as an empty string.
        /// </summary>
        public string LblReadOnlyCommonGrammarMessage
        {
            get { return lblReadOnlyCommonGrammarMessage; }
            set { lblReadOnlyCommonGrammarMessage = value; }
        }

        /// <summary>
        /// Assigning the same text twice leaves the same value as assigning it once. The setter
        /// keeps no count or history.
        /// </summary>
        public string VoiceSettingMessage1
        {
            get { return voiceSettingMessage1; }
            set { voiceSettingMessage1 = value; }
        }

        public string VoiceSettingMessage2
        {
            get { return voiceSettingMessage2; }
            set { voiceSettingMessage2 = value; }
        }

        public string VoiceSettingMessage3
        {
            get { return voiceSettingMessage3; }
            set { voiceSettingMessage3 = value; }
        }

        public string VoiceSettingMessage4
        {
            get { return voiceSettingMessage4; }
            set { voiceSettingMessage4 = value; }
        }

        public string VoiceSettingMessage5
        {
            get { return voiceSettingMessage5; }
            set { voiceSettingMessage5 = value; }
        }

        public string VoiceSettingMessage6
        {
            get { return voiceSettingMessage6; }
            set { voiceSettingMessage6 = value; }
        }

        public string VoiceSettingMessage7
        {
            get { return voiceSettingMessage7; }
            set { voiceSettingMessage7 = value; }
        }

        public string VoiceSettingMessage8
        {
            get { return voiceSettingMessage8; }
            set { voiceSettingMessage8 = value; }
        }

        public string VoiceSettingMessage9
        {
            get { return voiceSettingMessage9; }
            set { voiceSettingMessage9 = value; }
        }

        public string VoiceSettingMessage10
        {
            get { return voiceSettingMessage10; }
            set { voiceSettingMessage10 = value; }
        }

        public string VoiceSettingMessage11
        {
            get { return voiceSettingMessage11; }
            set { voiceSettingMessage11 = value; }
        }

        public string VoiceSettingMessage12
        {
            get { return voiceSettingMessage12; }
            set { voiceSettingMessage12 = value; }
        }

        public string VoiceSettingMessage13
        {
            get { return voiceSettingMessage13; }
            set { voiceSettingMessage13 = value; }
        }

        public string VoiceSettingMessage14
        {
            get { return voiceSettingMessage14; }
            set { voiceSettingMessage14 = value; }
        }

        public string VoiceSettingMessage15
        {
            get { return voiceSettingMessage15; }
            set { voiceSettingMessage15 = value; }
        }

        public string VoiceSettingMessage16
        {
            get { return voiceSettingMessage16; }
            set { voiceSettingMessage16 = value; }
        }

        public string VoiceSettingMessage17
        {
            get { return voiceSettingMessage17; }
            set { voiceSettingMessage17 = value; }
        }

        public string VoiceSettingMessage18
        {
            get { return voiceSettingMessage18; }
            set { voiceSettingMessage18 = value; }
        }

        public string VoiceSettingMessage19
        {
            get { return voiceSettingMessage19; }
            set { voiceSettingMessage19 = value; }
        }

        public string VoiceSettingMessage20
        {
            get { return voiceSettingMessage20; }
            set { voiceSettingMessage20 = value; }
        }

        public string VoiceSettingMessage21
        {
            get { return voiceSettingMessage21; }
            set { voiceSettingMessage21 = value; }
        }

        public string VoiceSettingMessage22
        {
            get { return voiceSettingMessage22; }
            set { voiceSettingMessage22 = value; }
        }

        public string VoiceSettingMessage23
        {
            get { return voiceSettingMessage23; }
            set { voiceSettingMessage23 = value; }
        }

        public string VoiceSettingMessage24
        {
            get { return voiceSettingMessage24; }
            set { voiceSettingMessage24 = value; }
        }

        public string VoiceSettingMessage25
        {
            get { return voiceSettingMessage25; }
            set { voiceSettingMessage25 = value; }
        }

        public string VoiceSettingMessage26
        {
            get { return voiceSettingMessage26; }
            set { voiceSettingMessage26 = value; }
        }

        public string VoiceSettingMessage27
        {
            get { return voiceSettingMessage27; }
            set { voiceSettingMessage27 = value; }
        }

        public string VoiceSettingMessage28
        {
            get { return voiceSettingMessage28; }
            set { voiceSettingMessage28 = value; }
        }

        /// <summary>
        /// Returns the stored text exactly as assigned. Surrounding whitespace or line breaks in
        /// the assigned string are kept, because neither accessor trims or changes the value.
        /// </summary>
        public string AutoNumberingMessage1
        {
            get { return autoNumberingMessage1; }
            set { autoNumberingMessage1 = value; }
        }

        public string AutoNumberingMessage2
        {
            get { return autoNumberingMessage2; }
            set { autoNumberingMessage2 = value; }
        }

        public string AutoNumberingMessage3
        {
            get { return autoNumberingMessage3; }
            set { autoNumberingMessage3 = value; }
        }

        public string AutoNumberingMessage4
        {
            get { return autoNumberingMessage4; }
            set { autoNumberingMessage4 = value; }
        }

        public string AutoNumberingMessage5
        {
            get { return autoNumberingMessage5; }
            set { autoNumberingMessage5 = value; }
        }

        public string AutoNumberingMessage6
        {
            get { return autoNumberingMessage6; }
            set { autoNumberingMessage6 = value; }
        }

        public string AutoNumberingMessage7
        {
            get { return autoNumberingMessage7; }
            set { autoNumberingMessage7 = value; }
        }

        public string AutoNumberingMessage8
        {
            get { return autoNumberingMessage8; }
            set { autoNumberingMessage8 = value; }
        }

        public string AutoNumberingMessage9
        {
            get { return autoNumberingMessage9; }
            set { autoNumberingMessage9 = value; }
        }

        public string AutoNumberingMessage10
        {
            get { return autoNumberingMessage10; }
            set { autoNumberingMessage10 = value; }
        }

        public string AutoNumberingMessage11
        {
            get { return autoNumberingMessage11; }
            set { autoNumberingMessage11 = value; }
        }

        public string AutoNumberingMessage12
        {
            get { return autoNumberingMessage12; }
            set { autoNumberingMessage12 = value; }
        }

        public string AutoNumberingMessage13
        {
            get { return autoNumberingMessage13; }
            set { autoNumberingMessage13 = value; }
        }

        public string AutoNumberingMessage14
        {
            get { return autoNumberingMessage14; }
            set { autoNumberingMessage14 = value; }
        }

        public string AutoNumberingMessage15
        {
            get { return autoNumberingMessage15; }
            set { autoNumberingMessage15 = value; }
        }

        public string AutoNumberingMessage16
        {
            get { return autoNumberingMessage16; }
            set { autoNumberingMessage16 = value; }
        }

        public string AutoNumberingMessage17
        {
            get { return autoNumberingMessage17; }
            set { autoNumberingMessage17 = value; }
        }

        public string AutoNumberingMessage18
        {
            get { return autoNumberingMessage18; }
            set { autoNumberingMessage18 = value; }
        }

        public string AutoNumberingMessage19
        {
            get { return autoNumberingMessage19; }
            set { autoNumberingMessage19 = value; }
        }

        public string AutoNumberingMessage20
        {
            get { return autoNumberingMessage20; }
            set { autoNumberingMessage20 = value; }
        }

        public string AutoNumberingMessage21
        {
            get { return autoNumberingMessage21; }
            set { autoNumberingMessage21 = value; }
        }

        public string AutoNumberingMessage22
        {
            get { return autoNumberingMessage22; }
            set { autoNumberingMessage22 = value; }
        }

        public string AutoNumberingMessage23
        {
            get { return autoNumberingMessage23; }
            set { autoNumberingMessage23 = value; }
        }

        public string AutoNumberingMessage24
        {
            get { return autoNumberingMessage24; }
            set { autoNumberingMessage24 = value; }
        }

        public string AutoNumberingMessage25
        {
            get { return autoNumberingMessage25; }
            set { autoNumberingMessage25 = value; }
        }

        public string AutoNumberingMessage26
        {
            get { return autoNumberingMessage26; }
            set { autoNumberingMessage26 = value; }
        }

        public string AutoNumberingMessage27
        {
            get { return autoNumberingMessage27; }
            set { autoNumberingMessage27 = value; }
        }

        public string AutoNumberingMessage28
        {
            get { return autoNumberingMessage28; }
            set { autoNumberingMessage28 = value; }
        }

        public string AutoNumberingMessage29
        {
            get { return autoNumberingMessage29; }
            set { autoNumberingMessage29 = value; }
        }

        public string AutoNumberingMessage30
        {
            get { return autoNumberingMessage30; }
            set { autoNumberingMessage30 = value; }
        }

        public string AutoNumberingMessage31
        {
            get { return autoNumberingMessage31; }
            set { autoNumberingMessage31 = value; }
        }

        public string AutoNumberingMessage32
        {
            get { return autoNumberingMessage32; }
            set { autoNumberingMessage32 = value; }
        }

        public string AutoNumberingMessage33
        {
            get { return autoNumberingMessage33; }
            set { autoNumberingMessage33 = value; }
        }

        public string AutoNumberingMessage34
        {
            get { return autoNumberingMessage34; }
            set { autoNumberingMessage34 = value; }
        }

        public string AutoNumberingMessage35
        {
            get { return autoNumberingMessage35; }
            set { autoNumberingMessage35 = value; }
        }

        public string AutoNumberingMessage36
        {
            get { return autoNumberingMessage36; }
            set { autoNumberingMessage36 = value; }
        }

        public string AutoNumberingMessage37
        {
            get { return autoNumberingMessage37; }
            set { autoNumberingMessage37 = value; }
        }

        public string AutoNumberingMessage38
        {
            get { return autoNumberingMessage38; }
            set { autoNumberingMessage38 = value; }
        }

        public string AutoNumberingMessage39
        {
            get { return autoNumberingMessage39; }
            set { autoNumberingMessage39 = value; }
        }

        public string AutoNumberingMessage40
        {
            get { return autoNumberingMessage40; }
            set { autoNumberingMessage40 = value; }
        }

        public string AutoNumberingMessage41
        {
            get { return autoNumberingMessage41; }
            set { autoNumberingMessage41 = value; }
        }

        public string AutoNumberingMessage42
        {
            get { return autoNumberingMessage42; }
            set { autoNumberingMessage42 = value; }
        }

        public string AutoNumberingMessage43
        {
            get { return autoNumberingMessage43; }
            set { autoNumberingMessage43 = value; }
        }


        public string AutoNumberingMessage44
        {
            get { return autoNumberingMessage44; }
            set { autoNumberingMessage44 = value; }
        }

        public string AutoNumberingMessage45
        {
            get { return autoNumberingMessage45; }
            set { autoNumberingMessage45 = value; }
        }

        public string AutoNumberingMessage46
        {
            get { return autoNumberingMessage46; }
            set { autoNumberingMessage46 = value; }
        }

        public string AutoNumberingMessage47
        {
            get { return autoNumberingMessage47; }
            set { autoNumberingMessage47 = value; }
        }

        public string AutoNumberingMessage48
        {
            get { return autoNumberingMessage48; }
            set { autoNumberingMessage48 = value; }
        }

        public string AutoNumberingMessage49
        {
            get { return autoNumberingMessage49; }
            set { autoNumberingMessage49 = value; }
        }

        public string AutoNumberingMessage50
        {
            get { return autoNumberingMessage50; }
            set { autoNumberingMessage50 = value; }
        }

        public string AutoNumberingMessage51
        {
            get { return autoNumberingMessage51; }
            set { autoNumberingMessage51 = value; }
        }

        public string AutoNumberingMessage52
        {
            get { return autoNumberingMessage52; }
            set { autoNumberingMessage52 = value; }
        }

        public string AutoNumberingMessage53
        {
            get { return autoNumberingMessage53; }
            set { autoNumberingMessage53 = value; }
        }

        public string AutoNumberingMessage54
        {
            get { return autoNumberingMessage54; }
            set { autoNumberingMessage54 = value; }
        }

        /// <summary>
        /// Reading before any assignment yields null. A caller that shows this text directly in a
        /// WPF or Windows Forms control gets a blank label rather than an exception.
        /// </summary>
        public string NumCheckMessage1
        {
            get { return numCheckMessage1; }
            set { numCheckMessage1 = value; }
        }

        public string NumCheckMessage2
        {
            get { return numCheckMessage2; }
            set { numCheckMessage2 = value; }
        }

        public string NumCheckMessage3
        {
            get { return numCheckMessage3; }
            set { numCheckMessage3 = value; }
        }

        public string NumCheckMessage4
        {
            get { return numCheckMessage4; }
            set { numCheckMessage4 = value; }
        }

        public string NumCheckMessage5
        {
            get { return numCheckMessage5; }
            set { numCheckMessage5 = value; }
        }

        public string NumCheckMessage6
        {
            get { return numCheckMessage6; }
            set { numCheckMessage6 = value; }
        }

        public string NumCheckMessage7
        {
            get { return numCheckMessage7; }
            set { numCheckMessage7 = value; }
        }

        public string NumCheckMessage8
        {
            get { return numCheckMessage8; }
            set { numCheckMessage8 = value; }
        }

        public string NumCheckMessage9
        {
            get { return numCheckMessage9; }
            set { numCheckMessage9 = value; }
        }

        public string NumCheckMessage10
        {
            get { return numCheckMessage10; }
            set { numCheckMessage10 = value; }
        }

        public string NumCheckMessage11
        {
            get { return numCheckMessage11; }
            set { numCheckMessage11 = value; }
        }

        public string NumCheckMessage12
        {
            get { return numCheckMessage12; }
            set { numCheckMessage12 = value; }
        }

        public string NumCheckMessage13
        {
            get { return numCheckMessage13; }
            set { numCheckMessage13 = value; }
        }

        public string NumCheckMessage14
        {
            get { return numCheckMessage14; }
            set { numCheckMessage14 = value; }
        }

        public string NumCheckMessage15
        {
            get { return numCheckMessage15; }
            set { numCheckMessage15 = value; }
        }

        public string NumCheckMessage16
        {
            get { return numCheckMessage16; }
            set { numCheckMessage16 = value; }
        }

        public string NumCheckMessage17
        {
            get { return numCheckMessage17; }
            set { numCheckMessage17 = value; }
        }

        public string NumCheckMessage18
        {
            get { return numCheckMessage18; }
            set { numCheckMessage18 = value; }
        }

        public string NumCheckMessage20
        {
            get { return numCheckMessage20; }
            set { numCheckMessage20 = value; }
        }

        /// <summary>
        /// No caching or lazy loading takes place. The getter returns the field directly, so the
        /// cost of a read does not depend on how often it is called.
        /// </summary>
        public string TableSettingMessage1
        {
            get { return tableSettingMessage1; }
            set { tableSettingMessage1 = value; }
        }

        public string TableSettingMessage2
        {
            get { return tableSettingMessage2; }
            set { tableSettingMessage2 = value; }
        }

        public string TableSettingMessage3
        {
            get { return tableSettingMessage3; }
            set { tableSettingMessage3 = value; }
        }

        public string TableSettingMessage4
        {
            get { return tableSettingMessage4; }
            set { tableSettingMessage4 = value; }
        }

        public string TableSettingMessage5
        {
            get { return tableSettingMessage5; }
            set { tableSettingMessage5 = value; }
        }

        public string TableSettingMessage6
        {
            get { return tableSettingMessage6; }
            set { tableSettingMessage6 = value; }
        }

        public string TableSettingMessage7
        {
            get { return tableSettingMessage7; }
            set { tableSettingMessage7 = value; }
        }

        public string TableSettingMessage8
        {
            get { return tableSettingMessage8; }
            set { tableSettingMessage8 = value; }
        }

        public string TableSettingMessage9
        {
            get { return tableSettingMessage9; }
            set { tableSettingMessage9 = value; }
        }

        public string TableSettingMessage10
        {
            get { return tableSettingMessage10; }
            set { tableSettingMessage10 = value; }
        }

        public string TableSettingMessage11
        {
            get { return tableSettingMessage11; }
            set { tableSettingMessage11 = value; }
        }

        public string TableSettingMessage12
        {
            get { return tableSettingMessage12; }
            set { tableSettingMessage12 = value; }
        }

        /// <summary>
        /// Stored text is not encoded or escaped on the way in or out. Characters with special
        /// meaning to a later consumer pass through untouched.
        /// </summary>
        public string CreateQRCodeMessage1
        {
            get { return createQRCodeMessage1; }
            set { createQRCodeMessage1 = value; }
        }

        public string CreateQRCodeMessage2
        {
            get { return createQRCodeMessage2; }
            set { createQRCodeMessage2 = value; }
        }

        public string CreateQRCodeMessage3
        {
            get { return createQRCodeMessage3; }
            set { createQRCodeMessage3 = value; }
        }

        public string CreateQRCodeMessage4
        {
            get { return createQRCodeMessage4; }
            set { createQRCodeMessage4 = value; }
        }

        public string CreateQRCodeMessage5
        {
            get { return createQRCodeMessage5; }
            set { createQRCodeMessage5 = value; }
        }

        public string CreateQRCodeMessage6
        {
            get { return createQRCodeMessage6; }
            set { createQRCodeMessage6 = value; }
        }

        public string CreateQRCodeMessage7
        {
            get { return createQRCodeMessage7; }
            set { createQRCodeMessage7 = value; }
        }

        public string CreateQRCodeMessage8
        {
            get { return createQRCodeMessage8; }
            set { createQRCodeMessage8 = value; }
        }

        public string CreateQRCodeMessage9
        {
            get { return createQRCodeMessage9; }
            set { createQRCodeMessage9 = value; }
        }

        public string CreateQRCodeMessage10
        {
            get { return createQRCodeMessage10; }
            set { createQRCodeMessage10 = value; }
        }

        public string CreateQRCodeMessage11
        {
            get { return createQRCodeMessage11; }
            set { createQRCodeMessage11 = value; }
        }

        public string CreateQRCodeMessage12
        {
            get { return createQRCodeMessage12; }
            set { createQRCodeMessage12 = value; }
        }

        public string CreateQRCodeMessage13
        {
            get { return createQRCodeMessage13; }
            set { createQRCodeMessage13 = value; }
        }

        public string CreateQRCodeMessage14
        {
            get { return createQRCodeMessage14; }
            set { createQRCodeMessage14 = value; }
        }

        public string CreateQRCodeMessage15
        {
            get { return createQRCodeMessage15; }
            set { createQRCodeMessage15 = value; }
        }

        public string CreateQRCodeMessage16
        {
            get { return createQRCodeMessage16; }
            set { createQRCodeMessage16 = value; }
        }

        public string CreateQRCodeMessage17
        {
            get { return createQRCodeMessage17; }
            set { createQRCodeMessage17 = value; }
        }

        /// <summary>
        /// Returns the last assigned reference. If no assignment happened on this instance, the
        /// result is null even when another instance holds text for the same property.
        /// </summary>
        public string BinderMessage1
        {
            get { return binderMessage1; }
            set { binderMessage1 = value; }
        }

        public string BinderMessage2
        {
            get { return binderMessage2; }
            set { binderMessage2 = value; }
        }

        public string BinderMessage3
        {
            get { return binderMessage3; }
            set { binderMessage3 = value; }
        }

        public string BinderMessage4
        {
            get { return binderMessage4; }
            set { binderMessage4 = value; }
        }

        public string BinderMessage5
        {
            get { return binderMessage5; }
            set { binderMessage5 = value; }
        }

        public string BinderMessage6
        {
            get { return binderMessage6; }
            set { binderMessage6 = value; }
        }

        public string BinderMessage7
        {
            get { return binderMessage7; }
            set { binderMessage7 = value; }
        }

        public string BinderMessage8
        {
            get { return binderMessage8; }
            set { binderMessage8 = value; }
        }

        /// <summary>
        /// The setter does not compare the new value with the old one. Every assignment overwrites,
        /// even when the text is identical.
        /// </summary>
        public string ReferenceClusterMessage1
        {
            get { return referenceClusterMessage1; }
            set { referenceClusterMessage1 = value; }
        }

        public string ReferenceClusterMessage2
        {
            get { return referenceClusterMessage2; }
            set { referenceClusterMessage2 = value; }
        }

        public string ReferenceClusterMessage3
        {
            get { return referenceClusterMessage3; }
            set { referenceClusterMessage3 = value; }
        }

        public string ReferenceClusterMessage4
        {
            get { return referenceClusterMessage4; }
            set { referenceClusterMessage4 = value; }
        }

        public string ReferenceClusterMessage5
        {
            get { return referenceClusterMessage5; }
            set { referenceClusterMessage5 = value; }
        }

        public string ReferenceClusterMessage6
        {
            get { return referenceClusterMessage6; }
            set { referenceClusterMessage6 = value; }
        }

        public string ReferenceClusterMessage7
        {
            get { return referenceClusterMessage7; }
            set { referenceClusterMessage7 = value; }
        }

        public string ReferenceClusterMessage8
        {
            get { return referenceClusterMessage8; }
            set { referenceClusterMessage8 = value; }
        }

        public string ReferenceClusterMessage9
        {
            get { return referenceClusterMessage9; }
            set { referenceClusterMessage9 = value; }
        }

        public string ReferenceClusterMessage10
        {
            get { return referenceClusterMessage10; }
            set { referenceClusterMessage10 = value; }
        }

        public string ReferenceClusterMessage11
        {
            get { return referenceClusterMessage11; }
            set { referenceClusterMessage11 = value; }
        }

        public string ReferenceClusterMessage12
        {
            get { return referenceClusterMessage12; }
            set { referenceClusterMessage12 = value; }
        }

        public string ReferenceClusterMessage13
        {
            get { return referenceClusterMessage13; }
            set { referenceClusterMessage13 = value; }
        }

        public string ReferenceClusterMessage14
        {
            get { return referenceClusterMessage14; }
            set { referenceClusterMessage14 = value; }
        }

        public string ReferenceClusterMessage15
        {
            get { return referenceClusterMessage15; }
            set { referenceClusterMessage15 = value; }
        }

        public string ReferenceClusterMessage16
        {
            get { return referenceClusterMessage16; }
            set { referenceClusterMessage16 = value; }
        }

        public string ReferenceClusterMessage17
        {
            get { return referenceClusterMessage17; }
            set { referenceClusterMessage17 = value; }
        }

        public string ReferenceClusterMessage18
        {
            get { return referenceClusterMessage18; }
            set { referenceClusterMessage18 = value; }
        }


        /// <summary>
        /// A plain pass-through with no validation or event, matching every other property in the
        /// class.
        /// </summary>
        public string ScanditClusterMessage1
        {
            get { return scanditClusterMessage1; }
            set { scanditClusterMessage1 = value; }
        }

        public string ScanditClusterMessage2
        {
            get { return scanditClusterMessage2; }
            set { scanditClusterMessage2 = value; }
        }

        public string ScanditClusterMessage3
        {
            get { return scanditClusterMessage3; }
            set { scanditClusterMessage3 = value; }
        }

        public string ScanditClusterMessage4
        {
            get { return scanditClusterMessage4; }
            set { scanditClusterMessage4 = value; }
        }

        public string ScanditClusterMessage5
        {
            get { return scanditClusterMessage5; }
            set { scanditClusterMessage5 = value; }
        }

        public string ScanditClusterMessage6
        {
            get { return scanditClusterMessage6; }
            set { scanditClusterMessage6 = value; }
        }

        public string ScanditClusterMessage7
        {
            get { return scanditClusterMessage7; }
            set { scanditClusterMessage7 = value; }
        }

        public string ScanditClusterMessage8
        {
            get { return scanditClusterMessage8; }
            set { scanditClusterMessage8 = value; }
        }

        public string ScanditClusterMessage9
        {
            get { return scanditClusterMessage9; }
            set { scanditClusterMessage9 = value; }
        }

        public string ScanditClusterMessage10
        {
            get { return scanditClusterMessage10; }
            set { scanditClusterMessage10 = value; }
        }

        public string ScanditClusterMessage11
        {
            get { return scanditClusterMessage11; }
            set { scanditClusterMessage11 = value; }
        }

        public string ScanditClusterMessage12
        {
            get { return scanditClusterMessage12; }
            set { scanditClusterMessage12 = value; }
        }

        public string ScanditClusterMessage13
        {
            get { return scanditClusterMessage13; }
            set { scanditClusterMessage13 = value; }
        }

        public string ScanditClusterMessage14
        {
            get { return scanditClusterMessage14; }
            set { scanditClusterMessage14 = value; }
        }

        public string ScanditClusterMessage15
        {
            get { return scanditClusterMessage15; }
            set { scanditClusterMessage15 = value; }
        }

        public string ScanditClusterMessage16
        {
            get { return scanditClusterMessage16; }
            set { scanditClusterMessage16 = value; }
        }

        public string ScanditClusterMessage17
        {
            get { return scanditClusterMessage17; }
            set { scanditClusterMessage17 = value; }
        }

        public string ScanditClusterMessage18
        {
            get { return scanditClusterMessage18; }
            set { scanditClusterMessage18 = value; }
        }

        public string ScanditClusterMessage19
        {
            get { return scanditClusterMessage19; }
            set { scanditClusterMessage19 = value; }
        }

        public string ScanditClusterMessage20
        {
            get { return scanditClusterMessage20; }
            set { scanditClusterMessage20 = value; }
        }

        public string ScanditClusterMessage21
        {
            get { return scanditClusterMessage21; }
            // Closing setter of the class. Like every setter here, it stores the given reference
            // and does nothing else.
            set { scanditClusterMessage21 = value; }
        }
    }

}
