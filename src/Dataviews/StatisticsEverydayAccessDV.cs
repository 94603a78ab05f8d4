/*
 * Holds one access report row per app, path and day: Pv counts records, Uv distinct client
 * numbers, and a set Hour marks an hourly row.
 */
namespace CALNELIA.AppStatistics.SingleApp.Dataviews
{
    /// <summary>
    /// 每日访问统计，Hour 为空是全天
    /// </summary>
    public class StatisticsEverydayAccessDV
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public DateTime Date { get; set; }
        public int? Hour { get; set; }
        public string Path { get; set; }
        public int Pv { get; set; }
        public int Uv { get; set; }
    }
}
