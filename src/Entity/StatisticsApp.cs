/*
 * Describes an app by Id, Key and Name; the other statistics rows point to it through AppId.
 */
namespace CALNELIA.AppStatistics.SingleApp.Entity
{
    /// <summary>
    /// 应用
    /// </summary>
    public class StatisticsApp
    {
        public long Id { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
    }
}
