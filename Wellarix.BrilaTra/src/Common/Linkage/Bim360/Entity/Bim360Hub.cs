using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage.Bim360.Entity
{
    /// <summary>
    /// BIM360 のハブと、出力先に使うそのプロジェクト
    /// </summary>
    [Serializable]
    public class Bim360Hub
    {
        public string HubId { get; set; }
        public string HubName { get; set; }
        public List<Bim360Project> Projects { get; set; } = new List<Bim360Project>();

        /// <summary>
        /// BIM360 のプロジェクト
        /// </summary>
        [Serializable]
        public class Bim360Project
        {
            public string ProjectId { get; set; }
            public string ProjectName { get; set; }
        }
    }
}
