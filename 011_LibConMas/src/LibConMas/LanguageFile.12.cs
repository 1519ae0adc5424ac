/*
 * Stores many independent user-interface strings, each as a read-write property backed by its own
 * private string field that the accessors read and write directly. The shown code gives no field
 * an initializer, so every value is null until a caller assigns its property, and callers need to
 * assign before reading if they want text. No property reads or changes another, so no call order
 * among them matters. Groups are told apart only by their name prefix and a numeric suffix, and
 * nothing here looks a value up by number.
 */
namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// Backing field for PinSettingMessage8. The shown code writes it only through the matching
        /// setter, and it holds null until that setter runs.
        /// </summary>
        private string pinSettingMessage8;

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
        /// The numeric suffix belongs to the identifier and is not an index. These values cannot be
        /// looped over, and each has to be reached by its own property name.
        /// </summary>
        private string pinSettingMessage9;

        /// <summary>
        /// Works the same way as PinSettingMessage8. The two share nothing, so setting one never
        /// changes the other.
        /// </summary>
        public string PinSettingMessage9
        {
            get { return pinSettingMessage9; }
            set { pinSettingMessage9 = value; }
        }

        private string pinSettingMessage10;

        public string PinSettingMessage10
        {
            get { return pinSettingMessage10; }
            set { pinSettingMessage10 = value; }
        }

        /// <summary>
        /// Renaming any of these properties changes the member that compiled callers refer to.
        /// Every use by name would have to change with it.
        /// </summary>
        private string pinSettingMessage11;

        public string PinSettingMessage11
        {
            get { return pinSettingMessage11; }
            set { pinSettingMessage11 = value; }
        }

        private string pinSettingMessage12;

        public string PinSettingMessage12
        {
            get { return pinSettingMessage12; }
            set { pinSettingMessage12 = value; }
        }

        private string pinSettingMessage13;

        public string PinSettingMessage13
        {
            get { return pinSettingMessage13; }
            set { pinSettingMessage13 = value; }
        }

        private string pinSettingMessage14;

        public string PinSettingMessage14
        {
            get { return pinSettingMessage14; }
            set { pinSettingMessage14 = value; }
        }

        /// <summary>
        /// Strings in .NET are immutable. Returning the stored reference therefore lets no caller
        /// change the text held here, though any caller may replace it through the setter.
        /// </summary>
        private string pinSettingMessage15;

        public string PinSettingMessage15
        {
            get { return pinSettingMessage15; }
            set { pinSettingMessage15 = value; }
        }

        private string pinSettingMessage16;

        public string PinSettingMessage16
        {
            get { return pinSettingMessage16; }
            set { pinSettingMessage16 = value; }
        }

        private string pinSettingMessage17;

        public string PinSettingMessage17
        {
            get { return pinSettingMessage17; }
            set { pinSettingMessage17 = value; }
        }

        private string pinSettingMessage18;

        public string PinSettingMessage18
        {
            get { return pinSettingMessage18; }
            set { pinSettingMessage18 = value; }
        }

        private string pinSettingMessage19;

        public string PinSettingMessage19
        {
            get { return pinSettingMessage19; }
            set { pinSettingMessage19 = value; }
        }

        private string pinSettingMessage20;

        public string PinSettingMessage20
        {
            get { return pinSettingMessage20; }
            set { pinSettingMessage20 = value; }
        }

        /// <summary>
        /// A caller that concatenates an unassigned value with other text gets the other text
        /// alone, because C# concatenation treats null as empty. A caller that calls a method on
        /// it, such as Length or Trim, throws NullReferenceException.
        /// </summary>
        private string pinSettingMessage21;

        public string PinSettingMessage21
        {
            get { return pinSettingMessage21; }
            set { pinSettingMessage21 = value; }
        }

        private string pinSettingMessage22;

        public string PinSettingMessage22
        {
            get { return pinSettingMessage22; }
            set { pinSettingMessage22 = value; }
        }

        private string pinSettingMessage23;

        public string PinSettingMessage23
        {
            get { return pinSettingMessage23; }
            set { pinSettingMessage23 = value; }
        }

        private string pinSettingMessage24;

        public string PinSettingMessage24
        {
            get { return pinSettingMessage24; }
            set { pinSettingMessage24 = value; }
        }

        private string pinSettingMessage25;

        public string PinSettingMessage25
        {
            get { return pinSettingMessage25; }
            set { pinSettingMessage25 = value; }
        }

        private string pinSettingMessage26;

        public string PinSettingMessage26
        {
            get { return pinSettingMessage26; }
            set { pinSettingMessage26 = value; }
        }

        private string pinSettingMessage27;

        public string PinSettingMessage27
        {
            get { return pinSettingMessage27; }
            set { pinSettingMessage27 = value; }
        }

        private string pinSettingMessage28;

        public string PinSettingMessage28
        {
            get { return pinSettingMessage28; }
            set { pinSettingMessage28 = value; }
        }

        private string pinSettingMessage29;

        public string PinSettingMessage29
        {
            get { return pinSettingMessage29; }
            set { pinSettingMessage29 = value; }
        }

        /// <summary>
        /// No lock guards these fields. A string reference write is atomic in .NET, so a reader on
        /// another thread sees either the old or the new text and never a mix. Without a memory
        /// barrier, though, it may keep seeing the old value for a while.
        /// </summary>
        private string pinSettingMessage30;

        public string PinSettingMessage30
        {
            get { return pinSettingMessage30; }
            set { pinSettingMessage30 = value; }
        }

        private string pinSettingMessage31;

        public string PinSettingMessage31
        {
            get { return pinSettingMessage31; }
            set { pinSettingMessage31 = value; }
        }

        private string pinSettingMessage32;

        public string PinSettingMessage32
        {
            get { return pinSettingMessage32; }
            set { pinSettingMessage32 = value; }
        }

        private string pinSettingMessage33;

        public string PinSettingMessage33
        {
            get { return pinSettingMessage33; }
            set { pinSettingMessage33 = value; }
        }

        private string pinSettingMessage34;

        public string PinSettingMessage34
        {
            get { return pinSettingMessage34; }
            set { pinSettingMessage34 = value; }
        }

        private string pinSettingMessage35;

        public string PinSettingMessage35
        {
            get { return pinSettingMessage35; }
            set { pinSettingMessage35 = value; }
        }

        private string pinSettingMessage36;

        public string PinSettingMessage36
        {
            get { return pinSettingMessage36; }
            set { pinSettingMessage36 = value; }
        }

        private string pinSettingMessage37;

        public string PinSettingMessage37
        {
            get { return pinSettingMessage37; }
            set { pinSettingMessage37 = value; }
        }

        private string pinSettingMessage38;

        public string PinSettingMessage38
        {
            get { return pinSettingMessage38; }
            set { pinSettingMessage38 = value; }
        }

        private string pinSettingMessage39;

        public string PinSettingMessage39
        {
            get { return pinSettingMessage39; }
            set { pinSettingMessage39 = value; }
        }

        private string pinSettingMessage40;

        public string PinSettingMessage40
        {
            get { return pinSettingMessage40; }
            set { pinSettingMessage40 = value; }
        }

        /// <summary>
        /// Last of the PinSettingMessage properties, which begin at suffix 8 in this code. Each
        /// entry still follows the null-until-assigned rule on its own.
        /// </summary>
        private string pinSettingMessage41;

        public string PinSettingMessage41
        {
            get { return pinSettingMessage41; }
            set { pinSettingMessage41 = value; }
        }

        /// <summary>
        /// Does not follow the numbered naming of its neighbours, but is stored and exposed the
        /// same way: a private string that stays null until the property below is assigned.
        /// </summary>
        private string lblReadOnlyCommonGrammarMessage;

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
        /// Opens the VoiceSettingMessage group, which runs through suffix 28. Every entry is
        /// independent, and reading one never initialises or changes another.
        /// </summary>
        private string voiceSettingMessage1;

        /// <summary>
        /// Assigning the same text twice leaves the same value as assigning it once. The setter
        /// keeps no count or history.
        /// </summary>
        public string VoiceSettingMessage1
        {
            get { return voiceSettingMessage1; }
            set { voiceSettingMessage1 = value; }
        }

        private string voiceSettingMessage2;

        public string VoiceSettingMessage2
        {
            get { return voiceSettingMessage2; }
            set { voiceSettingMessage2 = value; }
        }

        private string voiceSettingMessage3;

        public string VoiceSettingMessage3
        {
            get { return voiceSettingMessage3; }
            set { voiceSettingMessage3 = value; }
        }

        private string voiceSettingMessage4;

        public string VoiceSettingMessage4
        {
            get { return voiceSettingMessage4; }
            set { voiceSettingMessage4 = value; }
        }

        private string voiceSettingMessage5;

        public string VoiceSettingMessage5
        {
            get { return voiceSettingMessage5; }
            set { voiceSettingMessage5 = value; }
        }

        private string voiceSettingMessage6;

        public string VoiceSettingMessage6
        {
            get { return voiceSettingMessage6; }
            set { voiceSettingMessage6 = value; }
        }

        private string voiceSettingMessage7;

        public string VoiceSettingMessage7
        {
            get { return voiceSettingMessage7; }
            set { voiceSettingMessage7 = value; }
        }

        /// <summary>
        /// Like every field here, this one has no default text. If the source that fills the
        /// properties lacks an entry, the property stays null rather than falling back to another
        /// language.
        /// </summary>
        private string voiceSettingMessage8;

        public string VoiceSettingMessage8
        {
            get { return voiceSettingMessage8; }
            set { voiceSettingMessage8 = value; }
        }

        private string voiceSettingMessage9;

        public string VoiceSettingMessage9
        {
            get { return voiceSettingMessage9; }
            set { voiceSettingMessage9 = value; }
        }

        private string voiceSettingMessage10;

        public string VoiceSettingMessage10
        {
            get { return voiceSettingMessage10; }
            set { voiceSettingMessage10 = value; }
        }

        private string voiceSettingMessage11;

        public string VoiceSettingMessage11
        {
            get { return voiceSettingMessage11; }
            set { voiceSettingMessage11 = value; }
        }

        private string voiceSettingMessage12;

        public string VoiceSettingMessage12
        {
            get { return voiceSettingMessage12; }
            set { voiceSettingMessage12 = value; }
        }

        private string voiceSettingMessage13;

        public string VoiceSettingMessage13
        {
            get { return voiceSettingMessage13; }
            set { voiceSettingMessage13 = value; }
        }

        private string voiceSettingMessage14;

        public string VoiceSettingMessage14
        {
            get { return voiceSettingMessage14; }
            set { voiceSettingMessage14 = value; }
        }

        /// <summary>
        /// Getters have no side effects. Reading a property any number of times, in any order,
        /// returns the same reference until a setter replaces it.
        /// </summary>
        private string voiceSettingMessage15;

        public string VoiceSettingMessage15
        {
            get { return voiceSettingMessage15; }
            set { voiceSettingMessage15 = value; }
        }

        private string voiceSettingMessage16;

        public string VoiceSettingMessage16
        {
            get { return voiceSettingMessage16; }
            set { voiceSettingMessage16 = value; }
        }

        private string voiceSettingMessage17;

        public string VoiceSettingMessage17
        {
            get { return voiceSettingMessage17; }
            set { voiceSettingMessage17 = value; }
        }

        private string voiceSettingMessage18;

        public string VoiceSettingMessage18
        {
            get { return voiceSettingMessage18; }
            set { voiceSettingMessage18 = value; }
        }

        private string voiceSettingMessage19;

        public string VoiceSettingMessage19
        {
            get { return voiceSettingMessage19; }
            set { voiceSettingMessage19 = value; }
        }

        private string voiceSettingMessage20;

        public string VoiceSettingMessage20
        {
            get { return voiceSettingMessage20; }
            set { voiceSettingMessage20 = value; }
        }

        private string voiceSettingMessage21;

        public string VoiceSettingMessage21
        {
            get { return voiceSettingMessage21; }
            set { voiceSettingMessage21 = value; }
        }

        private string voiceSettingMessage22;

        public string VoiceSettingMessage22
        {
            get { return voiceSettingMessage22; }
            set { voiceSettingMessage22 = value; }
        }

        private string voiceSettingMessage23;

        public string VoiceSettingMessage23
        {
            get { return voiceSettingMessage23; }
            set { voiceSettingMessage23 = value; }
        }

        private string voiceSettingMessage24;

        public string VoiceSettingMessage24
        {
            get { return voiceSettingMessage24; }
            set { voiceSettingMessage24 = value; }
        }

        private string voiceSettingMessage25;

        public string VoiceSettingMessage25
        {
            get { return voiceSettingMessage25; }
            set { voiceSettingMessage25 = value; }
        }

        private string voiceSettingMessage26;

        public string VoiceSettingMessage26
        {
            get { return voiceSettingMessage26; }
            set { voiceSettingMessage26 = value; }
        }

        private string voiceSettingMessage27;

        public string VoiceSettingMessage27
        {
            get { return voiceSettingMessage27; }
            set { voiceSettingMessage27 = value; }
        }

        /// <summary>
        /// Last entry of the VoiceSettingMessage group. The next group starts a new numeric
        /// sequence from 1, so suffixes repeat across prefixes and only the full name identifies a
        /// value.
        /// </summary>
        private string voiceSettingMessage28;

        public string VoiceSettingMessage28
        {
            get { return voiceSettingMessage28; }
            set { voiceSettingMessage28 = value; }
        }

        /// <summary>
        /// Opens the AutoNumberingMessage group, the largest set here, running through suffix 54.
        /// As elsewhere, the number gives no order of use or display.
        /// </summary>
        private string autoNumberingMessage1;

        /// <summary>
        /// Returns the stored text exactly as assigned. Surrounding whitespace or line breaks in
        /// the assigned string are kept, because neither accessor trims or changes the value.
        /// </summary>
        public string AutoNumberingMessage1
        {
            get { return autoNumberingMessage1; }
            set { autoNumberingMessage1 = value; }
        }

        private string autoNumberingMessage2;

        public string AutoNumberingMessage2
        {
            get { return autoNumberingMessage2; }
            set { autoNumberingMessage2 = value; }
        }

        private string autoNumberingMessage3;

        public string AutoNumberingMessage3
        {
            get { return autoNumberingMessage3; }
            set { autoNumberingMessage3 = value; }
        }

        private string autoNumberingMessage4;

        public string AutoNumberingMessage4
        {
            get { return autoNumberingMessage4; }
            set { autoNumberingMessage4 = value; }
        }

        private string autoNumberingMessage5;

        public string AutoNumberingMessage5
        {
            get { return autoNumberingMessage5; }
            set { autoNumberingMessage5 = value; }
        }

        private string autoNumberingMessage6;

        public string AutoNumberingMessage6
        {
            get { return autoNumberingMessage6; }
            set { autoNumberingMessage6 = value; }
        }

        private string autoNumberingMessage7;

        public string AutoNumberingMessage7
        {
            get { return autoNumberingMessage7; }
            set { autoNumberingMessage7 = value; }
        }

        private string autoNumberingMessage8;

        public string AutoNumberingMessage8
        {
            get { return autoNumberingMessage8; }
            set { autoNumberingMessage8 = value; }
        }

        /// <summary>
        /// The setter performs no format check. A value holding composite-format placeholders is
        /// stored as-is, and any formatting happens wherever a caller uses the text.
        /// </summary>
        private string autoNumberingMessage9;

        public string AutoNumberingMessage9
        {
            get { return autoNumberingMessage9; }
            set { autoNumberingMessage9 = value; }
        }

        private string autoNumberingMessage10;

        public string AutoNumberingMessage10
        {
            get { return autoNumberingMessage10; }
            set { autoNumberingMessage10 = value; }
        }

        private string autoNumberingMessage11;

        public string AutoNumberingMessage11
        {
            get { return autoNumberingMessage11; }
            set { autoNumberingMessage11 = value; }
        }

        private string autoNumberingMessage12;

        public string AutoNumberingMessage12
        {
            get { return autoNumberingMessage12; }
            set { autoNumberingMessage12 = value; }
        }

        private string autoNumberingMessage13;

        public string AutoNumberingMessage13
        {
            get { return autoNumberingMessage13; }
            set { autoNumberingMessage13 = value; }
        }

        private string autoNumberingMessage14;

        public string AutoNumberingMessage14
        {
            get { return autoNumberingMessage14; }
            set { autoNumberingMessage14 = value; }
        }

        private string autoNumberingMessage15;

        public string AutoNumberingMessage15
        {
            get { return autoNumberingMessage15; }
            set { autoNumberingMessage15 = value; }
        }

        private string autoNumberingMessage16;

        public string AutoNumberingMessage16
        {
            get { return autoNumberingMessage16; }
            set { autoNumberingMessage16 = value; }
        }

        private string autoNumberingMessage17;

        public string AutoNumberingMessage17
        {
            get { return autoNumberingMessage17; }
            set { autoNumberingMessage17 = value; }
        }

        private string autoNumberingMessage18;

        public string AutoNumberingMessage18
        {
            get { return autoNumberingMessage18; }
            set { autoNumberingMessage18 = value; }
        }

        private string autoNumberingMessage19;

        public string AutoNumberingMessage19
        {
            get { return autoNumberingMessage19; }
            set { autoNumberingMessage19 = value; }
        }

        private string autoNumberingMessage20;

        public string AutoNumberingMessage20
        {
            get { return autoNumberingMessage20; }
            set { autoNumberingMessage20 = value; }
        }

        private string autoNumberingMessage21;

        public string AutoNumberingMessage21
        {
            get { return autoNumberingMessage21; }
            set { autoNumberingMessage21 = value; }
        }

        /// <summary>
        /// Each property occupies one reference-sized field per instance. An unassigned one costs
        /// only that field, since no string is allocated until a caller assigns one.
        /// </summary>
        private string autoNumberingMessage22;

        public string AutoNumberingMessage22
        {
            get { return autoNumberingMessage22; }
            set { autoNumberingMessage22 = value; }
        }

        private string autoNumberingMessage23;

        public string AutoNumberingMessage23
        {
            get { return autoNumberingMessage23; }
            set { autoNumberingMessage23 = value; }
        }

        private string autoNumberingMessage24;

        public string AutoNumberingMessage24
        {
            get { return autoNumberingMessage24; }
            set { autoNumberingMessage24 = value; }
        }

        private string autoNumberingMessage25;

        public string AutoNumberingMessage25
        {
            get { return autoNumberingMessage25; }
            set { autoNumberingMessage25 = value; }
        }

        private string autoNumberingMessage26;

        public string AutoNumberingMessage26
        {
            get { return autoNumberingMessage26; }
            set { autoNumberingMessage26 = value; }
        }

        private string autoNumberingMessage27;

        public string AutoNumberingMessage27
        {
            get { return autoNumberingMessage27; }
            set { autoNumberingMessage27 = value; }
        }

        private string autoNumberingMessage28;

        public string AutoNumberingMessage28
        {
            get { return autoNumberingMessage28; }
            set { autoNumberingMessage28 = value; }
        }

        private string autoNumberingMessage29;

        public string AutoNumberingMessage29
        {
            get { return autoNumberingMessage29; }
            set { autoNumberingMessage29 = value; }
        }

        private string autoNumberingMessage30;

        public string AutoNumberingMessage30
        {
            get { return autoNumberingMessage30; }
            set { autoNumberingMessage30 = value; }
        }

        private string autoNumberingMessage31;

        public string AutoNumberingMessage31
        {
            get { return autoNumberingMessage31; }
            set { autoNumberingMessage31 = value; }
        }

        private string autoNumberingMessage32;

        public string AutoNumberingMessage32
        {
            get { return autoNumberingMessage32; }
            set { autoNumberingMessage32 = value; }
        }

        private string autoNumberingMessage33;

        public string AutoNumberingMessage33
        {
            get { return autoNumberingMessage33; }
            set { autoNumberingMessage33 = value; }
        }

        private string autoNumberingMessage34;

        public string AutoNumberingMessage34
        {
            get { return autoNumberingMessage34; }
            set { autoNumberingMessage34 = value; }
        }

        private string autoNumberingMessage35;

        public string AutoNumberingMessage35
        {
            get { return autoNumberingMessage35; }
            set { autoNumberingMessage35 = value; }
        }

        private string autoNumberingMessage36;

        public string AutoNumberingMessage36
        {
            get { return autoNumberingMessage36; }
            set { autoNumberingMessage36 = value; }
        }

        private string autoNumberingMessage37;

        public string AutoNumberingMessage37
        {
            get { return autoNumberingMessage37; }
            set { autoNumberingMessage37 = value; }
        }

        private string autoNumberingMessage38;

        public string AutoNumberingMessage38
        {
            get { return autoNumberingMessage38; }
            set { autoNumberingMessage38 = value; }
        }

        private string autoNumberingMessage39;

        public string AutoNumberingMessage39
        {
            get { return autoNumberingMessage39; }
            set { autoNumberingMessage39 = value; }
        }

        private string autoNumberingMessage40;

        public string AutoNumberingMessage40
        {
            get { return autoNumberingMessage40; }
            set { autoNumberingMessage40 = value; }
        }

        private string autoNumberingMessage41;

        public string AutoNumberingMessage41
        {
            get { return autoNumberingMessage41; }
            set { autoNumberingMessage41 = value; }
        }

        private string autoNumberingMessage42;

        public string AutoNumberingMessage42
        {
            get { return autoNumberingMessage42; }
            set { autoNumberingMessage42 = value; }
        }

        private string autoNumberingMessage43;

        public string AutoNumberingMessage43
        {
            get { return autoNumberingMessage43; }
            set { autoNumberingMessage43 = value; }
        }


        /// <summary>
        /// The blank line above has no effect. AutoNumberingMessage44 onward is declared and
        /// behaves exactly like the earlier entries of the group.
        /// </summary>
        private string autoNumberingMessage44;

        public string AutoNumberingMessage44
        {
            get { return autoNumberingMessage44; }
            set { autoNumberingMessage44 = value; }
        }

        private string autoNumberingMessage45;

        public string AutoNumberingMessage45
        {
            get { return autoNumberingMessage45; }
            set { autoNumberingMessage45 = value; }
        }

        private string autoNumberingMessage46;

        public string AutoNumberingMessage46
        {
            get { return autoNumberingMessage46; }
            set { autoNumberingMessage46 = value; }
        }

        private string autoNumberingMessage47;

        public string AutoNumberingMessage47
        {
            get { return autoNumberingMessage47; }
            set { autoNumberingMessage47 = value; }
        }

        private string autoNumberingMessage48;

        public string AutoNumberingMessage48
        {
            get { return autoNumberingMessage48; }
            set { autoNumberingMessage48 = value; }
        }

        private string autoNumberingMessage49;

        public string AutoNumberingMessage49
        {
            get { return autoNumberingMessage49; }
            set { autoNumberingMessage49 = value; }
        }

        private string autoNumberingMessage50;

        public string AutoNumberingMessage50
        {
            get { return autoNumberingMessage50; }
            set { autoNumberingMessage50 = value; }
        }

        /// <summary>
        /// Setting this property to null after it held text clears it back to the unassigned state.
        /// A later read then returns null.
        /// </summary>
        private string autoNumberingMessage51;

        public string AutoNumberingMessage51
        {
            get { return autoNumberingMessage51; }
            set { autoNumberingMessage51 = value; }
        }

        private string autoNumberingMessage52;

        public string AutoNumberingMessage52
        {
            get { return autoNumberingMessage52; }
            set { autoNumberingMessage52 = value; }
        }

        private string autoNumberingMessage53;

        public string AutoNumberingMessage53
        {
            get { return autoNumberingMessage53; }
            set { autoNumberingMessage53 = value; }
        }

        /// <summary>
        /// Last entry of the AutoNumberingMessage group. The shown code puts no fixed total on any
        /// group, and adding one more entry means only another field and property pair.
        /// </summary>
        private string autoNumberingMessage54;

        public string AutoNumberingMessage54
        {
            get { return autoNumberingMessage54; }
            set { autoNumberingMessage54 = value; }
        }

        /// <summary>
        /// Opens the NumCheckMessage group. Its values are plain strings like all the others, and
        /// nothing here compares, parses or validates them as numbers.
        /// </summary>
        private string numCheckMessage1;

        /// <summary>
        /// Reading before any assignment yields null. A caller that shows this text directly in a
        /// WPF or Windows Forms control gets a blank label rather than an exception.
        /// </summary>
        public string NumCheckMessage1
        {
            get { return numCheckMessage1; }
            set { numCheckMessage1 = value; }
        }

        private string numCheckMessage2;

        public string NumCheckMessage2
        {
            get { return numCheckMessage2; }
            set { numCheckMessage2 = value; }
        }

        private string numCheckMessage3;

        public string NumCheckMessage3
        {
            get { return numCheckMessage3; }
            set { numCheckMessage3 = value; }
        }

        private string numCheckMessage4;

        public string NumCheckMessage4
        {
            get { return numCheckMessage4; }
            set { numCheckMessage4 = value; }
        }

        private string numCheckMessage5;

        public string NumCheckMessage5
        {
            get { return numCheckMessage5; }
            set { numCheckMessage5 = value; }
        }

        private string numCheckMessage6;

        public string NumCheckMessage6
        {
            get { return numCheckMessage6; }
            set { numCheckMessage6 = value; }
        }

        private string numCheckMessage7;

        public string NumCheckMessage7
        {
            get { return numCheckMessage7; }
            set { numCheckMessage7 = value; }
        }

        private string numCheckMessage8;

        public string NumCheckMessage8
        {
            get { return numCheckMessage8; }
            set { numCheckMessage8 = value; }
        }

        private string numCheckMessage9;

        public string NumCheckMessage9
        {
            get { return numCheckMessage9; }
            set { numCheckMessage9 = value; }
        }

        /// <summary>
        /// A separate pass-through with no link to the group's other entries. A change to
        /// NumCheckMessage10 never reaches NumCheckMessage1 or NumCheckMessage11.
        /// </summary>
        private string numCheckMessage10;

        public string NumCheckMessage10
        {
            get { return numCheckMessage10; }
            set { numCheckMessage10 = value; }
        }

        private string numCheckMessage11;

        public string NumCheckMessage11
        {
            get { return numCheckMessage11; }
            set { numCheckMessage11 = value; }
        }

        private string numCheckMessage12;

        public string NumCheckMessage12
        {
            get { return numCheckMessage12; }
            set { numCheckMessage12 = value; }
        }

        private string numCheckMessage13;

        public string NumCheckMessage13
        {
            get { return numCheckMessage13; }
            set { numCheckMessage13 = value; }
        }

        private string numCheckMessage14;

        public string NumCheckMessage14
        {
            get { return numCheckMessage14; }
            set { numCheckMessage14 = value; }
        }

        private string numCheckMessage15;

        public string NumCheckMessage15
        {
            get { return numCheckMessage15; }
            set { numCheckMessage15 = value; }
        }

        private string numCheckMessage16;

        public string NumCheckMessage16
        {
            get { return numCheckMessage16; }
            set { numCheckMessage16 = value; }
        }

        private string numCheckMessage17;

        public string NumCheckMessage17
        {
            get { return numCheckMessage17; }
            set { numCheckMessage17 = value; }
        }

        private string numCheckMessage18;

        public string NumCheckMessage18
        {
            get { return numCheckMessage18; }
            set { numCheckMessage18 = value; }
        }

        /// <summary>
        /// Follows NumCheckMessage18 in declaration order. Each property is looked up by its exact
        /// name, so the spacing of suffixes has no effect on behaviour.
        /// </summary>
        private string numCheckMessage20;

        public string NumCheckMessage20
        {
            get { return numCheckMessage20; }
            set { numCheckMessage20 = value; }
        }

        /// <summary>
        /// Opens the TableSettingMessage group, suffixes 1 to 12. Every entry starts as null and
        /// holds whatever text was last assigned.
        /// </summary>
        private string tableSettingMessage1;

        /// <summary>
        /// No caching or lazy loading takes place. The getter returns the field directly, so the
        /// cost of a read does not depend on how often it is called.
        /// </summary>
        public string TableSettingMessage1
        {
            get { return tableSettingMessage1; }
            set { tableSettingMessage1 = value; }
        }

        private string tableSettingMessage2;

        public string TableSettingMessage2
        {
            get { return tableSettingMessage2; }
            set { tableSettingMessage2 = value; }
        }

        private string tableSettingMessage3;

        public string TableSettingMessage3
        {
            get { return tableSettingMessage3; }
            set { tableSettingMessage3 = value; }
        }

        private string tableSettingMessage4;

        public string TableSettingMessage4
        {
            get { return tableSettingMessage4; }
            set { tableSettingMessage4 = value; }
        }

        private string tableSettingMessage5;

        public string TableSettingMessage5
        {
            get { return tableSettingMessage5; }
            set { tableSettingMessage5 = value; }
        }

        private string tableSettingMessage6;

        public string TableSettingMessage6
        {
            get { return tableSettingMessage6; }
            set { tableSettingMessage6 = value; }
        }

        private string tableSettingMessage7;

        public string TableSettingMessage7
        {
            get { return tableSettingMessage7; }
            set { tableSettingMessage7 = value; }
        }

        private string tableSettingMessage8;

        public string TableSettingMessage8
        {
            get { return tableSettingMessage8; }
            set { tableSettingMessage8 = value; }
        }

        private string tableSettingMessage9;

        public string TableSettingMessage9
        {
            get { return tableSettingMessage9; }
            set { tableSettingMessage9 = value; }
        }

        /// <summary>
        /// Entries 10 to 12 work exactly like 1 to 9. Their two-digit suffixes only make the names
        /// longer and carry no meaning the code uses.
        /// </summary>
        private string tableSettingMessage10;

        public string TableSettingMessage10
        {
            get { return tableSettingMessage10; }
            set { tableSettingMessage10 = value; }
        }

        private string tableSettingMessage11;

        public string TableSettingMessage11
        {
            get { return tableSettingMessage11; }
            set { tableSettingMessage11 = value; }
        }

        private string tableSettingMessage12;

        public string TableSettingMessage12
        {
            get { return tableSettingMessage12; }
            set { tableSettingMessage12 = value; }
        }

        /// <summary>
        /// Opens the CreateQRCodeMessage group, suffixes 1 to 17. These are text only, and nothing
        /// in this code produces or reads QR codes.
        /// </summary>
        private string createQRCodeMessage1;

        /// <summary>
        /// Stored text is not encoded or escaped on the way in or out. Characters with special
        /// meaning to a later consumer pass through untouched.
        /// </summary>
        public string CreateQRCodeMessage1
        {
            get { return createQRCodeMessage1; }
            set { createQRCodeMessage1 = value; }
        }

        private string createQRCodeMessage2;

        public string CreateQRCodeMessage2
        {
            get { return createQRCodeMessage2; }
            set { createQRCodeMessage2 = value; }
        }

        private string createQRCodeMessage3;

        public string CreateQRCodeMessage3
        {
            get { return createQRCodeMessage3; }
            set { createQRCodeMessage3 = value; }
        }

        private string createQRCodeMessage4;

        public string CreateQRCodeMessage4
        {
            get { return createQRCodeMessage4; }
            set { createQRCodeMessage4 = value; }
        }

        private string createQRCodeMessage5;

        public string CreateQRCodeMessage5
        {
            get { return createQRCodeMessage5; }
            set { createQRCodeMessage5 = value; }
        }

        private string createQRCodeMessage6;

        public string CreateQRCodeMessage6
        {
            get { return createQRCodeMessage6; }
            set { createQRCodeMessage6 = value; }
        }

        private string createQRCodeMessage7;

        public string CreateQRCodeMessage7
        {
            get { return createQRCodeMessage7; }
            set { createQRCodeMessage7 = value; }
        }

        private string createQRCodeMessage8;

        public string CreateQRCodeMessage8
        {
            get { return createQRCodeMessage8; }
            set { createQRCodeMessage8 = value; }
        }

        private string createQRCodeMessage9;

        public string CreateQRCodeMessage9
        {
            get { return createQRCodeMessage9; }
            set { createQRCodeMessage9 = value; }
        }

        private string createQRCodeMessage10;

        public string CreateQRCodeMessage10
        {
            get { return createQRCodeMessage10; }
            set { createQRCodeMessage10 = value; }
        }

        private string createQRCodeMessage11;

        public string CreateQRCodeMessage11
        {
            get { return createQRCodeMessage11; }
            set { createQRCodeMessage11 = value; }
        }

        /// <summary>
        /// Each property is an instance member. Two LanguageFile instances keep separate values,
        /// and assigning on one leaves the other unchanged.
        /// </summary>
        private string createQRCodeMessage12;

        public string CreateQRCodeMessage12
        {
            get { return createQRCodeMessage12; }
            set { createQRCodeMessage12 = value; }
        }

        private string createQRCodeMessage13;

        public string CreateQRCodeMessage13
        {
            get { return createQRCodeMessage13; }
            set { createQRCodeMessage13 = value; }
        }

        private string createQRCodeMessage14;

        public string CreateQRCodeMessage14
        {
            get { return createQRCodeMessage14; }
            set { createQRCodeMessage14 = value; }
        }

        private string createQRCodeMessage15;

        public string CreateQRCodeMessage15
        {
            get { return createQRCodeMessage15; }
            set { createQRCodeMessage15 = value; }
        }

        private string createQRCodeMessage16;

        public string CreateQRCodeMessage16
        {
            get { return createQRCodeMessage16; }
            set { createQRCodeMessage16 = value; }
        }

        private string createQRCodeMessage17;

        public string CreateQRCodeMessage17
        {
            get { return createQRCodeMessage17; }
            set { createQRCodeMessage17 = value; }
        }

        /// <summary>
        /// Opens the BinderMessage group, suffixes 1 to 8. Like the other groups it shares no
        /// fields with its neighbours.
        /// </summary>
        private string binderMessage1;

        /// <summary>
        /// Returns the last assigned reference. If no assignment happened on this instance, the
        /// result is null even when another instance holds text for the same property.
        /// </summary>
        public string BinderMessage1
        {
            get { return binderMessage1; }
            set { binderMessage1 = value; }
        }

        private string binderMessage2;

        public string BinderMessage2
        {
            get { return binderMessage2; }
            set { binderMessage2 = value; }
        }

        private string binderMessage3;

        public string BinderMessage3
        {
            get { return binderMessage3; }
            set { binderMessage3 = value; }
        }

        private string binderMessage4;

        public string BinderMessage4
        {
            get { return binderMessage4; }
            set { binderMessage4 = value; }
        }

        private string binderMessage5;

        public string BinderMessage5
        {
            get { return binderMessage5; }
            set { binderMessage5 = value; }
        }

        private string binderMessage6;

        public string BinderMessage6
        {
            get { return binderMessage6; }
            set { binderMessage6 = value; }
        }

        private string binderMessage7;

        public string BinderMessage7
        {
            get { return binderMessage7; }
            set { binderMessage7 = value; }
        }

        private string binderMessage8;

        public string BinderMessage8
        {
            get { return binderMessage8; }
            set { binderMessage8 = value; }
        }

        /// <summary>
        /// Opens the ReferenceClusterMessage group, suffixes 1 to 18. Each value is independent, so
        /// filling only some of them leaves the rest null.
        /// </summary>
        private string referenceClusterMessage1;

        /// <summary>
        /// The setter does not compare the new value with the old one. Every assignment overwrites,
        /// even when the text is identical.
        /// </summary>
        public string ReferenceClusterMessage1
        {
            get { return referenceClusterMessage1; }
            set { referenceClusterMessage1 = value; }
        }

        private string referenceClusterMessage2;

        public string ReferenceClusterMessage2
        {
            get { return referenceClusterMessage2; }
            set { referenceClusterMessage2 = value; }
        }

        private string referenceClusterMessage3;

        public string ReferenceClusterMessage3
        {
            get { return referenceClusterMessage3; }
            set { referenceClusterMessage3 = value; }
        }

        private string referenceClusterMessage4;

        public string ReferenceClusterMessage4
        {
            get { return referenceClusterMessage4; }
            set { referenceClusterMessage4 = value; }
        }

        private string referenceClusterMessage5;

        public string ReferenceClusterMessage5
        {
            get { return referenceClusterMessage5; }
            set { referenceClusterMessage5 = value; }
        }

        private string referenceClusterMessage6;

        public string ReferenceClusterMessage6
        {
            get { return referenceClusterMessage6; }
            set { referenceClusterMessage6 = value; }
        }

        private string referenceClusterMessage7;

        public string ReferenceClusterMessage7
        {
            get { return referenceClusterMessage7; }
            set { referenceClusterMessage7 = value; }
        }

        private string referenceClusterMessage8;

        public string ReferenceClusterMessage8
        {
            get { return referenceClusterMessage8; }
            set { referenceClusterMessage8 = value; }
        }

        private string referenceClusterMessage9;

        public string ReferenceClusterMessage9
        {
            get { return referenceClusterMessage9; }
            set { referenceClusterMessage9 = value; }
        }

        /// <summary>
        /// From suffix 10 onward this group follows the same null-until-assigned rule. A caller
        /// that needs text must check for null or assign all entries first.
        /// </summary>
        private string referenceClusterMessage10;

        public string ReferenceClusterMessage10
        {
            get { return referenceClusterMessage10; }
            set { referenceClusterMessage10 = value; }
        }

        private string referenceClusterMessage11;

        public string ReferenceClusterMessage11
        {
            get { return referenceClusterMessage11; }
            set { referenceClusterMessage11 = value; }
        }

        private string referenceClusterMessage12;

        public string ReferenceClusterMessage12
        {
            get { return referenceClusterMessage12; }
            set { referenceClusterMessage12 = value; }
        }

        private string referenceClusterMessage13;

        public string ReferenceClusterMessage13
        {
            get { return referenceClusterMessage13; }
            set { referenceClusterMessage13 = value; }
        }

        private string referenceClusterMessage14;

        public string ReferenceClusterMessage14
        {
            get { return referenceClusterMessage14; }
            set { referenceClusterMessage14 = value; }
        }

        private string referenceClusterMessage15;

        public string ReferenceClusterMessage15
        {
            get { return referenceClusterMessage15; }
            set { referenceClusterMessage15 = value; }
        }

        private string referenceClusterMessage16;

        public string ReferenceClusterMessage16
        {
            get { return referenceClusterMessage16; }
            set { referenceClusterMessage16 = value; }
        }

        private string referenceClusterMessage17;

        public string ReferenceClusterMessage17
        {
            get { return referenceClusterMessage17; }
            set { referenceClusterMessage17 = value; }
        }

        private string referenceClusterMessage18;

        public string ReferenceClusterMessage18
        {
            get { return referenceClusterMessage18; }
            set { referenceClusterMessage18 = value; }
        }


        /// <summary>
        /// Opens the last group of messages in this class, running through ScanditClusterMessage21.
        /// It is stored and exposed like every group above.
        /// </summary>
        private string scanditClusterMessage1;

        /// <summary>
        /// A plain pass-through with no validation or event, matching every other property in the
        /// class.
        /// </summary>
        public string ScanditClusterMessage1
        {
            get { return scanditClusterMessage1; }
            set { scanditClusterMessage1 = value; }
        }

        private string scanditClusterMessage2;

        public string ScanditClusterMessage2
        {
            get { return scanditClusterMessage2; }
            set { scanditClusterMessage2 = value; }
        }

        private string scanditClusterMessage3;

        public string ScanditClusterMessage3
        {
            get { return scanditClusterMessage3; }
            set { scanditClusterMessage3 = value; }
        }

        private string scanditClusterMessage4;

        public string ScanditClusterMessage4
        {
            get { return scanditClusterMessage4; }
            set { scanditClusterMessage4 = value; }
        }

        private string scanditClusterMessage5;

        public string ScanditClusterMessage5
        {
            get { return scanditClusterMessage5; }
            set { scanditClusterMessage5 = value; }
        }

        private string scanditClusterMessage6;

        public string ScanditClusterMessage6
        {
            get { return scanditClusterMessage6; }
            set { scanditClusterMessage6 = value; }
        }

        private string scanditClusterMessage7;

        public string ScanditClusterMessage7
        {
            get { return scanditClusterMessage7; }
            set { scanditClusterMessage7 = value; }
        }

        private string scanditClusterMessage8;

        public string ScanditClusterMessage8
        {
            get { return scanditClusterMessage8; }
            set { scanditClusterMessage8 = value; }
        }

        private string scanditClusterMessage9;

        public string ScanditClusterMessage9
        {
            get { return scanditClusterMessage9; }
            set { scanditClusterMessage9 = value; }
        }

        private string scanditClusterMessage10;

        public string ScanditClusterMessage10
        {
            get { return scanditClusterMessage10; }
            set { scanditClusterMessage10 = value; }
        }

        /// <summary>
        /// Equality checks on these values compare string contents in C#. Two properties assigned
        /// equal text compare equal even though they are separate fields.
        /// </summary>
        private string scanditClusterMessage11;

        public string ScanditClusterMessage11
        {
            get { return scanditClusterMessage11; }
            set { scanditClusterMessage11 = value; }
        }

        private string scanditClusterMessage12;

        public string ScanditClusterMessage12
        {
            get { return scanditClusterMessage12; }
            set { scanditClusterMessage12 = value; }
        }

        private string scanditClusterMessage13;

        public string ScanditClusterMessage13
        {
            get { return scanditClusterMessage13; }
            set { scanditClusterMessage13 = value; }
        }

        private string scanditClusterMessage14;

        public string ScanditClusterMessage14
        {
            get { return scanditClusterMessage14; }
            set { scanditClusterMessage14 = value; }
        }

        private string scanditClusterMessage15;

        public string ScanditClusterMessage15
        {
            get { return scanditClusterMessage15; }
            set { scanditClusterMessage15 = value; }
        }

        private string scanditClusterMessage16;

        public string ScanditClusterMessage16
        {
            get { return scanditClusterMessage16; }
            set { scanditClusterMessage16 = value; }
        }

        private string scanditClusterMessage17;

        public string ScanditClusterMessage17
        {
            get { return scanditClusterMessage17; }
            set { scanditClusterMessage17 = value; }
        }

        private string scanditClusterMessage18;

        public string ScanditClusterMessage18
        {
            get { return scanditClusterMessage18; }
            set { scanditClusterMessage18 = value; }
        }

        private string scanditClusterMessage19;

        public string ScanditClusterMessage19
        {
            get { return scanditClusterMessage19; }
            set { scanditClusterMessage19 = value; }
        }

        private string scanditClusterMessage20;

        public string ScanditClusterMessage20
        {
            get { return scanditClusterMessage20; }
            set { scanditClusterMessage20 = value; }
        }

        /// <summary>
        /// Final field of the class. It starts as null like all the others and is written only
        /// through the setter below.
        /// </summary>
        private string scanditClusterMessage21;

        public string ScanditClusterMessage21
        {
            get { return scanditClusterMessage21; }
            // Closing setter of the class. Like every setter here, it stores the given reference
            // and does nothing else.
            set { scanditClusterMessage21 = value; }
        }
    }

}
