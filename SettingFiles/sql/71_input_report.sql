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

-- 帳票一覧の初期値 (InputReportController.MakeIndexData / IndexList: 公開状態 -1 = すべて、新着表示の時間と間隔。既定の表示件数は 78_input_report_details.sql)
INSERT INTO mst_common (com_key, com_index, com_name, com_value, sys_regist_user, sys_update_user)
SELECT v.k, v.i, v.n, v.val, 'system', 'system'
FROM (VALUES ('DEFAULT_PUBLIC_STATUS_REPORT', 1, 'DEFAULT_PUBLIC_STATUS_REPORT', '-1'),
             ('NEW_DISPLAY_TIME', 1, 'DisplayTime', '24'),
             ('NEW_DISPLAY_TIME', 2, 'Interval', '60')) AS v(k, i, n, val)
WHERE NOT EXISTS (SELECT 1 FROM mst_common m WHERE m.com_key = v.k AND m.com_name = v.n);

-- 帳票の見出し編集で保存する帳票コピーの可否 (InputReportRepository.UpdateRepTop、定義の def_top.report_copy_enable と同じ)
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS report_copy_enable numeric(2,0);

-- Excel 一括入力: ダウンロード時に残す定義 Excel の控え (InputReportRepository.DownloadExcel / GetExcelBackUp / CreateExcelBackUp)
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_file_backup bytea;

-- 帳票の複写 (InputReportRepository.CopyTop: 元の rep_top の列をそのまま写す。定義 def_top と同じ列)
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS thumbnail text;
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS def_file bytea;
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS def_file_name text;
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS background_image_file bytea;
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS mobile_edit_type numeric(2,0);
