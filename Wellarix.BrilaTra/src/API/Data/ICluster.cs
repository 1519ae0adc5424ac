namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// クラスター(帳票クラスターの行)を表します。
    /// </summary>
    public interface ICluster
    {
    }
}
