using Microsoft.AspNetCore.Mvc;
using CALNELIA.AppCore.Dataview;
using Furion.DynamicApiController;
using CALNELIA.AppStatistics.SingleApp.Dataviews;

namespace CALNELIA.AppStatistics.SingleApp.Controllers
{
    /// <summary>
    /// 应用统计控制器
    /// </summary>
    [ApiDescriptionSettings("StatisticsApi", Order = 90)]
    public class SmEverydayEventController : DataviewApiController<StatisticsEverydayEventDV>
    {
    }
}
