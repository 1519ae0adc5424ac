-- Mail settings and templates (the files SettingFiles/xml/Mail*.xml) as the updater's SetMail stores them in mst_mail
-- (defined in 80_updater.sql, so this file loads after it). Existing rows are kept.
INSERT INTO mst_mail (mail_file_name, xml_data) VALUES
('Mail.xml', '<mail>
  <!-- 送信設定: SMTP(server, port, user, pass, ssl)、または useOAuth=True と oauthProvider(google|microsoft)ほか -->
  <server>127.0.0.1</server>
  <port>2525</port>
  <user>conmas@localhost</user>
  <pass></pass>
  <ssl>False</ssl>
  <useOAuth>False</useOAuth>
  <oauthProvider></oauthProvider>
  <oauthClientId></oauthClientId>
  <oauthClientSecret></oauthClientSecret>
  <oauthTenantId></oauthTenantId>
  <managerRoot>http://{0}/ConMasManager</managerRoot>
  <signature>
--
ConMas</signature>
  <!-- 宛先種別ごとの宛先メールアドレスを返すSQL(:user_id :rep_top_id :rep_sheet_id :cluster_id :def_top_id :term_id) -->
  <send>
    <login_user>SELECT e_mail FROM mst_user WHERE user_id = :user_id</login_user>
    <conmas_admin>SELECT e_mail FROM mst_user WHERE user_id = ''conmasadmin''</conmas_admin>
    <rep_regist_user>SELECT u.e_mail FROM rep_top t JOIN mst_user u ON u.user_id = t.sys_regist_user WHERE t.rep_top_id = :rep_top_id</rep_regist_user>
    <rep_update_user>SELECT u.e_mail FROM rep_top t JOIN mst_user u ON u.user_id = t.sys_update_user WHERE t.rep_top_id = :rep_top_id</rep_update_user>
    <cluster_applicant>SELECT u.e_mail FROM rep_cluster c JOIN mst_user u ON u.user_id = c.applicant WHERE c.rep_sheet_id = :rep_sheet_id AND c.cluster_id = :cluster_id</cluster_applicant>
    <cluster_approver>SELECT u.e_mail FROM rep_cluster c JOIN mst_user u ON u.user_id = c.approver WHERE c.rep_sheet_id = :rep_sheet_id AND c.cluster_id = :cluster_id</cluster_approver>
    <applicant>SELECT u.e_mail FROM mst_terminal t JOIN mst_user u ON u.user_id = t.applicant WHERE t.term_id = :term_id</applicant>
    <def_applicant>SELECT u.e_mail FROM def_top d JOIN mst_user u ON u.user_id = d.def_applicant WHERE d.def_top_id = :def_top_id</def_applicant>
    <def_approver>SELECT u.e_mail FROM def_top d JOIN mst_user u ON u.user_id = d.def_approver WHERE d.def_top_id = :def_top_id</def_approver>
  </send>
  <!-- 置換項目({列名})を返すSQL。テンプレートの formQuery type で選びます(管理画面: クラスター単位の通知は最初、帳票単位は最後) -->
  <formQuery>
    <queryCluster>SELECT t.rep_top_id, t.rep_top_name, c.cluster_id, c.cluster_name, c.input_value AS cluster_value, c.display_value AS cluster_display_value, c.applicant_name, c.approver_name FROM rep_top t JOIN rep_sheet s ON s.rep_top_id = t.rep_top_id JOIN rep_cluster c ON c.rep_sheet_id = s.rep_sheet_id WHERE t.rep_top_id = :rep_top_id AND c.rep_sheet_id = :rep_sheet_id AND c.cluster_id = :cluster_id</queryCluster>
    <queryDefinition>SELECT def_top_id, def_top_name, def_applicant, def_applicant_name, def_applicant_comment, def_approver, def_approver_name, def_approver_comment FROM def_top WHERE def_top_id = :def_top_id</queryDefinition>
    <queryTerminal>SELECT term_id AS terminal_id, term_name AS terminal_name, physical_id AS terminal_physical_id FROM mst_terminal WHERE term_id = :term_id</queryTerminal>
    <queryReport>SELECT rep_top_id, rep_top_name, def_top_id, sys_regist_user, sys_update_user, to_char(sys_update_time, ''YYYY/MM/DD HH24:MI:SS'') AS sys_update_time FROM rep_top WHERE rep_top_id = :rep_top_id</queryReport>
  </formQuery>
</mail>'),
('MailApply.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">申請通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 申請: {rep_top_name} {cluster_name}</subject>
      <body locale="ja-JP">{applicant_name} さんから申請がありました。
帳票: {rep_top_name} ({rep_top_id})
項目: {cluster_name}
{url}</body>
    </form>
    <formQuery type="queryCluster" />
    <send>
      <to>
        <address type="cluster_approver" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailRemand.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">差戻通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 差戻: {rep_top_name} {cluster_name}</subject>
      <body locale="ja-JP">帳票 {rep_top_name} ({rep_top_id}) の {cluster_name} が差し戻されました。
{url}</body>
    </form>
    <formQuery type="queryCluster" />
    <send>
      <to>
        <address type="rep_regist_user" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailApprove.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">承認通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 承認: {rep_top_name} {cluster_name}</subject>
      <body locale="ja-JP">帳票 {rep_top_name} ({rep_top_id}) の {cluster_name} が承認されました。({approver_name})
{url}</body>
    </form>
    <formQuery type="queryCluster" />
    <send>
      <to>
        <address type="rep_regist_user" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailComplete.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">完了通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 完了: {rep_top_name}</subject>
      <body locale="ja-JP">帳票 {rep_top_name} ({rep_top_id}) が完了しました。
更新: {sys_update_user} {sys_update_time}
{url}</body>
    </form>
    <formQuery type="queryReport" />
    <send>
      <to>
        <address type="rep_regist_user" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailEdit.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">修正依頼通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 記入: {rep_top_name}</subject>
      <body locale="ja-JP">帳票 {rep_top_name} ({rep_top_id}) が更新されました。
更新: {sys_update_user} {sys_update_time}
{url}</body>
    </form>
    <formQuery type="queryReport" />
    <send>
      <to>
        <address type="rep_regist_user" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailChange.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">変更通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 変更: {rep_top_name} {cluster_name}</subject>
      <body locale="ja-JP">帳票 {rep_top_name} ({rep_top_id}) の {cluster_name} が {cluster_display_value} に変更されました。
{url}</body>
    </form>
    <formQuery type="queryCluster" />
    <send>
      <to>
        <address type="rep_regist_user" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailTerminal.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">端末申請通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 端末申請: {user_name}</subject>
      <body locale="ja-JP">{user_name} ({user_id}) さんから端末の登録申請がありました。
{url}</body>
    </form>
    <formQuery type="queryTerminal" />
    <send>
      <to>
        <address type="conmas_admin" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailTerminalApprove.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">端末承認通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 端末承認: {terminal_name}</subject>
      <body locale="ja-JP">端末 {terminal_name} ({terminal_physical_id}) が承認されました。
申請: {applicant_name} {applicant_time} {applicant_comment}</body>
    </form>
    <formQuery type="queryTerminal" />
    <send>
      <to>
        <address type="applicant" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailDefApply.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">定義申請通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 定義申請: {def_top_name}</subject>
      <body locale="ja-JP">{def_applicant_name} さんから定義 {def_top_name} ({def_top_id}) の申請がありました。
{def_applicant_comment}
{url}</body>
    </form>
    <formQuery type="queryDefinition" />
    <send>
      <to>
        <address type="def_approver" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailDefRemand.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">定義差戻通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 定義差戻: {def_top_name}</subject>
      <body locale="ja-JP">定義 {def_top_name} ({def_top_id}) が差し戻されました。
{def_approver_comment}
{url}</body>
    </form>
    <formQuery type="queryDefinition" />
    <send>
      <to>
        <address type="def_applicant" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>'),
('MailDefApprove.xml', '<mail default="1">
  <template id="1" priority="Normal">
    <name locale="ja-JP">定義承認通知</name>
    <form>
      <subject locale="ja-JP">[ConMas] 定義承認: {def_top_name}</subject>
      <body locale="ja-JP">定義 {def_top_name} ({def_top_id}) が承認されました。
{def_approver_comment}
{url}</body>
    </form>
    <formQuery type="queryDefinition" />
    <send>
      <to>
        <address type="def_applicant" />
      </to>
      <cc />
      <bcc />
    </send>
  </template>
</mail>')
ON CONFLICT (mail_file_name) DO NOTHING;
