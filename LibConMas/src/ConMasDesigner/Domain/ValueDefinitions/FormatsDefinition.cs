/*
 * 日付・時刻の書式の候補（EdgeOCR の読取条件で選ぶ）。
 * 日付は長いものから並べ、前方一致で最初に当たった書式が採られるようにしている。
 * "WithUnspecified" の一覧は先頭に書式なし（未指定）を持つ。
 */
using System.Collections.Generic;
using System.Linq;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    public class FormatsDefinition
    {
        public FormatsDefinition(string format, bool isDefault = false, bool availableDateDetermination = false)
        {
            Format = format;
            IsDefault = isDefault;
            AvailableDateDetermination = availableDateDetermination;
        }

        /// <summary>書式（未指定は空文字）</summary>
        public string Format { get; }

        /// <summary>既定の書式か</summary>
        public bool IsDefault { get; }

        /// <summary>年月日が揃い、日付の判定（期限など）に使えるか</summary>
        public bool AvailableDateDetermination { get; }

        private static readonly FormatsDefinition Unspecified = new FormatsDefinition("");

        public static readonly IEnumerable<FormatsDefinition> DateFormats = new[]
        {
            new FormatsDefinition("yyyy/MM/dd", true, true),
            new FormatsDefinition("yyyyMMdd", false, true),
            new FormatsDefinition("yy/MM/dd", false, true),
            new FormatsDefinition("yyyy/MM"),
            new FormatsDefinition("MM/dd"),
        };

        public static readonly IEnumerable<FormatsDefinition> DateFormatsWithUnspecified = new[] { Unspecified }.Concat(DateFormats).ToArray();

        public static readonly IEnumerable<FormatsDefinition> TimeFormats = new[]
        {
            new FormatsDefinition("HH:mm:ss"),
            new FormatsDefinition("HH:mm", true),
        };

        public static readonly IEnumerable<FormatsDefinition> TimeFormatsWithUnspecified = new[] { Unspecified }.Concat(TimeFormats).ToArray();
    }
}
