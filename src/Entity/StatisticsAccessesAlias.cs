/*
 * Pairs an access path of one app with an alias; its table is created at startup.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 访问路径别名
    /// </summary>
    public class StatisticsAccessesAlias
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public string Path { get; set; }
        public string Alias { get; set; }
    }
}
