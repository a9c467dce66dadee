using log4net;
using log4net.Config;
using System;
using System.IO;

namespace AutoUpgradeProgram.GeneralMethod
{
    /// <summary>
    /// Log4Net日志助手类
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Resource中logger实例
        /// </summary>
        private static ILog _logger = null;
        /// <summary>
        /// repository名称
        /// </summary>
        private static readonly string C_RepositoryName = "FrameworkRepository";
        /// <summary>
        /// 配置文件名称
        /// </summary>
        private static readonly string C_ConfigFilePath = "log4net.config";

        /// <summary>
        /// 初始化Log4NetHelper
        /// </summary>
        public static void Init()
        {
            // Runs only while _logger is null, so the repository is created once. A second
            // CreateRepository with the same name would throw.
            if (_logger == null)
            {
                // This is the process working directory, which is not always the exe folder.
                string filepath = Directory.GetCurrentDirectory();
                // Set before the config is loaded, so anything in it that reads LogsDirectory sees
                // this path.
                log4net.GlobalContext.Properties["LogsDirectory"] = filepath;
                //指定配置文件
                FileInfo configFile = new FileInfo(filepath + "\\" + C_ConfigFilePath);
                //创建仓储
                log4net.Repository.ILoggerRepository repository = LogManager.CreateRepository(C_RepositoryName);
                //指定自定义Resource中的logger实例
                _logger = LogManager.GetLogger(C_RepositoryName, "MarkLog");

                // A new repository reports every level disabled until it is configured, so the
                // config file is loaded while it is not.
                if (!repository.Configured)
                {
                    //加载配置文件
                    XmlConfigurator.Configure(repository, configFile);
                }
            }
        }

        /// <summary>
        /// 记录Info 日志文件
        /// </summary>
        /// <param name="info">信息</param>
         public static void Info(string info)
         {
            // Info, Warn and Error all need Init to have run first; otherwise _logger is null.
            if (_logger.IsInfoEnabled)
                _logger.Info(info);
         }

        /// <summary>
        /// 记录Warn日志文件
        /// </summary>
        /// <param name="info">信息</param>
        public static void Warn(string info)
        {
            if (_logger.IsWarnEnabled)
                _logger.Warn(info);
        }

        public static void Error(Exception ex)
        {
            if (_logger.IsErrorEnabled)
                _logger.Error(ex);
        }

        public static void Error(object message)
        {
            if (_logger.IsErrorEnabled)
                _logger.Error(message);
        }

        public static void Error(string info, Exception ex)
        {
            if (_logger.IsErrorEnabled)
                _logger.Error(info, ex);
        }
    }
}
