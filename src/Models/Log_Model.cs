using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary>日志模型</summary>
    public class Log_Model : ViewModelBase
    {
        /// <summary>ID</summary>
        public int Id { get; set; }
        /// <summary>登录设备</summary>
        public string LgnDevice { get; set; }
        /// <summary>备注</summary>
        public string Remo { get; set; }
        /// <summary>设备登录时间</summary>
        public string DateTime { get; set; }
    }
}
