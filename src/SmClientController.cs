using CALNELIA.AppStatistics.SingleApp.Entity;
using Microsoft.AspNetCore.Mvc;
using CALNELIA.AppCore.Dataview;
using Furion.DynamicApiController;

namespace CALNELIA.AppStatistics.SingleApp.Controllers
{
    /// <summary>
    /// 客户端控制器
    /// </summary>
    [ApiDescriptionSettings("StatisticsApi", Order = 90)]
    public class SmClientController : DataviewApiController<StatisticsClient>
    {
    }
}
