-- ローカルデータベース（ConMasLocal.db）の初期化。ImageDb.Setup が名前順に実行し、続けて Upgrade が版ごとのフォルダーを実行する。
create table Registry (
    T_RegistryKey text primary key
    ,T_RegistryValue text
);
insert into Registry(T_RegistryKey, T_RegistryValue) values ('LocalDbVersion', '2011.06');

create table User (
    I_UserId integer primary key autoincrement
    ,T_UserLoginName text not null default ''
    ,T_UserLoginPassword text not null default ''
    ,T_UserDisplayName text not null default ''
    ,T_UserMailAddress text not null default ''
    ,I_UserDisabled integer not null default 0
    ,I_UserDeleted integer not null default 0
);

create table GroupUser (
    I_GroupUserGroupId integer not null
    ,I_GroupUserUserId integer not null
    ,I_GroupUserPrimary integer not null default 0
);

create table Folder (
    I_FolderId integer primary key autoincrement
    ,T_FolderName text not null default ''
);

create table BlankReport (
    I_BlankReportId integer primary key autoincrement
    ,I_BlankReportDeleted integer not null default 0
    ,T_BlankReportCode text not null default ''
    ,I_BlankReportOwner integer not null default 0
    ,I_BlankReportOwnerGroup integer not null default 0
    ,I_BlankReportPermission integer not null default 0
    ,T_BlankReportName text not null default ''
    ,T_BlankReportMemo text not null default ''
    ,D_BlankReportCreate datetime
    ,D_BlankReportUpdate datetime
    ,I_BlankReportLeadTime integer not null default 0
    ,DEF_TOP_ID integer not null default 0
);

create table BlankReportNote (
    I_BlankReportNoteBlankReportId integer primary key
    ,T_BlankReportNote0 text not null default ''
    ,T_BlankReportNote1 text not null default ''
    ,T_BlankReportNote2 text not null default ''
    ,T_BlankReportNote3 text not null default ''
    ,T_BlankReportNote4 text not null default ''
    ,T_BlankReportNote5 text not null default ''
    ,T_BlankReportNote6 text not null default ''
    ,T_BlankReportNote7 text not null default ''
    ,T_BlankReportNote8 text not null default ''
    ,T_BlankReportNote9 text not null default ''
);

create table BlankCluster (
    I_BlankClusterId integer primary key autoincrement
    ,I_BlankClusterDeleted integer not null default 0
    ,T_BlankClusterCode text not null default ''
    ,I_BlankClusterBlankReportId integer not null
    ,I_BlankClusterIndex integer not null default 0
    ,T_BlankClusterName text not null default ''
    ,T_BlankClusterType text not null default ''
    ,T_BlankClusterInputParameter text not null default ''
    ,I_BlankClusterTagging integer not null default 0
    ,I_BlankClusterColumn integer not null default 0
    ,I_BlankClusterAnalyze integer not null default 0
    ,R_BlankClusterL real not null default 0
    ,R_BlankClusterR real not null default 0
    ,R_BlankClusterT real not null default 0
    ,R_BlankClusterB real not null default 0
);

create table Report (
    I_ReportId integer primary key autoincrement
    ,I_ReportDeleted integer not null default 0
    ,T_ReportCode text not null default ''
    ,I_ReportBlankReportId integer not null
    ,I_ReportOwner integer not null default 0
    ,D_ReportCreate datetime
    ,D_ReportUpdate datetime
    ,D_ReportAnalyzeStart datetime
    ,D_ReportAnalyzeFinish datetime
    ,I_ReportStatus integer not null default 0
    ,I_ReportExpress integer not null default 0
    ,I_ReportIndex integer not null default 0
    ,T_ReportName text not null default ''
    ,T_ReportMemo text not null default ''
    ,I_ReportLeadTime integer not null default 0
    ,I_ReportPost integer not null default 0
    ,I_ReportFolderId integer not null default 0
    ,I_ReportRequestId integer
    ,T_ReportInputName text not null default ''
);

create table Cluster (
    I_ClusterId integer primary key autoincrement
    ,I_ClusterReportId integer not null
    ,I_ClusterBlankClusterId integer not null
    ,I_ClusterDeleted integer not null default 0
    ,R_ClusterL real not null default 0
    ,R_ClusterR real not null default 0
    ,R_ClusterT real not null default 0
    ,R_ClusterB real not null default 0
    ,T_ClusterText text not null default ''
);

-- I_LockerId は常に 0 で登録される（ImageDb.LockBlankReport）
create table Locker (
    I_LockerId integer not null default 0
    ,I_LockerUserId integer not null default -1
    ,I_LockerTarget integer not null
    ,I_LockerTargetId integer not null
    ,D_LockerTime datetime
    ,T_LockerHost text not null default ''
);

create table DEF_TOP (
    DEF_TOP_ID integer primary key
    ,DEF_TOP_NAME text not null default ''
    ,USE_START_TIME datetime
    ,USE_END_TIME datetime
    ,Deleted integer not null default 0
);

create table DEF_LABEL (
    DEF_TOP_ID integer not null
    ,MST_LABELID text not null
);

create table MST_LABEL_DEF (
    MST_LABELID text primary key
    ,MST_UPPER_LABELID text
    ,MST_LABEL_NAME text not null default ''
);
