/*
 * Builds daily report rows from the event records whose CreatedAt falls on one day, yesterday when
 * no date is given. Each public method reads that day's records into memory, groups them with LINQ
 * and hands the row builder to Save, which deletes, checks and inserts. Uv counts distinct client
 * numbers in a group, so repeated hits by one client count once.
 */
using System.Linq.Expressions;
using CALNELIA.AppStatistics.SingleApp.Dataviews;
using CALNELIA.AppStatistics.SingleApp.Entity;
using SqlSugar;

namespace CALNELIA.AppStatistics.SingleApp.Services
{
    /// <summary>
    /// 统计报表服务：由某天（默认昨天）的事件记录生成日报
    /// </summary>
    public class SmStatisticsReportService(ISqlSugarClient dbClient)
    {
        /// <summary>
        /// 每日访问报表，按应用和路径
        /// </summary>
        public void CreateAccessRecordReport(DateTime? date, bool overwrite)
        {
            var day = Day(date);
            // Daily rows differ from hourly ones by a null Hour, so this run neither deletes nor
            // checks hourly rows. Example: three /a records from c1, c1 and c2 give Pv 3, Uv 2.
            Save(overwrite, a => a.Date == day && a.Hour == null, () => Records(day).GroupBy(a => (a.AppId, a.Path))
                .Select(g => new StatisticsEverydayAccessDV { AppId = g.Key.AppId, Date = day, Path = g.Key.Path, Pv = g.Count(), Uv = Uv(g) }));
        }

        /// <summary>
        /// 每小时访问报表，按应用、路径和小时
        /// </summary>
        public void CreateAccessRecordReportToHour(DateTime? date, bool overwrite)
        {
            var day = Day(date);
            // Hour is the local clock hour, 0 to 23, of each CreatedAt; hits on a path at 9 and at
            // 14 give two rows.
            Save(overwrite, a => a.Date == day && a.Hour != null, () => Records(day).GroupBy(a => (a.AppId, a.Path, a.CreatedAt.Hour))
                .Select(g => new StatisticsEverydayAccessDV { AppId = g.Key.AppId, Date = day, Hour = g.Key.Hour, Path = g.Key.Path, Pv = g.Count(), Uv = Uv(g) }));
        }

        /// <summary>
        /// 每日事件报表，按应用和事件名
        /// </summary>
        public void CreateEventRecordReport(DateTime? date, bool overwrite)
        {
            var day = Day(date);
            Save(overwrite, a => a.Date == day, () => Records(day).GroupBy(a => (a.AppId, a.EventName))
                .Select(g => new StatisticsEverydayEventDV { AppId = g.Key.AppId, Date = day, EventName = g.Key.EventName, Count = g.Count(), Uv = Uv(g) }));
        }

        /// <summary>
        /// 每日客户端报表：活跃数与其中当天新建的数
        /// </summary>
        public void CreateClientReport(DateTime? date, bool overwrite)
        {
            var day = Day(date);
            Save(overwrite, a => a.Date == day, () =>
            {
                // Clients carry no app, so a client created that day counts as new in every app
                // where it has records; one created without records that day counts nowhere. Read
                // only when Save goes on to insert.
                var newClients = dbClient.Queryable<StatisticsClient>().Where(a => a.CreatedAt.Date == day).Select(a => a.ClientNo).ToList();
                return Records(day).GroupBy(a => a.AppId)
                    .Select(g => new StatisticsEverydayClient { AppId = g.Key, Date = day, NewCount = g.Select(a => a.ClientNo).Distinct().Count(newClients.Contains), ActiveCount = Uv(g) });
            });
        }

        /// <summary>
        /// Null means yesterday; a given value keeps only its date part.
        /// </summary>
        private static DateTime Day(DateTime? date) => (date ?? DateTime.Today.AddDays(-1)).Date;

        private static int Uv(IEnumerable<StatisticsEventRecord> records) => records.Select(a => a.ClientNo).Distinct().Count();

        private List<StatisticsEventRecord> Records(DateTime day) => dbClient.Queryable<StatisticsEventRecord>().Where(a => a.CreatedAt.Date == day).ToList();

        // 覆盖时先删除当天的行；当天已有行则不再读取和写入
        private void Save<T>(bool overwrite, Expression<Func<T, bool>> dayRows, Func<IEnumerable<T>> rows) where T : class
        {
            if (overwrite) dbClient.Deleteable<T>().Where(dayRows).ExecuteCommand();
            if (dbClient.Queryable<T>().Where(dayRows).Count() > 0) return;
            foreach (var row in rows()) dbClient.Insertable(row).ExecuteReturnSnowflakeId();
        }
    }
}
