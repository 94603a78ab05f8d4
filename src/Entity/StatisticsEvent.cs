/*
 * Holds one event name known for an app; event records keep the name as text.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 事件
    /// </summary>
    public class StatisticsEvent
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public string Name { get; set; }
    }
}
