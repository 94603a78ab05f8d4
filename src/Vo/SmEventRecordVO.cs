namespace CALNELIA.AppStatistics.SingleApp.Vo
{
    /// <summary>
    /// 上报事件参数
    /// </summary>
    public class SmEventRecordVO
    {
        public string AppKey { get; set; }
        public string ClientNo { get; set; }
        public string ChannelKey { get; set; }
        public string EventName { get; set; }
        public string Path { get; set; }
    }
}
