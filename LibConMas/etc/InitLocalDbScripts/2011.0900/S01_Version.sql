-- 版 2011.0900 への更新（スキーマは S01_CreateTables.sql が最新の形で作る）
update Registry set T_RegistryValue = '2011.0900' where T_RegistryKey = 'LocalDbVersion';
