-- Tables of the base library (003 Wellarix.Standard, WebPage/BaseWebPage.cs).

-- Terminals synchronising custom masters; a page with DeleteCustomMasterSyncTerminal removes its terminal's rows.
CREATE TABLE custom_master_synching_terminal (
    term_id integer NOT NULL
);

-- Common parameters; DD_DATA_GENERATE_FLG <> '0' while the daily aggregation runs (checked by pages with DdDataRunTimeCheckAct).
CREATE TABLE DC7_COMMON_PARAM (
    DC7_T_PARAM_NO varchar(50) NOT NULL PRIMARY KEY,
    DC7_T_PARAM_VALUE varchar(200)
);
