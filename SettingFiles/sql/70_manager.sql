-- 70_manager: columns the management site (007 ConMasManager) reads and writes that no earlier file defines.
-- Re-appliable (IF NOT EXISTS). def_top_option / rep_top_option (def_top_option.Load/Save …) are in 40_masters.sql.

-- 業務の表示順 (SystemRepository.SelectTask / SelectTaskList: COALESCE(display_number, 0))
ALTER TABLE mst_task ADD COLUMN IF NOT EXISTS display_number integer;
