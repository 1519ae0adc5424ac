/*
 * Keeps one replaceable text per message, named by group (login, unlock, load, edit, network,
 * copy, save) and a running number within the group. Every member is a plain get/set pair over a
 * same-named lower-case member, so a read returns exactly what was last assigned and a write swaps
 * the whole text in one step. Nothing here fills the texts, checks them or signals a change. A
 * caller switches language by assigning each property in turn, then reading the texts again
 * wherever they are shown.
 */
namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// The getter hands back the stored string reference unchanged and the setter replaces it
        /// without any check, so null, an empty string or a text of any length is kept and later
        /// returned exactly as given; every property below follows this same pattern.
        /// </summary>
        public string MainMessageLogin7 { get => mainMessageLogin7; set => mainMessageLogin7 = value; }
        /// <summary>
        /// The setter raises no event, so any screen or message box that already read this text
        /// keeps its earlier copy until it reads the property again after a language switch.
        /// </summary>
        public string MainMessageLogin8 { get => mainMessageLogin8; set => mainMessageLogin8 = value; }
        public string MainMessageLogin9 { get => mainMessageLogin9; set => mainMessageLogin9 = value; }
        /// <summary>
        /// Each assignment is a single reference write with no lock; a reader on another thread
        /// sees either the old or the new string, never a mix, but a set of texts being replaced
        /// one by one can be read half old and half new.
        /// </summary>
        public string MainMessageLogin10 { get => mainMessageLogin10; set => mainMessageLogin10 = value; }
        /// <summary>
        /// The unlock texts start their own numbering at 1, so the number in a name is only its
        /// position within its group and says nothing about its place among all the messages.
        /// </summary>
        public string MainMessageUnlock1 { get => mainMessageUnlock1; set => mainMessageUnlock1 = value; }
        public string MainMessageUnlock2 { get => mainMessageUnlock2; set => mainMessageUnlock2 = value; }
        public string MainMessageUnlock3 { get => mainMessageUnlock3; set => mainMessageUnlock3 = value; }
        public string MainMessageUnlock4 { get => mainMessageUnlock4; set => mainMessageUnlock4 = value; }
        public string MainMessageUnlock5 { get => mainMessageUnlock5; set => mainMessageUnlock5 = value; }
        public string MainMessageUnlock6 { get => mainMessageUnlock6; set => mainMessageUnlock6 = value; }
        /// <summary>
        /// This is the last unlock text; callers reach each text by its property name, so a new
        /// unlock message can take the next number without touching the ones above.
        /// </summary>
        public string MainMessageUnlock7 { get => mainMessageUnlock7; set => mainMessageUnlock7 = value; }
        /// <summary>
        /// The load texts form the next group and follow the same read-and-replace pattern; since
        /// the value is returned by reference and strings cannot change, a caller holding a read
        /// value is unaffected by a later set.
        /// </summary>
        public string MainMessageLoad1 { get => mainMessageLoad1; set => mainMessageLoad1 = value; }
        public string MainMessageLoad2 { get => mainMessageLoad2; set => mainMessageLoad2 = value; }
        public string MainMessageLoad3 { get => mainMessageLoad3; set => mainMessageLoad3 = value; }
        public string MainMessageLoad4 { get => mainMessageLoad4; set => mainMessageLoad4 = value; }
        public string MainMessageLoad5 { get => mainMessageLoad5; set => mainMessageLoad5 = value; }
        public string MainMessageLoad6 { get => mainMessageLoad6; set => mainMessageLoad6 = value; }
        public string MainMessageLoad7 { get => mainMessageLoad7; set => mainMessageLoad7 = value; }
        public string MainMessageLoad8 { get => mainMessageLoad8; set => mainMessageLoad8 = value; }
        public string MainMessageLoad9 { get => mainMessageLoad9; set => mainMessageLoad9 = value; }
        /// <summary>
        /// Number 10 is listed in plain sequence; nothing in these members sorts or looks up texts
        /// by number, so the order of declaration has no effect on what a caller receives.
        /// </summary>
        public string MainMessageLoad10 { get => mainMessageLoad10; set => mainMessageLoad10 = value; }
        public string MainMessageLoad11 { get => mainMessageLoad11; set => mainMessageLoad11 = value; }
        public string MainMessageLoad12 { get => mainMessageLoad12; set => mainMessageLoad12 = value; }
        /// <summary>
        /// The load group ends here at 13.
        /// </summary>
        public string MainMessageLoad13 { get => mainMessageLoad13; set => mainMessageLoad13 = value; }
        /// <summary>
        /// The edit texts are the largest group, running from 1 to 134 with no gaps, each backed by
        /// its own member, so changing one edit text never affects another.
        /// </summary>
        public string MainMessageEdit1 { get => mainMessageEdit1; set => mainMessageEdit1 = value; }
        public string MainMessageEdit2 { get => mainMessageEdit2; set => mainMessageEdit2 = value; }
        public string MainMessageEdit3 { get => mainMessageEdit3; set => mainMessageEdit3 = value; }
        public string MainMessageEdit4 { get => mainMessageEdit4; set => mainMessageEdit4 = value; }
        public string MainMessageEdit5 { get => mainMessageEdit5; set => mainMessageEdit5 = value; }
        public string MainMessageEdit6 { get => mainMessageEdit6; set => mainMessageEdit6 = value; }
        public string MainMessageEdit7 { get => mainMessageEdit7; set => mainMessageEdit7 = value; }
        public string MainMessageEdit8 { get => mainMessageEdit8; set => mainMessageEdit8 = value; }
        public string MainMessageEdit9 { get => mainMessageEdit9; set => mainMessageEdit9 = value; }
        /// <summary>
        /// Renaming or renumbering any of these properties breaks every caller that uses the old
        /// name at compile time, so existing numbers should stay as they are even when a text's
        /// meaning changes.
        /// </summary>
        public string MainMessageEdit10 { get => mainMessageEdit10; set => mainMessageEdit10 = value; }
        public string MainMessageEdit11 { get => mainMessageEdit11; set => mainMessageEdit11 = value; }
        public string MainMessageEdit12 { get => mainMessageEdit12; set => mainMessageEdit12 = value; }
        public string MainMessageEdit13 { get => mainMessageEdit13; set => mainMessageEdit13 = value; }
        public string MainMessageEdit14 { get => mainMessageEdit14; set => mainMessageEdit14 = value; }
        public string MainMessageEdit15 { get => mainMessageEdit15; set => mainMessageEdit15 = value; }
        public string MainMessageEdit16 { get => mainMessageEdit16; set => mainMessageEdit16 = value; }
        public string MainMessageEdit17 { get => mainMessageEdit17; set => mainMessageEdit17 = value; }
        public string MainMessageEdit18 { get => mainMessageEdit18; set => mainMessageEdit18 = value; }
        public string MainMessageEdit19 { get => mainMessageEdit19; set => mainMessageEdit19 = value; }
        public string MainMessageEdit20 { get => mainMessageEdit20; set => mainMessageEdit20 = value; }
        public string MainMessageEdit21 { get => mainMessageEdit21; set => mainMessageEdit21 = value; }
        public string MainMessageEdit22 { get => mainMessageEdit22; set => mainMessageEdit22 = value; }
        public string MainMessageEdit23 { get => mainMessageEdit23; set => mainMessageEdit23 = value; }
        public string MainMessageEdit24 { get => mainMessageEdit24; set => mainMessageEdit24 = value; }
        public string MainMessageEdit25 { get => mainMessageEdit25; set => mainMessageEdit25 = value; }
        public string MainMessageEdit26 { get => mainMessageEdit26; set => mainMessageEdit26 = value; }
        public string MainMessageEdit27 { get => mainMessageEdit27; set => mainMessageEdit27 = value; }
        public string MainMessageEdit28 { get => mainMessageEdit28; set => mainMessageEdit28 = value; }
        public string MainMessageEdit29 { get => mainMessageEdit29; set => mainMessageEdit29 = value; }
        /// <summary>
        /// Writing the same text into two properties stores two references to that one string;
        /// replacing one later leaves the other untouched.
        /// </summary>
        public string MainMessageEdit30 { get => mainMessageEdit30; set => mainMessageEdit30 = value; }
        public string MainMessageEdit31 { get => mainMessageEdit31; set => mainMessageEdit31 = value; }
        public string MainMessageEdit32 { get => mainMessageEdit32; set => mainMessageEdit32 = value; }
        public string MainMessageEdit33 { get => mainMessageEdit33; set => mainMessageEdit33 = value; }
        public string MainMessageEdit34 { get => mainMessageEdit34; set => mainMessageEdit34 = value; }
        public string MainMessageEdit35 { get => mainMessageEdit35; set => mainMessageEdit35 = value; }
        public string MainMessageEdit36 { get => mainMessageEdit36; set => mainMessageEdit36 = value; }
        public string MainMessageEdit37 { get => mainMessageEdit37; set => mainMessageEdit37 = value; }
        public string MainMessageEdit38 { get => mainMessageEdit38; set => mainMessageEdit38 = value; }
        public string MainMessageEdit39 { get => mainMessageEdit39; set => mainMessageEdit39 = value; }
        public string MainMessageEdit40 { get => mainMessageEdit40; set => mainMessageEdit40 = value; }
        public string MainMessageEdit41 { get => mainMessageEdit41; set => mainMessageEdit41 = value; }
        public string MainMessageEdit42 { get => mainMessageEdit42; set => mainMessageEdit42 = value; }
        public string MainMessageEdit43 { get => mainMessageEdit43; set => mainMessageEdit43 = value; }
        public string MainMessageEdit44 { get => mainMessageEdit44; set => mainMessageEdit44 = value; }
        public string MainMessageEdit45 { get => mainMessageEdit45; set => mainMessageEdit45 = value; }
        public string MainMessageEdit46 { get => mainMessageEdit46; set => mainMessageEdit46 = value; }
        public string MainMessageEdit47 { get => mainMessageEdit47; set => mainMessageEdit47 = value; }
        public string MainMessageEdit48 { get => mainMessageEdit48; set => mainMessageEdit48 = value; }
        public string MainMessageEdit49 { get => mainMessageEdit49; set => mainMessageEdit49 = value; }
        public string MainMessageEdit50 { get => mainMessageEdit50; set => mainMessageEdit50 = value; }
        public string MainMessageEdit51 { get => mainMessageEdit51; set => mainMessageEdit51 = value; }
        public string MainMessageEdit52 { get => mainMessageEdit52; set => mainMessageEdit52 = value; }
        public string MainMessageEdit53 { get => mainMessageEdit53; set => mainMessageEdit53 = value; }
        public string MainMessageEdit54 { get => mainMessageEdit54; set => mainMessageEdit54 = value; }
        public string MainMessageEdit55 { get => mainMessageEdit55; set => mainMessageEdit55 = value; }
        public string MainMessageEdit56 { get => mainMessageEdit56; set => mainMessageEdit56 = value; }
        public string MainMessageEdit57 { get => mainMessageEdit57; set => mainMessageEdit57 = value; }
        public string MainMessageEdit58 { get => mainMessageEdit58; set => mainMessageEdit58 = value; }
        public string MainMessageEdit59 { get => mainMessageEdit59; set => mainMessageEdit59 = value; }
        public string MainMessageEdit60 { get => mainMessageEdit60; set => mainMessageEdit60 = value; }
        public string MainMessageEdit61 { get => mainMessageEdit61; set => mainMessageEdit61 = value; }
        public string MainMessageEdit62 { get => mainMessageEdit62; set => mainMessageEdit62 = value; }
        public string MainMessageEdit63 { get => mainMessageEdit63; set => mainMessageEdit63 = value; }
        public string MainMessageEdit64 { get => mainMessageEdit64; set => mainMessageEdit64 = value; }
        public string MainMessageEdit65 { get => mainMessageEdit65; set => mainMessageEdit65 = value; }
        public string MainMessageEdit66 { get => mainMessageEdit66; set => mainMessageEdit66 = value; }
        public string MainMessageEdit67 { get => mainMessageEdit67; set => mainMessageEdit67 = value; }
        /// <summary>
        /// No value is filled in by these members themselves, so until a caller assigns a text, a
        /// read returns whatever the member already holds.
        /// </summary>
        public string MainMessageEdit68 { get => mainMessageEdit68; set => mainMessageEdit68 = value; }
        public string MainMessageEdit69 { get => mainMessageEdit69; set => mainMessageEdit69 = value; }
        public string MainMessageEdit70 { get => mainMessageEdit70; set => mainMessageEdit70 = value; }
        public string MainMessageEdit71 { get => mainMessageEdit71; set => mainMessageEdit71 = value; }
        public string MainMessageEdit72 { get => mainMessageEdit72; set => mainMessageEdit72 = value; }
        public string MainMessageEdit73 { get => mainMessageEdit73; set => mainMessageEdit73 = value; }
        public string MainMessageEdit74 { get => mainMessageEdit74; set => mainMessageEdit74 = value; }
        public string MainMessageEdit75 { get => mainMessageEdit75; set => mainMessageEdit75 = value; }
        public string MainMessageEdit76 { get => mainMessageEdit76; set => mainMessageEdit76 = value; }
        public string MainMessageEdit77 { get => mainMessageEdit77; set => mainMessageEdit77 = value; }
        public string MainMessageEdit78 { get => mainMessageEdit78; set => mainMessageEdit78 = value; }
        public string MainMessageEdit79 { get => mainMessageEdit79; set => mainMessageEdit79 = value; }
        public string MainMessageEdit80 { get => mainMessageEdit80; set => mainMessageEdit80 = value; }
        public string MainMessageEdit81 { get => mainMessageEdit81; set => mainMessageEdit81 = value; }
        public string MainMessageEdit82 { get => mainMessageEdit82; set => mainMessageEdit82 = value; }
        public string MainMessageEdit83 { get => mainMessageEdit83; set => mainMessageEdit83 = value; }
        public string MainMessageEdit84 { get => mainMessageEdit84; set => mainMessageEdit84 = value; }
        public string MainMessageEdit85 { get => mainMessageEdit85; set => mainMessageEdit85 = value; }
        public string MainMessageEdit86 { get => mainMessageEdit86; set => mainMessageEdit86 = value; }
        public string MainMessageEdit87 { get => mainMessageEdit87; set => mainMessageEdit87 = value; }
        public string MainMessageEdit88 { get => mainMessageEdit88; set => mainMessageEdit88 = value; }
        public string MainMessageEdit89 { get => mainMessageEdit89; set => mainMessageEdit89 = value; }
        public string MainMessageEdit90 { get => mainMessageEdit90; set => mainMessageEdit90 = value; }
        public string MainMessageEdit91 { get => mainMessageEdit91; set => mainMessageEdit91 = value; }
        public string MainMessageEdit92 { get => mainMessageEdit92; set => mainMessageEdit92 = value; }
        public string MainMessageEdit93 { get => mainMessageEdit93; set => mainMessageEdit93 = value; }
        public string MainMessageEdit94 { get => mainMessageEdit94; set => mainMessageEdit94 = value; }
        public string MainMessageEdit95 { get => mainMessageEdit95; set => mainMessageEdit95 = value; }
        public string MainMessageEdit96 { get => mainMessageEdit96; set => mainMessageEdit96 = value; }
        public string MainMessageEdit97 { get => mainMessageEdit97; set => mainMessageEdit97 = value; }
        public string MainMessageEdit98 { get => mainMessageEdit98; set => mainMessageEdit98 = value; }
        public string MainMessageEdit99 { get => mainMessageEdit99; set => mainMessageEdit99 = value; }
        /// <summary>
        /// Number 100 marks no boundary; the group simply continues in the same form up to 134.
        /// </summary>
        public string MainMessageEdit100 { get => mainMessageEdit100; set => mainMessageEdit100 = value; }
        public string MainMessageEdit101 { get => mainMessageEdit101; set => mainMessageEdit101 = value; }
        public string MainMessageEdit102 { get => mainMessageEdit102; set => mainMessageEdit102 = value; }
        public string MainMessageEdit103 { get => mainMessageEdit103; set => mainMessageEdit103 = value; }
        public string MainMessageEdit104 { get => mainMessageEdit104; set => mainMessageEdit104 = value; }
        public string MainMessageEdit105 { get => mainMessageEdit105; set => mainMessageEdit105 = value; }
        public string MainMessageEdit106 { get => mainMessageEdit106; set => mainMessageEdit106 = value; }
        public string MainMessageEdit107 { get => mainMessageEdit107; set => mainMessageEdit107 = value; }
        public string MainMessageEdit108 { get => mainMessageEdit108; set => mainMessageEdit108 = value; }
        public string MainMessageEdit109 { get => mainMessageEdit109; set => mainMessageEdit109 = value; }
        public string MainMessageEdit110 { get => mainMessageEdit110; set => mainMessageEdit110 = value; }
        public string MainMessageEdit111 { get => mainMessageEdit111; set => mainMessageEdit111 = value; }
        public string MainMessageEdit112 { get => mainMessageEdit112; set => mainMessageEdit112 = value; }
        public string MainMessageEdit113 { get => mainMessageEdit113; set => mainMessageEdit113 = value; }
        public string MainMessageEdit114 { get => mainMessageEdit114; set => mainMessageEdit114 = value; }
        public string MainMessageEdit115 { get => mainMessageEdit115; set => mainMessageEdit115 = value; }
        public string MainMessageEdit116 { get => mainMessageEdit116; set => mainMessageEdit116 = value; }
        public string MainMessageEdit117 { get => mainMessageEdit117; set => mainMessageEdit117 = value; }
        public string MainMessageEdit118 { get => mainMessageEdit118; set => mainMessageEdit118 = value; }
        public string MainMessageEdit119 { get => mainMessageEdit119; set => mainMessageEdit119 = value; }
        public string MainMessageEdit120 { get => mainMessageEdit120; set => mainMessageEdit120 = value; }
        public string MainMessageEdit121 { get => mainMessageEdit121; set => mainMessageEdit121 = value; }
        public string MainMessageEdit122 { get => mainMessageEdit122; set => mainMessageEdit122 = value; }
        public string MainMessageEdit123 { get => mainMessageEdit123; set => mainMessageEdit123 = value; }
        public string MainMessageEdit124 { get => mainMessageEdit124; set => mainMessageEdit124 = value; }
        public string MainMessageEdit125 { get => mainMessageEdit125; set => mainMessageEdit125 = value; }
        public string MainMessageEdit126 { get => mainMessageEdit126; set => mainMessageEdit126 = value; }
        public string MainMessageEdit127 { get => mainMessageEdit127; set => mainMessageEdit127 = value; }
        public string MainMessageEdit128 { get => mainMessageEdit128; set => mainMessageEdit128 = value; }
        public string MainMessageEdit129 { get => mainMessageEdit129; set => mainMessageEdit129 = value; }
        public string MainMessageEdit130 { get => mainMessageEdit130; set => mainMessageEdit130 = value; }
        public string MainMessageEdit131 { get => mainMessageEdit131; set => mainMessageEdit131 = value; }
        public string MainMessageEdit132 { get => mainMessageEdit132; set => mainMessageEdit132 = value; }
        public string MainMessageEdit133 { get => mainMessageEdit133; set => mainMessageEdit133 = value; }
        /// <summary>
        /// This is the last edit text.
        /// </summary>
        public string MainMessageEdit134 { get => mainMessageEdit134; set => mainMessageEdit134 = value; }
        /// <summary>
        /// The network texts run from 1 to 25 and work like the other groups, each read returning
        /// the last value assigned.
        /// </summary>
        public string MainMessageNetwork1 { get => mainMessageNetwork1; set => mainMessageNetwork1 = value; }
        public string MainMessageNetwork2 { get => mainMessageNetwork2; set => mainMessageNetwork2 = value; }
        public string MainMessageNetwork3 { get => mainMessageNetwork3; set => mainMessageNetwork3 = value; }
        public string MainMessageNetwork4 { get => mainMessageNetwork4; set => mainMessageNetwork4 = value; }
        public string MainMessageNetwork5 { get => mainMessageNetwork5; set => mainMessageNetwork5 = value; }
        public string MainMessageNetwork6 { get => mainMessageNetwork6; set => mainMessageNetwork6 = value; }
        public string MainMessageNetwork7 { get => mainMessageNetwork7; set => mainMessageNetwork7 = value; }
        public string MainMessageNetwork8 { get => mainMessageNetwork8; set => mainMessageNetwork8 = value; }
        public string MainMessageNetwork9 { get => mainMessageNetwork9; set => mainMessageNetwork9 = value; }
        public string MainMessageNetwork10 { get => mainMessageNetwork10; set => mainMessageNetwork10 = value; }
        public string MainMessageNetwork11 { get => mainMessageNetwork11; set => mainMessageNetwork11 = value; }
        public string MainMessageNetwork12 { get => mainMessageNetwork12; set => mainMessageNetwork12 = value; }
        public string MainMessageNetwork13 { get => mainMessageNetwork13; set => mainMessageNetwork13 = value; }
        public string MainMessageNetwork14 { get => mainMessageNetwork14; set => mainMessageNetwork14 = value; }
        public string MainMessageNetwork15 { get => mainMessageNetwork15; set => mainMessageNetwork15 = value; }
        public string MainMessageNetwork16 { get => mainMessageNetwork16; set => mainMessageNetwork16 = value; }
        public string MainMessageNetwork17 { get => mainMessageNetwork17; set => mainMessageNetwork17 = value; }
        public string MainMessageNetwork18 { get => mainMessageNetwork18; set => mainMessageNetwork18 = value; }
        public string MainMessageNetwork19 { get => mainMessageNetwork19; set => mainMessageNetwork19 = value; }
        public string MainMessageNetwork20 { get => mainMessageNetwork20; set => mainMessageNetwork20 = value; }
        public string MainMessageNetwork21 { get => mainMessageNetwork21; set => mainMessageNetwork21 = value; }
        public string MainMessageNetwork22 { get => mainMessageNetwork22; set => mainMessageNetwork22 = value; }
        public string MainMessageNetwork23 { get => mainMessageNetwork23; set => mainMessageNetwork23 = value; }
        public string MainMessageNetwork24 { get => mainMessageNetwork24; set => mainMessageNetwork24 = value; }
        /// <summary>
        /// This is the last network text.
        /// </summary>
        public string MainMessageNetwork25 { get => mainMessageNetwork25; set => mainMessageNetwork25 = value; }
        /// <summary>
        /// The first copy text, in a run from 1 to 17 that resumes at 18 after the two save texts.
        /// </summary>
        public string MainMessageCopy1 { get => mainMessageCopy1; set => mainMessageCopy1 = value; }
        public string MainMessageCopy2 { get => mainMessageCopy2; set => mainMessageCopy2 = value; }
        public string MainMessageCopy3 { get => mainMessageCopy3; set => mainMessageCopy3 = value; }
        public string MainMessageCopy4 { get => mainMessageCopy4; set => mainMessageCopy4 = value; }
        public string MainMessageCopy5 { get => mainMessageCopy5; set => mainMessageCopy5 = value; }
        public string MainMessageCopy6 { get => mainMessageCopy6; set => mainMessageCopy6 = value; }
        public string MainMessageCopy7 { get => mainMessageCopy7; set => mainMessageCopy7 = value; }
        public string MainMessageCopy8 { get => mainMessageCopy8; set => mainMessageCopy8 = value; }
        public string MainMessageCopy9 { get => mainMessageCopy9; set => mainMessageCopy9 = value; }
        public string MainMessageCopy10 { get => mainMessageCopy10; set => mainMessageCopy10 = value; }
        public string MainMessageCopy11 { get => mainMessageCopy11; set => mainMessageCopy11 = value; }
        public string MainMessageCopy12 { get => mainMessageCopy12; set => mainMessageCopy12 = value; }
        public string MainMessageCopy13 { get => mainMessageCopy13; set => mainMessageCopy13 = value; }
        public string MainMessageCopy14 { get => mainMessageCopy14; set => mainMessageCopy14 = value; }
        public string MainMessageCopy15 { get => mainMessageCopy15; set => mainMessageCopy15 = value; }
        public string MainMessageCopy16 { get => mainMessageCopy16; set => mainMessageCopy16 = value; }
        /// <summary>
        /// After copy 17 the declarations turn to the save group before going on with copy 18; the
        /// interleaving changes nothing, because each property is reached only by its own name.
        /// </summary>
        public string MainMessageCopy17 { get => mainMessageCopy17; set => mainMessageCopy17 = value; }
        /// <summary>
        /// The save group holds only two texts, numbered 1 and 2, stored and replaced in the same
        /// way as all the others.
        /// </summary>
        public string MainMessageSave1 { get => mainMessageSave1; set => mainMessageSave1 = value; }
        public string MainMessageSave2 { get => mainMessageSave2; set => mainMessageSave2 = value; }
        /// <summary>
        /// The copy numbering picks up at 18, directly after 17, so the copy texts still form one
        /// unbroken run from 1 to 34 despite the save texts placed between them.
        /// </summary>
        public string MainMessageCopy18 { get => mainMessageCopy18; set => mainMessageCopy18 = value; }
        public string MainMessageCopy19 { get => mainMessageCopy19; set => mainMessageCopy19 = value; }
        public string MainMessageCopy20 { get => mainMessageCopy20; set => mainMessageCopy20 = value; }
        public string MainMessageCopy21 { get => mainMessageCopy21; set => mainMessageCopy21 = value; }
        public string MainMessageCopy22 { get => mainMessageCopy22; set => mainMessageCopy22 = value; }
        public string MainMessageCopy23 { get => mainMessageCopy23; set => mainMessageCopy23 = value; }
        public string MainMessageCopy24 { get => mainMessageCopy24; set => mainMessageCopy24 = value; }
        public string MainMessageCopy25 { get => mainMessageCopy25; set => mainMessageCopy25 = value; }
        public string MainMessageCopy26 { get => mainMessageCopy26; set => mainMessageCopy26 = value; }
        public string MainMessageCopy27 { get => mainMessageCopy27; set => mainMessageCopy27 = value; }
        public string MainMessageCopy28 { get => mainMessageCopy28; set => mainMessageCopy28 = value; }
        public string MainMessageCopy29 { get => mainMessageCopy29; set => mainMessageCopy29 = value; }
        public string MainMessageCopy30 { get => mainMessageCopy30; set => mainMessageCopy30 = value; }
        public string MainMessageCopy31 { get => mainMessageCopy31; set => mainMessageCopy31 = value; }
        public string MainMessageCopy32 { get => mainMessageCopy32; set => mainMessageCopy32 = value; }
        public string MainMessageCopy33 { get => mainMessageCopy33; set => mainMessageCopy33 = value; }
        /// <summary>
        /// This is the last property in the class; a new message goes at the end of its group with
        /// the next free number, given a getter and setter of the same shape over its own
        /// same-named member.
        /// </summary>
        public string MainMessageCopy34 { get => mainMessageCopy34; set => mainMessageCopy34 = value; }
    }
}
