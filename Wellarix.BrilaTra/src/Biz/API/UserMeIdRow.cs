/*
 * Holds one uploaded user-to-Entra-ID mapping row. Valid checks the field count and the user ID,
 * then copies the trimmed fields into properties, and Update writes those properties into
 * mst_user.
 */
using System.Data.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    public class UserMeIdRow : APIBiz.ItemRow
    {
        public enum Fields
        {
            userId
            , meidUpn
            , meidOid
        }
        /// <summary>
        /// Must equal the number of Fields members, whose values are the positions read from
        /// UploadedFields.
        /// </summary>
        public const int FIELDS_COUNT = 3;
        
        public string UserId { get; set; }
        public string MeidUpn { get; set; }
        public string MeidOid { get; set; }

        public UserMeIdRow( APIBiz parent ) : base( parent)
        {
            this.parentBiz = parent;
        }

        /// <summary>
        /// 正常値判定
        /// </summary>
        /// <returns></returns>
        public override bool Valid()
        {
            //エラーが無いこと
            if ((int)this.ErrorCode != 0)
                return false;

            //upload項目数チェック
            if (this.UploadedFields.Count != FIELDS_COUNT)
            {
                // A row with two or four fields is flagged as recordErrorFormat with an empty
                // message.
                SetResult(APIBiz.ResultCode.recordErrorFormat,string.Empty);
                return false;
            }

            // ユーザーID 文字列チェック
            this.CheckString(Fields.userId.ToString(), this.UploadedFields[(int)Fields.userId], true, false);
            // CheckString reports problems through ErrorCode, which is tested right after it.
            if ((int)this.ErrorCode != 0)
                return false;

            // 共通項目格納
            this.UserId = this.UploadedFields[(int)Fields.userId].Trim();
            this.MeidUpn = this.UploadedFields[(int)Fields.meidUpn].Trim();
            this.MeidOid = this.UploadedFields[(int)Fields.meidOid].Trim();
            return true;
        }

        /// <summary>
        /// ユーザーテーブルのMicrosoft Entra ID情報（meid_upn、meid_oid）更新
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public int Update(DbCommand command)
        {
            command.Parameters.Clear();

            // The three sys_update columns are always set, and their parameters are added by
            // AddCommandParamUpdate.
            string fields = "sys_update_term = :sys_update_term, sys_update_user = :sys_update_user, sys_update_time = :sys_update_time";
            // IsIgnore decides whether a column is touched at all. An empty value writes NULL, and
            // since Valid trimmed both values, the IsNullOrEmpty and IsNullOrWhiteSpace checks
            // behave the same.
            if (!this.IsIgnore(this.MeidUpn))
            {
                fields += ", meid_upn = :meid_upn";
                if (string.IsNullOrEmpty(this.MeidUpn))
                {
                    command.Parameters.Add(DbFactory.CreateParameter("meid_upn", System.DBNull.Value));
                }
                else
                {
                    command.Parameters.Add(DbFactory.CreateParameter("meid_upn", this.MeidUpn));
                }
            }
            if (!this.IsIgnore(this.MeidOid))
            {
                fields += ", meid_oid = :meid_oid";
                if (string.IsNullOrWhiteSpace(this.MeidOid))
                {
                    command.Parameters.Add(DbFactory.CreateParameter("meid_oid", System.DBNull.Value));
                }
                else
                {
                    command.Parameters.Add(DbFactory.CreateParameter("meid_oid", this.MeidOid));
                }
            }
            command.Parameters.Add(DbFactory.CreateParameter("user_id", this.UserId));
            command.Parameters.Add(DbFactory.CreateParameter(
                "conmasadmin",
                ConMasUtility.GetConmasAdminUserId()
            ));
            this.AddCommandParamUpdate(command);

            // The admin user is never updated. The return value is the number of affected rows, 0
            // for an unknown or admin user ID.
            command.CommandText = @"
                                UPDATE mst_user
                                SET " + fields + @"
                                WHERE user_id = :user_id
                                  AND user_id <> :conmasadmin";

            return command.ExecuteNonQuery();
        }
    }
}
