-- 帳票定義・帳票のトップ情報 (002 Wellarix.ConMasCooperationTable: 連動テーブルの作成元)
CREATE TABLE def_top
(
    def_top_id integer NOT NULL,
    def_top_org integer,
    xml_data text,
    CONSTRAINT def_top_pkey PRIMARY KEY (def_top_id)
);

CREATE TABLE rep_top
(
    rep_top_id integer NOT NULL,
    rep_top_name text,
    public_status numeric(1,0),
    edit_refer_status numeric(1,0),
    rep_top_org integer,
    rev_no integer,
    def_top_id integer,
    report_type numeric(1,0),
    rep_sheet_count integer,
    display_sheet_number text,
    server_version text,
    top_remarks1 text,
    top_remarks2 text,
    top_remarks3 text,
    top_remarks4 text,
    top_remarks5 text,
    top_remarks6 text,
    top_remarks7 text,
    top_remarks8 text,
    top_remarks9 text,
    top_remarks10 text,
    deleted numeric(1,0) NOT NULL DEFAULT 0,
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp without time zone,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp without time zone,
    xml_data text,
    CONSTRAINT rep_top_pkey PRIMARY KEY (rep_top_id)
);

-- 最新リビジョンの帳票
CREATE TABLE rep_current
(
    rep_top_id integer NOT NULL,
    rep_top_org integer,
    CONSTRAINT rep_current_pkey PRIMARY KEY (rep_top_id)
);
