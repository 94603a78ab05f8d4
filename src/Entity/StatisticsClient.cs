/*
 * Keeps a client number with its user agent; the date of CreatedAt decides whether the daily
 * client report counts it as new.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 客户端
    /// </summary>
    public class StatisticsClient
    {
        public long Id { get; set; }
        public string ClientNo { get; set; }
        public string UserAgent { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public DateTime UpdatedAt { get; set; } = DateTime.Now;
    }
}
