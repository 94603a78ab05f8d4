/*
 * Holds one daily event report row per app and event name, with Count of records and Uv of
 * distinct client numbers.
 */
namespace CALNELIA.AppStatistics.SingleApp.Dataviews
{
    /// <summary>
    /// 每日事件统计
    /// </summary>
    public class StatisticsEverydayEventDV
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public DateTime Date { get; set; }
        public string EventName { get; set; }
        public int Count { get; set; }
        public int Uv { get; set; }
    }
}
