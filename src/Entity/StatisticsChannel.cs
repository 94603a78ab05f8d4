/*
 * Holds a channel of one app, identified by AppId plus Key, with a display Name.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 渠道
    /// </summary>
    public class StatisticsChannel
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
    }
}
