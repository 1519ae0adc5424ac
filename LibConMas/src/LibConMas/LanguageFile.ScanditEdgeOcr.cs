/*
 * Keeps a fixed set of named display texts on a LanguageFile object. Each text lives in its own
 * field and is exposed through a property whose getter returns that field and whose setter
 * overwrites it. Callers fill the texts by assigning the properties, and later read them back when
 * they build messages and labels. No property reads or writes another property's field, so the
 * texts can be set and read in any order. All holders of the same instance share one copy of each
 * text.
 */

namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// ScanditClusterMessage22を取得および設定する
        /// </summary>
        public string ScanditClusterMessage22
        {
            // The getter returns whatever string reference the field last received, with no copy
            // and no fallback text. Because .NET strings are immutable, a caller cannot change the
            // stored text through the returned value; only the setter can replace it.
            get { return scanditClusterMessage22; }
            // The setter stores the value exactly as given, with no null check, no trimming and no
            // length limit. A null or empty string is kept and later returned unchanged.
            set { scanditClusterMessage22 = value; }
        }

        // ScanditClusterMessage23を取得および設定する
        public string ScanditClusterMessage23
        {
            // Each numbered property owns the one field with the same number. Keep its getter and
            // setter pointed at that single field, or a text set under one number would be read
            // back under another.
            get { return scanditClusterMessage23; }
            set { scanditClusterMessage23 = value; }
        }

        // ScanditClusterMessage24を取得および設定する
        public string ScanditClusterMessage24
        {
            // Writes to one number never reach its neighbours. For example, setting
            // ScanditClusterMessage24 to "A" and then ScanditClusterMessage25 to "B" leaves
            // ScanditClusterMessage24 still returning "A".
            get { return scanditClusterMessage24; }
            set { scanditClusterMessage24 = value; }
        }

        // ScanditClusterMessage25を取得および設定する
        public string ScanditClusterMessage25
        {
            get { return scanditClusterMessage25; }
            // Setting the same property twice keeps only the second value; the first text is
            // overwritten and not kept anywhere.
            set { scanditClusterMessage25 = value; }
        }

        // ScanditClusterMessage26を取得および設定する
        public string ScanditClusterMessage26
        {
            get { return scanditClusterMessage26; }
            set { scanditClusterMessage26 = value; }
        }

        // ScanditClusterMessage27を取得および設定する
        public string ScanditClusterMessage27
        {
            // No lock guards the field. A reference assignment is atomic in .NET, so a reader on
            // another thread gets either the old or the new string whole. There is no ordering
            // promise between two different properties set one after the other.
            get { return scanditClusterMessage27; }
            set { scanditClusterMessage27 = value; }
        }

        // ScanditClusterMessage28を取得および設定する
        public string ScanditClusterMessage28
        {
            get { return scanditClusterMessage28; }
            set { scanditClusterMessage28 = value; }
        }

        // ScanditClusterMessage29を取得および設定する
        public string ScanditClusterMessage29
        {
            get { return scanditClusterMessage29; }
            set { scanditClusterMessage29 = value; }
        }

        // ScanditClusterMessage30を取得および設定する
        public string ScanditClusterMessage30
        {
            get { return scanditClusterMessage30; }
            set { scanditClusterMessage30 = value; }
        }

        // ScanditClusterMessage31を取得および設定する
        public string ScanditClusterMessage31
        {
            get { return scanditClusterMessage31; }
            // The setter raises no event. Anything that already read this text keeps its old copy
            // until it reads the property again.
            set { scanditClusterMessage31 = value; }
        }

        // ScanditClusterMessage32を取得および設定する
        public string ScanditClusterMessage32
        {
            get { return scanditClusterMessage32; }
            set { scanditClusterMessage32 = value; }
        }

        // ScanditClusterMessage33を取得および設定する
        public string ScanditClusterMessage33
        {
            get { return scanditClusterMessage33; }
            set { scanditClusterMessage33 = value; }
        }

        // ScanditClusterMessage34を取得および設定する
        public string ScanditClusterMessage34
        {
            get { return scanditClusterMessage34; }
            set { scanditClusterMessage34 = value; }
        }

        // ScanditClusterMessage35を取得および設定する
        public string ScanditClusterMessage35
        {
            get { return scanditClusterMessage35; }
            set { scanditClusterMessage35 = value; }
        }

        // ScanditClusterMessage36を取得および設定する
        public string ScanditClusterMessage36
        {
            get { return scanditClusterMessage36; }
            set { scanditClusterMessage36 = value; }
        }

        // ScanditClusterMessage37を取得および設定する
        public string ScanditClusterMessage37
        {
            get { return scanditClusterMessage37; }
            set { scanditClusterMessage37 = value; }
        }

        // ScanditClusterMessage38を取得および設定する
        public string ScanditClusterMessage38
        {
            get { return scanditClusterMessage38; }
            set { scanditClusterMessage38 = value; }
        }

        // ScanditClusterMessage39を取得および設定する
        public string ScanditClusterMessage39
        {
            get { return scanditClusterMessage39; }
            set { scanditClusterMessage39 = value; }
        }

        // ScanditClusterMessage40を取得および設定する
        public string ScanditClusterMessage40
        {
            get { return scanditClusterMessage40; }
            // The numbered run has no gaps from 22 to 159, but nothing here maps a number to a
            // property. A caller that picks a message by number must name the matching property
            // directly.
            set { scanditClusterMessage40 = value; }
        }

        // ScanditClusterMessage41を取得および設定する
        public string ScanditClusterMessage41
        {
            get { return scanditClusterMessage41; }
            set { scanditClusterMessage41 = value; }
        }

        // ScanditClusterMessage42を取得および設定する
        public string ScanditClusterMessage42
        {
            get { return scanditClusterMessage42; }
            set { scanditClusterMessage42 = value; }
        }

        // ScanditClusterMessage43を取得および設定する
        public string ScanditClusterMessage43
        {
            get { return scanditClusterMessage43; }
            set { scanditClusterMessage43 = value; }
        }

        // ScanditClusterMessage44を取得および設定する
        public string ScanditClusterMessage44
        {
            get { return scanditClusterMessage44; }
            set { scanditClusterMessage44 = value; }
        }

        // ScanditClusterMessage45を取得および設定する
        public string ScanditClusterMessage45
        {
            get { return scanditClusterMessage45; }
            set { scanditClusterMessage45 = value; }
        }

        // ScanditClusterMessage46を取得および設定する
        public string ScanditClusterMessage46
        {
            get { return scanditClusterMessage46; }
            set { scanditClusterMessage46 = value; }
        }

        // ScanditClusterMessage47を取得および設定する
        public string ScanditClusterMessage47
        {
            get { return scanditClusterMessage47; }
            set { scanditClusterMessage47 = value; }
        }

        // ScanditClusterMessage48を取得および設定する
        public string ScanditClusterMessage48
        {
            get { return scanditClusterMessage48; }
            set { scanditClusterMessage48 = value; }
        }

        // ScanditClusterMessage49を取得および設定する
        public string ScanditClusterMessage49
        {
            get { return scanditClusterMessage49; }
            set { scanditClusterMessage49 = value; }
        }

        // ScanditClusterMessage50を取得および設定する
        public string ScanditClusterMessage50
        {
            get { return scanditClusterMessage50; }
            // The pattern is the same as for the earlier numbers: the getter passes the field
            // through and the setter replaces it, so the order in which numbers are filled does
            // not matter.
            set { scanditClusterMessage50 = value; }
        }

        // ScanditClusterMessage51を取得および設定する
        public string ScanditClusterMessage51
        {
            get { return scanditClusterMessage51; }
            set { scanditClusterMessage51 = value; }
        }

        // ScanditClusterMessage52を取得および設定する
        public string ScanditClusterMessage52
        {
            get { return scanditClusterMessage52; }
            set { scanditClusterMessage52 = value; }
        }

        // ScanditClusterMessage53を取得および設定する
        public string ScanditClusterMessage53
        {
            get { return scanditClusterMessage53; }
            set { scanditClusterMessage53 = value; }
        }

        // ScanditClusterMessage54を取得および設定する
        public string ScanditClusterMessage54
        {
            get { return scanditClusterMessage54; }
            set { scanditClusterMessage54 = value; }
        }

        // ScanditClusterMessage55を取得および設定する
        public string ScanditClusterMessage55
        {
            get { return scanditClusterMessage55; }
            set { scanditClusterMessage55 = value; }
        }

        // ScanditClusterMessage56を取得および設定する
        public string ScanditClusterMessage56
        {
            get { return scanditClusterMessage56; }
            set { scanditClusterMessage56 = value; }
        }

        // ScanditClusterMessage57を取得および設定する
        public string ScanditClusterMessage57
        {
            get { return scanditClusterMessage57; }
            set { scanditClusterMessage57 = value; }
        }

        // ScanditClusterMessage58を取得および設定する
        public string ScanditClusterMessage58
        {
            get { return scanditClusterMessage58; }
            set { scanditClusterMessage58 = value; }
        }

        // ScanditClusterMessage59を取得および設定する
        public string ScanditClusterMessage59
        {
            get { return scanditClusterMessage59; }
            set { scanditClusterMessage59 = value; }
        }

        // ScanditClusterMessage60を取得および設定する
        public string ScanditClusterMessage60
        {
            get { return scanditClusterMessage60; }
            set { scanditClusterMessage60 = value; }
        }

        // ScanditClusterMessage61を取得および設定する
        public string ScanditClusterMessage61
        {
            get { return scanditClusterMessage61; }
            set { scanditClusterMessage61 = value; }
        }

        // ScanditClusterMessage62を取得および設定する
        public string ScanditClusterMessage62
        {
            get { return scanditClusterMessage62; }
            set { scanditClusterMessage62 = value; }
        }

        // ScanditClusterMessage63を取得および設定する
        public string ScanditClusterMessage63
        {
            get { return scanditClusterMessage63; }
            set { scanditClusterMessage63 = value; }
        }

        // ScanditClusterMessage64を取得および設定する
        public string ScanditClusterMessage64
        {
            get { return scanditClusterMessage64; }
            set { scanditClusterMessage64 = value; }
        }

        // ScanditClusterMessage65を取得および設定する
        public string ScanditClusterMessage65
        {
            get { return scanditClusterMessage65; }
            set { scanditClusterMessage65 = value; }
        }

        // ScanditClusterMessage66を取得および設定する
        public string ScanditClusterMessage66
        {
            get { return scanditClusterMessage66; }
            set { scanditClusterMessage66 = value; }
        }

        // ScanditClusterMessage67を取得および設定する
        public string ScanditClusterMessage67
        {
            get { return scanditClusterMessage67; }
            set { scanditClusterMessage67 = value; }
        }

        // ScanditClusterMessage68を取得および設定する
        public string ScanditClusterMessage68
        {
            get { return scanditClusterMessage68; }
            set { scanditClusterMessage68 = value; }
        }

        // ScanditClusterMessage69を取得および設定する
        public string ScanditClusterMessage69
        {
            get { return scanditClusterMessage69; }
            set { scanditClusterMessage69 = value; }
        }

        // ScanditClusterMessage70を取得および設定する
        public string ScanditClusterMessage70
        {
            get { return scanditClusterMessage70; }
            // The property type is string, so only text can be stored. Any number or other value a
            // caller wants shown must be turned into a string before it is assigned here.
            set { scanditClusterMessage70 = value; }
        }

        // ScanditClusterMessage71を取得および設定する
        public string ScanditClusterMessage71
        {
            get { return scanditClusterMessage71; }
            set { scanditClusterMessage71 = value; }
        }

        // ScanditClusterMessage72を取得および設定する
        public string ScanditClusterMessage72
        {
            get { return scanditClusterMessage72; }
            set { scanditClusterMessage72 = value; }
        }

        // ScanditClusterMessage73を取得および設定する
        public string ScanditClusterMessage73
        {
            get { return scanditClusterMessage73; }
            set { scanditClusterMessage73 = value; }
        }

        // ScanditClusterMessage74を取得および設定する
        public string ScanditClusterMessage74
        {
            get { return scanditClusterMessage74; }
            set { scanditClusterMessage74 = value; }
        }

        // ScanditClusterMessage75を取得および設定する
        public string ScanditClusterMessage75
        {
            get { return scanditClusterMessage75; }
            set { scanditClusterMessage75 = value; }
        }

        // ScanditClusterMessage76を取得および設定する
        public string ScanditClusterMessage76
        {
            get { return scanditClusterMessage76; }
            set { scanditClusterMessage76 = value; }
        }

        // ScanditClusterMessage77を取得および設定する
        public string ScanditClusterMessage77
        {
            get { return scanditClusterMessage77; }
            set { scanditClusterMessage77 = value; }
        }

        // ScanditClusterMessage78を取得および設定する
        public string ScanditClusterMessage78
        {
            get { return scanditClusterMessage78; }
            set { scanditClusterMessage78 = value; }
        }

        // ScanditClusterMessage79を取得および設定する
        public string ScanditClusterMessage79
        {
            get { return scanditClusterMessage79; }
            set { scanditClusterMessage79 = value; }
        }

        // ScanditClusterMessage80を取得および設定する
        public string ScanditClusterMessage80
        {
            get { return scanditClusterMessage80; }
            set { scanditClusterMessage80 = value; }
        }

        // ScanditClusterMessage81を取得および設定する
        public string ScanditClusterMessage81
        {
            get { return scanditClusterMessage81; }
            set { scanditClusterMessage81 = value; }
        }

        // ScanditClusterMessage82を取得および設定する
        public string ScanditClusterMessage82
        {
            get { return scanditClusterMessage82; }
            set { scanditClusterMessage82 = value; }
        }

        // ScanditClusterMessage83を取得および設定する
        public string ScanditClusterMessage83
        {
            get { return scanditClusterMessage83; }
            set { scanditClusterMessage83 = value; }
        }

        // ScanditClusterMessage84を取得および設定する
        public string ScanditClusterMessage84
        {
            get { return scanditClusterMessage84; }
            set { scanditClusterMessage84 = value; }
        }

        // ScanditClusterMessage85を取得および設定する
        public string ScanditClusterMessage85
        {
            get { return scanditClusterMessage85; }
            set { scanditClusterMessage85 = value; }
        }

        // ScanditClusterMessage86を取得および設定する
        public string ScanditClusterMessage86
        {
            get { return scanditClusterMessage86; }
            set { scanditClusterMessage86 = value; }
        }

        // ScanditClusterMessage87を取得および設定する
        public string ScanditClusterMessage87
        {
            get { return scanditClusterMessage87; }
            set { scanditClusterMessage87 = value; }
        }

        // ScanditClusterMessage88を取得および設定する
        public string ScanditClusterMessage88
        {
            get { return scanditClusterMessage88; }
            set { scanditClusterMessage88 = value; }
        }

        // ScanditClusterMessage89を取得および設定する
        public string ScanditClusterMessage89
        {
            get { return scanditClusterMessage89; }
            set { scanditClusterMessage89 = value; }
        }

        // ScanditClusterMessage90を取得および設定する
        public string ScanditClusterMessage90
        {
            get { return scanditClusterMessage90; }
            set { scanditClusterMessage90 = value; }
        }

        // ScanditClusterMessage91を取得および設定する
        public string ScanditClusterMessage91
        {
            get { return scanditClusterMessage91; }
            set { scanditClusterMessage91 = value; }
        }

        // ScanditClusterMessage92を取得および設定する
        public string ScanditClusterMessage92
        {
            get { return scanditClusterMessage92; }
            set { scanditClusterMessage92 = value; }
        }

        // ScanditClusterMessage93を取得および設定する
        public string ScanditClusterMessage93
        {
            get { return scanditClusterMessage93; }
            set { scanditClusterMessage93 = value; }
        }

        // ScanditClusterMessage94を取得および設定する
        public string ScanditClusterMessage94
        {
            get { return scanditClusterMessage94; }
            set { scanditClusterMessage94 = value; }
        }

        // ScanditClusterMessage95を取得および設定する
        public string ScanditClusterMessage95
        {
            get { return scanditClusterMessage95; }
            set { scanditClusterMessage95 = value; }
        }

        // ScanditClusterMessage96を取得および設定する
        public string ScanditClusterMessage96
        {
            get { return scanditClusterMessage96; }
            set { scanditClusterMessage96 = value; }
        }

        // ScanditClusterMessage97を取得および設定する
        public string ScanditClusterMessage97
        {
            get { return scanditClusterMessage97; }
            set { scanditClusterMessage97 = value; }
        }

        // ScanditClusterMessage98を取得および設定する
        public string ScanditClusterMessage98
        {
            get { return scanditClusterMessage98; }
            set { scanditClusterMessage98 = value; }
        }

        // ScanditClusterMessage99を取得および設定する
        public string ScanditClusterMessage99
        {
            get { return scanditClusterMessage99; }
            set { scanditClusterMessage99 = value; }
        }

        // ScanditClusterMessage100を取得および設定する
        public string ScanditClusterMessage100
        {
            get { return scanditClusterMessage100; }
            // A three-digit number follows the same pattern as the two-digit ones. The field name
            // is the property name with a lower-case first letter, e.g. ScanditClusterMessage100
            // pairs with scanditClusterMessage100.
            set { scanditClusterMessage100 = value; }
        }

        // ScanditClusterMessage101を取得および設定する
        public string ScanditClusterMessage101
        {
            get { return scanditClusterMessage101; }
            set { scanditClusterMessage101 = value; }
        }

        // ScanditClusterMessage102を取得および設定する
        public string ScanditClusterMessage102
        {
            get { return scanditClusterMessage102; }
            set { scanditClusterMessage102 = value; }
        }

        // ScanditClusterMessage103を取得および設定する
        public string ScanditClusterMessage103
        {
            get { return scanditClusterMessage103; }
            set { scanditClusterMessage103 = value; }
        }

        // ScanditClusterMessage104を取得および設定する
        public string ScanditClusterMessage104
        {
            get { return scanditClusterMessage104; }
            set { scanditClusterMessage104 = value; }
        }

        // ScanditClusterMessage105を取得および設定する
        public string ScanditClusterMessage105
        {
            get { return scanditClusterMessage105; }
            set { scanditClusterMessage105 = value; }
        }

        // ScanditClusterMessage106を取得および設定する
        public string ScanditClusterMessage106
        {
            get { return scanditClusterMessage106; }
            set { scanditClusterMessage106 = value; }
        }

        // ScanditClusterMessage107を取得および設定する
        public string ScanditClusterMessage107
        {
            get { return scanditClusterMessage107; }
            set { scanditClusterMessage107 = value; }
        }

        // ScanditClusterMessage108を取得および設定する
        public string ScanditClusterMessage108
        {
            get { return scanditClusterMessage108; }
            set { scanditClusterMessage108 = value; }
        }

        // ScanditClusterMessage109を取得および設定する
        public string ScanditClusterMessage109
        {
            get { return scanditClusterMessage109; }
            set { scanditClusterMessage109 = value; }
        }

        // ScanditClusterMessage110を取得および設定する
        public string ScanditClusterMessage110
        {
            get { return scanditClusterMessage110; }
            set { scanditClusterMessage110 = value; }
        }

        // ScanditClusterMessage111を取得および設定する
        public string ScanditClusterMessage111
        {
            get { return scanditClusterMessage111; }
            set { scanditClusterMessage111 = value; }
        }

        // ScanditClusterMessage112を取得および設定する
        public string ScanditClusterMessage112
        {
            get { return scanditClusterMessage112; }
            set { scanditClusterMessage112 = value; }
        }

        // ScanditClusterMessage113を取得および設定する
        public string ScanditClusterMessage113
        {
            get { return scanditClusterMessage113; }
            set { scanditClusterMessage113 = value; }
        }

        // ScanditClusterMessage114を取得および設定する
        public string ScanditClusterMessage114
        {
            get { return scanditClusterMessage114; }
            set { scanditClusterMessage114 = value; }
        }

        // ScanditClusterMessage115を取得および設定する
        public string ScanditClusterMessage115
        {
            get { return scanditClusterMessage115; }
            set { scanditClusterMessage115 = value; }
        }

        // ScanditClusterMessage116を取得および設定する
        public string ScanditClusterMessage116
        {
            get { return scanditClusterMessage116; }
            set { scanditClusterMessage116 = value; }
        }

        // ScanditClusterMessage117を取得および設定する
        public string ScanditClusterMessage117
        {
            get { return scanditClusterMessage117; }
            set { scanditClusterMessage117 = value; }
        }

        // ScanditClusterMessage118を取得および設定する
        public string ScanditClusterMessage118
        {
            get { return scanditClusterMessage118; }
            set { scanditClusterMessage118 = value; }
        }

        // ScanditClusterMessage119を取得および設定する
        public string ScanditClusterMessage119
        {
            get { return scanditClusterMessage119; }
            set { scanditClusterMessage119 = value; }
        }

        // ScanditClusterMessage120を取得および設定する
        public string ScanditClusterMessage120
        {
            get { return scanditClusterMessage120; }
            set { scanditClusterMessage120 = value; }
        }

        // ScanditClusterMessage121を取得および設定する
        public string ScanditClusterMessage121
        {
            get { return scanditClusterMessage121; }
            set { scanditClusterMessage121 = value; }
        }

        // ScanditClusterMessage122を取得および設定する
        public string ScanditClusterMessage122
        {
            get { return scanditClusterMessage122; }
            set { scanditClusterMessage122 = value; }
        }

        // ScanditClusterMessage123を取得および設定する
        public string ScanditClusterMessage123
        {
            get { return scanditClusterMessage123; }
            set { scanditClusterMessage123 = value; }
        }

        // ScanditClusterMessage124を取得および設定する
        public string ScanditClusterMessage124
        {
            get { return scanditClusterMessage124; }
            set { scanditClusterMessage124 = value; }
        }

        // ScanditClusterMessage125を取得および設定する
        public string ScanditClusterMessage125
        {
            get { return scanditClusterMessage125; }
            set { scanditClusterMessage125 = value; }
        }

        // ScanditClusterMessage126を取得および設定する
        public string ScanditClusterMessage126
        {
            get { return scanditClusterMessage126; }
            set { scanditClusterMessage126 = value; }
        }

        // ScanditClusterMessage127を取得および設定する
        public string ScanditClusterMessage127
        {
            get { return scanditClusterMessage127; }
            set { scanditClusterMessage127 = value; }
        }

        // ScanditClusterMessage128を取得および設定する
        public string ScanditClusterMessage128
        {
            get { return scanditClusterMessage128; }
            set { scanditClusterMessage128 = value; }
        }

        // ScanditClusterMessage129を取得および設定する
        public string ScanditClusterMessage129
        {
            get { return scanditClusterMessage129; }
            set { scanditClusterMessage129 = value; }
        }

        // ScanditClusterMessage130を取得および設定する
        public string ScanditClusterMessage130
        {
            get { return scanditClusterMessage130; }
            set { scanditClusterMessage130 = value; }
        }

        // ScanditClusterMessage131を取得および設定する
        public string ScanditClusterMessage131
        {
            get { return scanditClusterMessage131; }
            set { scanditClusterMessage131 = value; }
        }

        // ScanditClusterMessage132を取得および設定する
        public string ScanditClusterMessage132
        {
            get { return scanditClusterMessage132; }
            set { scanditClusterMessage132 = value; }
        }

        // ScanditClusterMessage133を取得および設定する
        public string ScanditClusterMessage133
        {
            get { return scanditClusterMessage133; }
            set { scanditClusterMessage133 = value; }
        }

        // ScanditClusterMessage134を取得および設定する
        public string ScanditClusterMessage134
        {
            get { return scanditClusterMessage134; }
            set { scanditClusterMessage134 = value; }
        }

        // ScanditClusterMessage135を取得および設定する
        public string ScanditClusterMessage135
        {
            get { return scanditClusterMessage135; }
            set { scanditClusterMessage135 = value; }
        }

        // ScanditClusterMessage136を取得および設定する
        public string ScanditClusterMessage136
        {
            get { return scanditClusterMessage136; }
            set { scanditClusterMessage136 = value; }
        }

        // ScanditClusterMessage137を取得および設定する
        public string ScanditClusterMessage137
        {
            get { return scanditClusterMessage137; }
            set { scanditClusterMessage137 = value; }
        }

        // ScanditClusterMessage138を取得および設定する
        public string ScanditClusterMessage138
        {
            get { return scanditClusterMessage138; }
            set { scanditClusterMessage138 = value; }
        }

        // ScanditClusterMessage139を取得および設定する
        public string ScanditClusterMessage139
        {
            get { return scanditClusterMessage139; }
            set { scanditClusterMessage139 = value; }
        }

        // ScanditClusterMessage140を取得および設定する
        public string ScanditClusterMessage140
        {
            get { return scanditClusterMessage140; }
            set { scanditClusterMessage140 = value; }
        }

        // ScanditClusterMessage141を取得および設定する
        public string ScanditClusterMessage141
        {
            get { return scanditClusterMessage141; }
            set { scanditClusterMessage141 = value; }
        }

        // ScanditClusterMessage142を取得および設定する
        public string ScanditClusterMessage142
        {
            get { return scanditClusterMessage142; }
            set { scanditClusterMessage142 = value; }
        }

        // ScanditClusterMessage143を取得および設定する
        public string ScanditClusterMessage143
        {
            get { return scanditClusterMessage143; }
            set { scanditClusterMessage143 = value; }
        }

        // ScanditClusterMessage144を取得および設定する
        public string ScanditClusterMessage144
        {
            get { return scanditClusterMessage144; }
            set { scanditClusterMessage144 = value; }
        }

        // ScanditClusterMessage145を取得および設定する
        public string ScanditClusterMessage145
        {
            get { return scanditClusterMessage145; }
            set { scanditClusterMessage145 = value; }
        }

        // ScanditClusterMessage146を取得および設定する
        public string ScanditClusterMessage146
        {
            get { return scanditClusterMessage146; }
            set { scanditClusterMessage146 = value; }
        }

        // ScanditClusterMessage147を取得および設定する
        public string ScanditClusterMessage147
        {
            get { return scanditClusterMessage147; }
            set { scanditClusterMessage147 = value; }
        }

        // ScanditClusterMessage148を取得および設定する
        public string ScanditClusterMessage148
        {
            get { return scanditClusterMessage148; }
            set { scanditClusterMessage148 = value; }
        }

        // ScanditClusterMessage149を取得および設定する
        public string ScanditClusterMessage149
        {
            get { return scanditClusterMessage149; }
            set { scanditClusterMessage149 = value; }
        }

        // ScanditClusterMessage150を取得および設定する
        public string ScanditClusterMessage150
        {
            get { return scanditClusterMessage150; }
            set { scanditClusterMessage150 = value; }
        }

        // ScanditClusterMessage151を取得および設定する
        public string ScanditClusterMessage151
        {
            get { return scanditClusterMessage151; }
            set { scanditClusterMessage151 = value; }
        }

        // ScanditClusterMessage152を取得および設定する
        public string ScanditClusterMessage152
        {
            get { return scanditClusterMessage152; }
            set { scanditClusterMessage152 = value; }
        }

        // ScanditClusterMessage153を取得および設定する
        public string ScanditClusterMessage153
        {
            get { return scanditClusterMessage153; }
            set { scanditClusterMessage153 = value; }
        }

        // ScanditClusterMessage154を取得および設定する
        public string ScanditClusterMessage154
        {
            get { return scanditClusterMessage154; }
            set { scanditClusterMessage154 = value; }
        }

        // ScanditClusterMessage155を取得および設定する
        public string ScanditClusterMessage155
        {
            get { return scanditClusterMessage155; }
            set { scanditClusterMessage155 = value; }
        }

        // ScanditClusterMessage156を取得および設定する
        public string ScanditClusterMessage156
        {
            get { return scanditClusterMessage156; }
            set { scanditClusterMessage156 = value; }
        }

        // ScanditClusterMessage157を取得および設定する
        public string ScanditClusterMessage157
        {
            get { return scanditClusterMessage157; }
            set { scanditClusterMessage157 = value; }
        }

        // ScanditClusterMessage158を取得および設定する
        public string ScanditClusterMessage158
        {
            get { return scanditClusterMessage158; }
            set { scanditClusterMessage158 = value; }
        }

        // ScanditClusterMessage159を取得および設定する
        public string ScanditClusterMessage159
        {
            get { return scanditClusterMessage159; }
            // ScanditClusterMessage159 ends the numbered run. A further message needs its own
            // property and field pair, written in this same two-line get/set form.
            set { scanditClusterMessage159 = value; }
        }

        // EdgeOCRCharacterTypeDetailUpperCaseを取得および設定する
        public string EdgeOCRCharacterTypeDetailUpperCase
        {
            // The character-type texts start a group of fields separate from the numbered
            // messages, so setting any of them never changes a ScanditClusterMessage value, and
            // the reverse holds too.
            get { return edgeOCRCharacterTypeDetailUpperCase; }
            set { edgeOCRCharacterTypeDetailUpperCase = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailLowerCaseを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailLowerCase
        {
            get { return edgeOCRCharacterTypeDetailLowerCase; }
            set { edgeOCRCharacterTypeDetailLowerCase = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailAlphabetを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailAlphabet
        {
            get { return edgeOCRCharacterTypeDetailAlphabet; }
            set { edgeOCRCharacterTypeDetailAlphabet = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailDigitを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailDigit
        {
            get { return edgeOCRCharacterTypeDetailDigit; }
            // Digit and Alphanumeric are two independent fields. Nothing here derives one text
            // from another, so each must be assigned on its own.
            set { edgeOCRCharacterTypeDetailDigit = value; }
        }


        /// <summary>
        /// EdgeOCRCharacterTypeDetailAlphanumericを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailAlphanumeric
        {
            get { return edgeOCRCharacterTypeDetailAlphanumeric; }
            set { edgeOCRCharacterTypeDetailAlphanumeric = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailSymbolを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailSymbol
        {
            get { return edgeOCRCharacterTypeDetailSymbol; }
            set { edgeOCRCharacterTypeDetailSymbol = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailKatakanaを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailKatakana
        {
            get { return edgeOCRCharacterTypeDetailKatakana; }
            set { edgeOCRCharacterTypeDetailKatakana = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailHiraganaを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailHiragana
        {
            get { return edgeOCRCharacterTypeDetailHiragana; }
            set { edgeOCRCharacterTypeDetailHiragana = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeDetailWildCardを取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeDetailWildCard
        {
            get { return edgeOCRCharacterTypeDetailWildCard; }
            // WildCard is stored like the other character-type texts. The setter does not inspect
            // the content, so any characters, including ones a caller might treat as special, are
            // stored as plain text.
            set { edgeOCRCharacterTypeDetailWildCard = value; }
        }

        /// <summary>
        /// EdgeOCRnoneを取得および設定する
        /// </summary>
        public string EdgeOCRnone
        {
            get { return edgeOCRnone; }
            // EdgeOCRnone and EdgeOCRcanbe keep their lower-case spelling after the prefix. C#
            // member names are case-sensitive, so callers must write exactly this form; a name
            // such as EdgeOCRNone would not compile.
            set { edgeOCRnone = value; }
        }

        /// <summary>
        /// EdgeOCRcanbeを取得および設定する
        /// </summary>
        public string EdgeOCRcanbe
        {
            get { return edgeOCRcanbe; }
            set { edgeOCRcanbe = value; }
        }

        /// <summary>
        /// TitleSettingMatchingRulesCharacterTypeWinを取得および設定する
        /// </summary>
        public string TitleSettingMatchingRulesCharacterTypeWin
        {
            get { return titleSettingMatchingRulesCharacterTypeWin; }
            // Window titles and labels are held the same way as messages. The class makes no
            // difference between a title and a message text; only the property name separates
            // them.
            set { titleSettingMatchingRulesCharacterTypeWin = value; }
        }

        /// <summary>
        /// LblCheckCharacterTypeTextを取得および設定する
        /// </summary>
        public string LblCheckCharacterTypeText
        {
            get { return lblCheckCharacterTypeText; }
            set { lblCheckCharacterTypeText = value; }
        }

        /// <summary>
        /// HeadReadingRulesを取得および設定する
        /// </summary>
        public string HeadReadingRules
        {
            get { return headReadingRules; }
            set { headReadingRules = value; }
        }

        /// <summary>
        /// HeadCharacterTypeDetailを取得および設定する
        /// </summary>
        public string HeadCharacterTypeDetail
        {
            get { return headCharacterTypeDetail; }
            set { headCharacterTypeDetail = value; }
        }
        /// <summary>
        /// HeadCharacterTypeLengthを取得および設定する
        /// </summary>
        public string HeadCharacterTypeLength
        {
            get { return headCharacterTypeLength; }
            // HeadCharacterTypeLength holds a caption, not a length value. Its type is string, so
            // no numeric range applies to it.
            set { headCharacterTypeLength = value; }
        }

        /// <summary>
        /// LblLengthを取得および設定する
        /// </summary>
        public string LblLength
        {
            get { return lblLength; }
            set { lblLength = value; }
        }

        /// <summary>
        /// RuleConfirmationResultOKを取得および設定する
        /// </summary>
        public string RuleConfirmationResultOK
        {
            get { return ruleConfirmationResultOK; }
            // The OK and NG texts are two independent fields, and nothing here requires them to
            // differ. A caller that shows a result must choose which of the two properties to
            // read.
            set { ruleConfirmationResultOK = value; }
        }

        /// <summary>
        /// RuleConfirmationResultNGを取得および設定する
        /// </summary>
        public string RuleConfirmationResultNG
        {
            get { return ruleConfirmationResultNG; }
            set { ruleConfirmationResultNG = value; }
        }


        /// <summary>
        /// EdgeOCRCharacterTypeMessage1を取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeMessage1
        {
            get { return edgeOCRCharacterTypeMessage1; }
            // This numbering starts again at 1 and is separate from the ScanditClusterMessage run,
            // so EdgeOCRCharacterTypeMessage1 and ScanditClusterMessage22 never share storage.
            set { edgeOCRCharacterTypeMessage1 = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeMessage2を取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeMessage2
        {
            get { return edgeOCRCharacterTypeMessage2; }
            set { edgeOCRCharacterTypeMessage2 = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeMessage3を取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeMessage3
        {
            get { return edgeOCRCharacterTypeMessage3; }
            set { edgeOCRCharacterTypeMessage3 = value; }
        }

        /// <summary>
        /// EdgeOCRCharacterTypeMessage4を取得および設定する
        /// </summary>
        public string EdgeOCRCharacterTypeMessage4
        {
            get { return edgeOCRCharacterTypeMessage4; }
            set { edgeOCRCharacterTypeMessage4 = value; }
        }


        /// <summary>
        /// TitleDividedEdgeOCRWindowを取得および設定する
        /// </summary>
        public string TitleDividedEdgeOCRWindow
        {
            get { return titleDividedEdgeOCRWindow; }
            set { titleDividedEdgeOCRWindow = value; }
        }

        /// <summary>
        /// LblBarcodeDecompositonを取得および設定する
        /// </summary>
        public string LblBarcodeDecompositon
        {
            get { return lblBarcodeDecompositon; }
            // The property and its field both use the spelling LblBarcodeDecompositon. Callers
            // must match that spelling exactly to reach this text.
            set { lblBarcodeDecompositon = value; }
        }

        /// <summary>
        /// LblNoを取得および設定する
        /// </summary>
        public string LblNo
        {
            get { return lblNo; }
            set { lblNo = value; }
        }

        /// <summary>
        /// LblReadingCategoryTxtを取得および設定する
        /// </summary>
        public string LblReadingCategoryTxt
        {
            get { return lblReadingCategoryTxt; }
            set { lblReadingCategoryTxt = value; }
        }

        /// <summary>
        /// LblReadingRuleTxtを取得および設定する
        /// </summary>
        public string LblReadingRuleTxt
        {
            get { return lblReadingRuleTxt; }
            set { lblReadingRuleTxt = value; }
        }

        /// <summary>
        /// LblMasterDataTxtを取得および設定する
        /// </summary>
        public string LblMasterDataTxt
        {
            get { return lblMasterDataTxt; }
            set { lblMasterDataTxt = value; }
        }

        /// <summary>
        /// LblDoを取得および設定する
        /// </summary>
        public string LblDo
        {
            get { return lblDo; }
            set { lblDo = value; }
        }

        /// <summary>
        /// LblDoNotを取得および設定する
        /// </summary>
        public string LblDoNot
        {
            get { return lblDoNot; }
            set { lblDoNot = value; }
        }

        /// <summary>
        /// LblDivideEncodeを取得および設定する
        /// </summary>
        public string LblDivideEncode
        {
            get { return lblDivideEncode; }
            set { lblDivideEncode = value; }
        }

        /// <summary>
        /// LblEdgeOCRDivideNumberを取得および設定する
        /// </summary>
        public string LblEdgeOCRDivideNumber
        {
            get { return lblEdgeOCRDivideNumber; }
            // DivideNumber is a label text, not a count. Any digits a caller shows next to it come
            // from elsewhere, since only a string is stored here.
            set { lblEdgeOCRDivideNumber = value; }
        }

        /// <summary>
        /// LblEdgeOCRDelimiterTypeを取得および設定する
        /// </summary>
        public string LblEdgeOCRDelimiterType
        {
            get { return lblEdgeOCRDelimiterType; }
            set { lblEdgeOCRDelimiterType = value; }
        }

        /// <summary>
        /// LblDivideMethodを取得および設定する
        /// </summary>
        public string LblDivideMethod
        {
            get { return lblDivideMethod; }
            set { lblDivideMethod = value; }
        }

        /// <summary>
        /// LblReadableBarcodeを取得および設定する
        /// </summary>
        public string LblReadableBarcode
        {
            get { return lblReadableBarcode; }
            // The blank line before the closing brace does not change behaviour; the accessors
            // work like all the others.
            set { lblReadableBarcode = value; }

        }

        /// <summary>
        /// LblMinlengthを取得および設定する
        /// </summary>
        public string LblMinlength
        {
            get { return lblMinlength; }
            // The minimum and maximum length labels are unrelated strings. No check here compares
            // or orders them, and neither carries a numeric limit.
            set { lblMinlength = value; }
        }

        /// <summary>
        /// LblMaxlengthを取得および設定する
        /// </summary>
        public string LblMaxlength
        {
            get { return lblMaxlength; }
            set { lblMaxlength = value; }
        }

        /// <summary>
        /// LblEdgeOCRContainsGTINを取得および設定する
        /// </summary>
        public string LblEdgeOCRContainsGTIN
        {
            get { return lblEdgeOCRContainsGTIN; }
            // The GTIN label is stored verbatim. No barcode-format check runs on the text, so any
            // string is accepted.
            set { lblEdgeOCRContainsGTIN = value; }
        }

        /// <summary>
        /// EdgeOCRDividedMessage1を取得および設定する
        /// </summary>
        public string EdgeOCRDividedMessage1
        {
            get { return edgeOCRDividedMessage1; }
            // DividedMessage1 through 5 are separate fields with their own numbering. Setting one
            // leaves the other four unchanged.
            set { edgeOCRDividedMessage1 = value; }

        }

        /// <summary>
        /// EdgeOCRDividedMessage2を取得および設定する
        /// </summary>
        public string EdgeOCRDividedMessage2
        {
            get { return edgeOCRDividedMessage2; }
            set { edgeOCRDividedMessage2 = value; }

        }

        /// <summary>
        /// EdgeOCRDividedMessage3を取得および設定する
        /// </summary>
        public string EdgeOCRDividedMessage3
        {
            get { return edgeOCRDividedMessage3; }
            set { edgeOCRDividedMessage3 = value; }
        }

        /// <summary>
        /// EdgeOCRDividedMessage4を取得および設定する
        /// </summary>
        public string EdgeOCRDividedMessage4
        {
            get { return edgeOCRDividedMessage4; }
            set { edgeOCRDividedMessage4 = value; }
        }

        /// <summary>
        /// EdgeOCRDividedMessage5を取得および設定する
        /// </summary>
        public string EdgeOCRDividedMessage5
        {
            get { return edgeOCRDividedMessage5; }
            set { edgeOCRDividedMessage5 = value; }
        }


        /// <summary>
        /// TimeDecisionSettingWindowTitleを取得および設定する
        /// </summary>
        public string TimeDecisionSettingWindowTitle
        {
            get { return timeDecisionSettingWindowTitle; }
            // The time-decision window title starts the date-range group. Like every other text
            // here, it is a plain stored string with no default applied on read.
            set { timeDecisionSettingWindowTitle = value; }
        }

        /// <summary>
        /// LblTimeJudgmentModeを取得および設定する
        /// </summary>
        public string LblTimeJudgmentMode
        {
            get { return lblTimeJudgmentMode; }
            set { lblTimeJudgmentMode = value; }
        }

        // LblSpecifyingTimeRangeを取得および設定する
        public string LblSpecifyingTimeRange
        {
            get { return lblSpecifyingTimeRange; }
            // The time-range and reading-time labels are separate fields. Choosing which of the
            // two to show is left to the caller, since neither accessor looks at the other.
            set { lblSpecifyingTimeRange = value; }
        }

        // LblBasedOnTimeOfReadingを取得および設定する
        public string LblBasedOnTimeOfReading
        {
            get { return lblBasedOnTimeOfReading; }
            set { lblBasedOnTimeOfReading = value; }
        }
        

        // LblEarliestDateを取得および設定する
        public string LblEarliestDate
        {
            get { return lblEarliestDate; }
            set { lblEarliestDate = value; }
        }

        // LblLatestDateを取得および設定する
        public string LblLatestDate
        {
            get { return lblLatestDate; }
            set { lblLatestDate = value; }
        }

        // LblS1C0を取得および設定する
        public string LblS1C0
        {
            get { return lblS1C0; }
            // LblS1C0 and LblNumberS1C0 are different properties with different fields. Assigning
            // one does not fill the other, so each must be set on its own.
            set { lblS1C0 = value; }
        }

        // LblTimeUnitを取得および設定する
        public string LblTimeUnit
        {
            get { return lblTimeUnit; }
            set { lblTimeUnit = value; }
        }

        // LblTimeValidationStatusを取得および設定する
        public string LblTimeValidationStatus
        {
            get { return lblTimeValidationStatus; }
            set { lblTimeValidationStatus = value; }
        }

        // LblEarliestを取得および設定する
        public string LblEarliest
        {
            get { return lblEarliest; }
            // LblEarliest and LblEarliestDate are likewise distinct fields. A caller that needs
            // both captions must set both.
            set { lblEarliest = value; }
        }

        // LblLatestを取得および設定する
        public string LblLatest
        {
            get { return lblLatest; }
            set { lblLatest = value; }
        }

        // LblNumberS1C0を取得および設定する
        public string LblNumberS1C0
        {
            get { return lblNumberS1C0; }
            set { lblNumberS1C0 = value; }
        }

        /// <summary>
        /// EdgeOCRTimeDecisionExample1を取得および設定する
        /// </summary>
        public string EdgeOCRTimeDecisionExample1
        {
            get { return edgeOCRTimeDecisionExample1; }
            // The example texts are stored the same way as the others. The setter does not parse
            // or check their content, so whatever is assigned is returned unchanged.
            set { edgeOCRTimeDecisionExample1 = value; }
        }

        /// <summary>
        /// EdgeOCRTimeDecisionExample2を取得および設定する
        /// </summary>
        public string EdgeOCRTimeDecisionExample2
        {
            get { return edgeOCRTimeDecisionExample2; }
            set { edgeOCRTimeDecisionExample2 = value; }
        }

        /// <summary>
        /// EdgeOCRTimeDecisionExample3を取得および設定する
        /// </summary>
        public string EdgeOCRTimeDecisionExample3
        {
            get { return edgeOCRTimeDecisionExample3; }
            set { edgeOCRTimeDecisionExample3 = value; }
        }

        /// <summary>
        /// EdgeOCRDayFormatを取得および設定する
        /// </summary>
        public string EdgeOCRDayFormat
        {
            get { return edgeOCRDayFormat; }
            // The day, day-time and day-time-second format texts are plain strings. The setter
            // does not check that they are valid date format patterns; if a caller passes one to a
            // date-formatting call, that call receives the text exactly as set.
            set { edgeOCRDayFormat = value; }
        }

        /// <summary>
        /// EdgeOCRDayTimeFormatを取得および設定する
        /// </summary>
        public string EdgeOCRDayTimeFormat
        {
            get { return edgeOCRDayTimeFormat; }
            set { edgeOCRDayTimeFormat = value; }
        }

        /// <summary>
        /// EdgeOCRDayTimeSecondFormatを取得および設定する
        /// </summary>
        public string EdgeOCRDayTimeSecondFormat
        {
            get { return edgeOCRDayTimeSecondFormat; }
            set { edgeOCRDayTimeSecondFormat = value; }
        }

        /// <summary>
        /// EdgeOCRTimeDecisionDayを取得および設定する
        /// </summary>
        public string EdgeOCRTimeDecisionDay
        {
            get { return edgeOCRTimeDecisionDay; }
            // EdgeOCRTimeDecisionDay follows the same pass-through pattern: the getter returns the
            // field and the setter replaces it, with no validation and no notification.
            set { edgeOCRTimeDecisionDay = value; }
        }


    }
}
