/*
 * Serves a tracking-pixel GET endpoint at /statistics/a.gif that turns query parameters into
 * stored statistics. The action first rejects requests missing the path, event name, app key or
 * client number, then resolves the app id from the app key. Under a static lock it inserts or
 * refreshes the client row, registers the event name for the app if it is new, and inserts one
 * event record. Every outcome, whether recorded or dropped, returns the same empty body typed
 * image/gif, so the caller cannot tell which happened.
 */
using CALNELIA.AppStatistics.SingleApp.Entity;
using Microsoft.AspNetCore.Mvc;
using CALNELIA.AppCore.Dataview;
using Furion.DynamicApiController;
using CALNELIA.AppStatistics.SingleApp.Vo;
using SqlSugar;
using System.Text;
using System.Web;
using Furion;
using System;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;

namespace CALNELIA.AppStatistics.SingleApp.Controllers
{
    /// <summary>
    /// 事件记录控制器
    /// </summary>
    [ApiDescriptionSettings("StatisticsApi", Order = 90)]
    public class SmEventRecordController : DataviewApiController<StatisticsEventRecord>
    {
        /// <summary>
        /// sqlsugar的Db上下文
        /// </summary>
        private readonly ISqlSugarClient DbClient;

        /// <summary>
        /// 客户端与事件的登记锁
        /// </summary>
        private static readonly Lock RegisterLock = new();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="dbClient"></param>
        public SmEventRecordController(ISqlSugarClient dbClient)
        {
            // Every query and write in Event goes through this injected client.
            DbClient = dbClient;
        }

        /// <summary>
        /// 上报事件
        /// </summary>
        [HttpGet("/statistics/a.gif")]
        [AllowAnonymous]
        [QueryParameters]
        public IActionResult Event(string k, string cn, string chn, string ac, string p)
        {
            // Only a null p stops here; an empty p passes this check and is stored as an empty
            // path.
            if (null == p) return new FileContentResult(Encoding.UTF8.GetBytes(""), "image/gif");

            // When cn is null or empty, the client number falls back to the Mk-Request-Client-Id
            // header; ac and p are URL-decoded again after model binding.
            var vo = new SmEventRecordVO()
            {
                AppKey = k,
                ClientNo = string.IsNullOrEmpty(cn) ? App.HttpContext.Request.Headers["Mk-Request-Client-Id"] : cn,
                ChannelKey = chn,
                EventName = HttpUtility.UrlDecode(ac),
                Path = HttpUtility.UrlDecode(p)
            };

            // If neither cn nor the header supplies a client number, ClientNo is empty and the
            // request is dropped here without any database access.
            if (string.IsNullOrEmpty(vo.EventName) || string.IsNullOrEmpty(vo.AppKey) || string.IsNullOrEmpty(vo.ClientNo)) return new FileContentResult(Encoding.UTF8.GetBytes(""), "image/gif");

            //获取请求信息
            var r = Furion.App.HttpContext.Request;

            //1. 查询appId
            var appId = DbClient.Queryable<StatisticsApp>().Where(a => a.Key == vo.AppKey).Select(a => a.Id).First();

            // An appId of 0 means the key matched no app, so all registration and record writes
            // are skipped. The lock is static, so within this process these steps run one request
            // at a time, which stops two requests for the same client or event name from both
            // finding no row and both inserting.
            if (appId != 0)
            lock (RegisterLock)
            {
                var reqUrl = r.Headers["request-from"].ToString();

                var remote = App.HttpContext.GetRemoteIpAddressToIPv4();

                //2. 创建Client
                var client = DbClient.Queryable<StatisticsClient>().Where(sc => sc.ClientNo == vo.ClientNo).First();

                // A new client is stored with the request's User-Agent; a known client only gets
                // its UpdatedAt refreshed.
                if(client == null)
                {
                    DbClient.Insertable<StatisticsClient>(new()
                    {
                        ClientNo = vo.ClientNo,
                        UserAgent = r.Headers["User-Agent"].ToString(),
                    }).ExecuteReturnSnowflakeId();

                }else{
                    
                    // In SqlSugar's SetColumns, the == expression assigns the column rather than
                    // comparing it.
                    DbClient.Updateable<StatisticsClient>()
                    .SetColumns(a=>a.UpdatedAt == DateTime.Now)
                    .Where(a => a.Id == client.Id).ExecuteCommand();
                }

                // Event names are registered per app, so one name may exist once in each app.
                if (DbClient.Queryable<StatisticsEvent>().Where(a => a.AppId == appId && a.Name == vo.EventName).Count() == 0)
                {
                    DbClient.Insertable<StatisticsEvent>(new()
                    {
                        Name = vo.EventName,
                        AppId = appId
                    }).ExecuteReturnSnowflakeId();
                }

                

                //4. 保存访问记录
                DbClient.Insertable<StatisticsEventRecord>(new()
                {
                    AppId = appId,
                    MemberId =  string.IsNullOrEmpty(AuthenticationServiceProvider.GetAuthUserId())
                                ? null : Convert.ToInt64(AuthenticationServiceProvider.GetAuthUserId()),
                    ChannelKey = vo.ChannelKey,
                    EventName = vo.EventName,
                    ClientNo = vo.ClientNo,
                    Path = vo.Path,
                }).ExecuteReturnSnowflakeId();
            }

            return new FileContentResult(Encoding.UTF8.GetBytes(""), "image/gif");
        }



    }
}
