-- 70_manager: tables and columns the management site (007 ConMasManager) reads and writes that no earlier file defines.
-- Re-appliable: IF NOT EXISTS, so a definition of the same table in an earlier file wins.

-- 定義・帳票トップレベルオプション (def_top_option.Load/Save, rep_top_option.Load/Save)
CREATE TABLE IF NOT EXISTS def_top_option
(
    def_top_id integer NOT NULL,
    pdf_fontsize_deduction integer,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_top_option_pkey PRIMARY KEY (def_top_id)
);
CREATE TABLE IF NOT EXISTS rep_top_option
(
    rep_top_id integer NOT NULL,
    pdf_fontsize_deduction integer,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_top_option_pkey PRIMARY KEY (rep_top_id)
);

-- 業務の表示順 (SystemRepository.SelectTask / SelectTaskList: COALESCE(display_number, 0))
ALTER TABLE mst_task ADD COLUMN IF NOT EXISTS display_number integer;
