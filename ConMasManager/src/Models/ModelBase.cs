/*
 * Supplies the common base for screen models: two action-type values, the action name, controller
 * name and remark, a captured exception, and a list of error entries. ErrorInfomation has two
 * constructors with different outcomes. The parameterless one leaves IsError false with empty
 * strings, while the two-argument one marks the entry as an error.
 */
using System;
using System.Collections.Generic;

namespace ConMasManager.Models
{
    [Serializable]
    public abstract class ModelBase
    {
        /// <summary>
        /// 操作の種類
        /// </summary>
        public ActionConMasType ActionCommonType { get; set; }

        /// <summary>
        /// 操作の種類(2)
        /// </summary>
        public ActionConMasType ActionCommonType2 { get; set; }

        public string ActionName { get; set; }
        public string ControllerName { get; set; }
        public string ActionRemark { get; set; }

        /// <summary>
        /// 発生した例外
        /// </summary>
        public Exception ErroObject { get; set; }

        /// <summary>
        /// エラー情報一覧
        /// </summary>
        public List<ErrorInfomation> ErrorInfoList { get; set; }

        /// <summary>
        /// Runs before every derived constructor, so each derived model starts with an empty
        /// ErrorInfoList it can add to.
        /// </summary>
        public ModelBase()
        {
            ErrorInfoList = new List<ErrorInfomation>();
        }

        /// <summary>
        /// エラー情報
        /// </summary>
        [Serializable]
        public class ErrorInfomation
        {
            public bool IsError { get; set; }
            public string ErrorMessage { get; set; }
            public string ErrorId { get; set; }

            public ErrorInfomation()
            {
                ErrorId = string.Empty;
                ErrorMessage = string.Empty;
            }

            /// <summary>
            /// Does not check its arguments; null values for the id or message are stored exactly
            /// as passed.
            /// </summary>
            public ErrorInfomation(string errorId, string errorMessage)
            {
                IsError = true;
                ErrorId = errorId;
                ErrorMessage = errorMessage;
            }
        }

        /// <summary>
        /// ReferType is the first member and has value 0, so both ActionCommonType fields read
        /// ReferType until they are assigned.
        /// </summary>
        public enum ActionConMasType
        {
            ReferType,
            EditType,
            CreateType,
            SearchType,
            SaveType,
            PageType,
            CancelType,
            DeleteType,
            CsvType,
            BulkType
        }
    }
}
