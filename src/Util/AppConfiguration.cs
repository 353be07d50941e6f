using System.Configuration;

namespace CyroTo.Util
{
    /// <summary>
    /// 프로그램 설정(App.config의 appSettings)을 읽고 저장한다. 저장한 값은 다음 실행에도 남는다.
    /// </summary>
    class AppConfiguration
    {
        /// <summary>
        /// 설정값 읽기: 없는 키는 ""
        /// </summary>
        public static string GetAppConfig(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        /// <summary>
        /// 설정값 저장하기
        /// </summary>
        public static void SetAppConfig(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
