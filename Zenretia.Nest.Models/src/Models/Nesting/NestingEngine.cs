namespace Zenretia.Nest.Models.Nesting;
/// <summary>
/// ネストエンジンです。
/// </summary>
public static class NestingEngine
{
    /// <summary>
    /// 現在のネストエンジンを取得または設定します。
    /// </summary>
    public static NestingEngineTypes Current { get; set; } = NestingEngineTypes.Swarm;
}
