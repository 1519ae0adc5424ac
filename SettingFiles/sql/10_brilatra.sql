-- 001 Wellarix.BrilaTra: outside-linkage settings read by MstExternalLinkageManager
-- (rows "meid" for ME-ID sign-in, "direct", "webhook"; no row = not linked).
CREATE TABLE mst_external_linkage (
  linkage_key varchar(50) PRIMARY KEY,
  xml_data text
);
