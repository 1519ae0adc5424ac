-- システム設定画面(ユーザー): 押印画像は base64 の文字列で mst_user.approval_sign に保存する(100文字に収まらない)
ALTER TABLE mst_user ALTER COLUMN approval_sign TYPE text;
