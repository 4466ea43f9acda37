/*
 * Checks that CheckUserReqVO.ToXml writes escaped values under check_user in declaration order,
 * that SessionID round-trips as the number 42, and that a never-set SessionID reads as -1.
 */
using HttpTrade.Zenvovel.MEBS.VO;
using Xunit;

namespace Tests
{
    public class CheckUserReqVOTests
    {
        [Fact]
        public void CheckUserRequestWritesItsFieldsAsXml()
        {
            CheckUserReqVO req = new CheckUserReqVO();
            req.UserID = "a<b&\"c\"";
            req.SessionID = 42;
            req.ModuleID = "7";
            Assert.Equal("<REQ name=\"check_user\"><USER_ID>a&lt;b&amp;&quot;c&quot;</USER_ID><SESSION_ID>42</SESSION_ID>"
                + "<MODULE_ID>7</MODULE_ID></REQ>", req.ToXml());
            Assert.Equal(42, req.SessionID);
        }

        [Fact]
        public void SessionIDThatWasNeverSetReadsAsMinusOne()
        {
            Assert.Equal(-1, new CheckUserReqVO().SessionID);
        }
    }
}
