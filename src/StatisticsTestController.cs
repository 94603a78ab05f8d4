/*
 * Exposes POST endpoints under the controller's route that run report generation in
 * SmStatisticsReportService on demand, each forwarding its optional date unchanged. The two
 * access-record actions pass true as the second argument, while the event and client actions pass
 * false.
 */
using Furion.DynamicApiController;
using CALNELIA.AppStatistics.SingleApp.Services;
using CALNELIA.AppStatistics.SingleApp.Vo;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;

namespace CALNELIA.AppStatistics.SingleApp.Controllers
{
    /// <summary>
    /// 静态统计控制器
    /// </summary>
    [ApiDescriptionSettings("StatisticsApi", Order = 90)]
    [Route("[controller]")]
    [UnifyProvider("CALNELIA")]
    public class StatisticsTestController : IDynamicApiController
    {
        /// <summary>
        /// Injected service shared by every action here.
        /// </summary>
        private SmStatisticsReportService SmStatisticsReportService;
        public StatisticsTestController(SmStatisticsReportService smStatisticsReportService)
        {
            SmStatisticsReportService = smStatisticsReportService;
        }

        /// <summary>
        /// 生成访问记录统计报表
        /// </summary>
        [HttpPost]
        public void CreateAccessRecordTest(DateTime? date=null)
        {
            // Passes true, the same flag the hourly access report uses.
            SmStatisticsReportService.CreateAccessRecordReport(date, true);
        }

        /// <summary>
        /// 生成事件记录统计报表
        /// </summary>
        [HttpPost]
        public void CreateEventRecordReportTest(DateTime? date=null)
        {
            // Passes false, unlike the access-record reports.
            SmStatisticsReportService.CreateEventRecordReport(date, false);
        }

        /// <summary>
        /// 生成客户端记录统计报表
        /// </summary>
        [HttpPost]
        public void CreateClientReport(DateTime? date=null)
        {
            // Also passes false.
            SmStatisticsReportService.CreateClientReport(date, false);
        }

        /// <summary>
        /// 生成访问记录统计报表，小时
        /// </summary>
        [HttpPost]
        public void CreateAccessRecordReportToHour(DateTime? date=null)
        {
            SmStatisticsReportService.CreateAccessRecordReportToHour(date, true);
        }

        /// <summary>
        /// Binds an SmEventRecordVO from the request and returns without using it.
        /// </summary>
        [HttpPost]
        public void queryTest(SmEventRecordVO vo)
        {
            
        }
    }
}
