/*
 * Lets an entity expose, as a list of integers, the groups that may use it.
 */
using System.Collections.Generic;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// グループ選択機能
    /// </summary>
    public interface IHasGroupCanUse
    {
        /// <summary>
		/// 利用グループ
		/// </summary>
		List<int> Group
        {
            get; set;
        }
    }
}
