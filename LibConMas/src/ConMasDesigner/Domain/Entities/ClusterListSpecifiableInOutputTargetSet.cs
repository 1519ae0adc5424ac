/*
 * A sheet's number and name together with the cluster rows that can be chosen for it.
 */
using System.Collections.Generic;

namespace ConMasDesigner.Domain.Entities
{
    public class ClusterListSpecifiableInOutputTargetSet
    {
        public int SheetNo { get; set; }

        public string SheetName { get; set; }

        /// <summary>
        /// Not created here, so it is null until assigned.
        /// </summary>
        public List<ClusterListSpecifiableInOutputTargetRow> OutputTargetRows { get; set; }
    }
}
