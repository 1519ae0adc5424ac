SET client_min_messages = warning;
-- 管理サイトのラベル・文書・予定 (007 LabelController/LabelRepository, LibraryController/LibraryRepository,
-- ScheduleController, CommonController; 001 LabelManager の自動ラベル, CommonDocumentIrfdManager)。再適用できる。

-- 自動ラベル (mst_label_rep.auto_creation = 1 のラベルの下に auto_label_name の差し込み文字列で子ラベルを作る)
ALTER TABLE mst_label_rep ADD COLUMN IF NOT EXISTS auto_creation numeric(1,0) DEFAULT 0;
ALTER TABLE mst_label_rep ADD COLUMN IF NOT EXISTS auto_label_name text;
ALTER TABLE mst_label_rep ADD COLUMN IF NOT EXISTS auto_sheet_no integer;
ALTER TABLE mst_label_rep ADD COLUMN IF NOT EXISTS auto_cluster_index integer;

-- FD文書のテキスト(文書一覧の FD テキスト検索)。3つのライブラリは同じ列を持つ(DocumentLibrary の UNION)
ALTER TABLE mst_common_document ADD COLUMN IF NOT EXISTS irfd_text text;
ALTER TABLE mst_report_document ADD COLUMN IF NOT EXISTS irfd_text text;
ALTER TABLE mst_image_document ADD COLUMN IF NOT EXISTS irfd_text text;

-- FD文書の版 (FD_USE_HISTORY = 1 で保存ごとに rev_no を増やす)
DROP TABLE IF EXISTS common_document_irfd;
CREATE TABLE common_document_irfd (
  document_id integer NOT NULL,
  rev_no integer NOT NULL,
  irfd_file bytea,
  irfd_file_name text,
  pdf_file bytea,
  pdf_file_name text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (document_id, rev_no)
);
