/*
 * Gives each subclass's entity type a GET Page endpoint and a POST Add endpoint, both using the
 * database client of the current request. Page 2 with pageSize 20 returns rows 21 to 40; Add
 * stores the body and returns its new snowflake Id.
 */
using Furion;
using Furion.DynamicApiController;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;

namespace CALNELIA.AppCore.Dataview
{
    /// <summary>
    /// 数据视图控制器基类：分页与新增
    /// </summary>
    public abstract class DataviewApiController<T> : IDynamicApiController where T : class
    {
        private static ISqlSugarClient Db => App.HttpContext.RequestServices.GetRequiredService<ISqlSugarClient>();

        /// <summary>
        /// 分页查询
        /// </summary>
        [HttpGet]
        public List<T> Page(int pageIndex = 1, int pageSize = 20) => Db.Queryable<T>().ToPageList(pageIndex, pageSize);

        /// <summary>
        /// 新增，返回雪花 Id
        /// </summary>
        [HttpPost]
        public long Add([FromBody] T entity) => Db.Insertable(entity).ExecuteReturnSnowflakeId();
    }
}
