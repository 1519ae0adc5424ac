-- 版 2011.0710 への更新（スキーマは S01_CreateTables.sql が最新の形で作る）
update Registry set T_RegistryValue = '2011.0710' where T_RegistryKey = 'LocalDbVersion';
