/*
 * Stores one reported hit; each daily report picks rows by the date part of CreatedAt, local time
 * set at construction, and counts distinct ClientNo values as visitors.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 事件记录
    /// </summary>
    public class StatisticsEventRecord
    {
        public long Id { get; set; }
        public long AppId { get; set; }
        public long? MemberId { get; set; }
        public string ChannelKey { get; set; }
        public string EventName { get; set; }
        public string ClientNo { get; set; }
        public string Path { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.Now;
    }
}
