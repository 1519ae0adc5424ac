-- 71_input_report: tables and columns the management site's report screens (007 InputReport) read that no earlier file defines.
-- Re-appliable.

-- クラスターの変更履歴 (InputReportRepository.GetClusterHistory / GetClusterHistorySheet / OutputClusterHistoryCsv,
-- ConMasUtility.GetClusterHistoryImage: history_id で画像・添付・録音を返す)
DROP TABLE IF EXISTS history_rep_cluster;
CREATE TABLE history_rep_cluster
(
    history_id serial PRIMARY KEY,
    rep_sheet_id integer NOT NULL, cluster_id integer NOT NULL,
    input_value text, display_value text,
    image_file bytea, binary_file bytea, recording_file bytea, recording_file_extension text,
    edit_user text, edit_time timestamp without time zone,
    gps_lat text, gps_lon text, gps_alt text, comment_value text, change_reason text,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone
);
CREATE INDEX history_rep_cluster_sheet_idx ON history_rep_cluster (rep_sheet_id, cluster_id);

-- 承認時の本人確認コード (ConMasUtility.IsValidIdentificationCode、システム画面のユーザー編集)
ALTER TABLE mst_user ADD COLUMN IF NOT EXISTS identification_code text;

-- 全角英数記号・全角空白を半角にする(検索条件 ReportSearch の convert_full2half、値側は SearchValueUtility.ReplaceStringToHalfWidth と同じ変換)
CREATE OR REPLACE FUNCTION convert_full2half(text) RETURNS text AS $$
    SELECT translate($1, '！＂＃＄％＆＇（）＊＋，－．／０１２３４５６７８９：；＜＝＞？＠ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺ［＼］＾＿｀ａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ｛｜｝～　', '!"#$%&''()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\]^_`abcdefghijklmnopqrstuvwxyz{|}~ ')
$$ LANGUAGE sql IMMUTABLE;
