/*
 * Saves two settings through AppConfiguration and reads each straight back. It then overwrites one
 * with an empty string, which reads back as empty, just as a key never saved would.
 */
using CyroTo.Util;
using Xunit;

namespace CyroTo.Tests
{
    public class AppConfigurationTest
    {
        [Fact]
        public void SavedValueIsReadBackAndClearedValueReadsEmpty()
        {
            AppConfiguration.SetAppConfig("autologin", "true");
            AppConfiguration.SetAppConfig("userid", "shop01");
            Assert.Equal("true", AppConfiguration.GetAppConfig("autologin"));
            Assert.Equal("shop01", AppConfiguration.GetAppConfig("userid"));

            // 로그아웃: 자동 로그인이 꺼져 다음 실행에 스스로 로그인하지 않는다
            AppConfiguration.SetAppConfig("autologin", "");
            Assert.Equal("", AppConfiguration.GetAppConfig("autologin"));
        }
    }
}
