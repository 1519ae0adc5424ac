using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票定義の権限(def_role)の行(Wellarix.BrilaTra.API.Def.def_role)
    /// </summary>
    [Serializable]
    public class def_role : Wellarix.BrilaTra.API.Def.def_role
    {
    }
}
