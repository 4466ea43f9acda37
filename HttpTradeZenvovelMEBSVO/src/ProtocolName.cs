namespace HttpTrade.Zenvovel.MEBS.Lib
{
    /// <summary>
    /// 请求消息所带的协议名称
    /// </summary>
    public enum ProtocolName
    {
        /// <summary>
        /// 验证身份
        /// </summary>
        check_user
    }
}
