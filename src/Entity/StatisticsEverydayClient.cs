/*
 * Holds one app's client counts for a day: ActiveCount is distinct clients with records, NewCount
 * those among them created that day.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 每日客户端统计
    /// </summary>
    public class StatisticsEverydayClient
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public DateTime Date { get; set; }
        public int NewCount { get; set; }
        public int ActiveCount { get; set; }
    }
}
