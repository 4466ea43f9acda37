/*
 * Carries user, session and module identifiers for a check_user request; the session ID is kept as
 * text and parsed to a long on each read.
 */
namespace HttpTrade.Zenvovel.MEBS.VO
{
    using ToolsLibrary.util;

    /// <summary>
    /// 发送给服务器的验证身份请求消息的Value
    /// </summary>
    public class CheckUserReqVO : ReqVO
    {
        private string USER_ID;
        private string SESSION_ID;
        private string MODULE_ID;

        public CheckUserReqVO()
        {
            // Every new instance is already named check_user, so callers need not set it.
            Name = Lib.ProtocolName.check_user;
        }

        public string UserID
        {
            get { return USER_ID; }
            set { USER_ID = value; }
        }

        public long SessionID
        {
            get { return Tools.StrToLong(SESSION_ID); }
            set { SESSION_ID = value.ToString(); }
        }
        /// <summary>
        /// 下发套餐编号
        /// </summary>
        public string ModuleID
        {
            get { return MODULE_ID; }
            set { MODULE_ID = value; }
        }

        
    }
}
