using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary>
    /// 查询历史数据模型
    /// </summary>
    public class CXLS_Model : ObservableObject
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public string TaskID { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public string TaskType { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string FinishTime { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int iCount { get; set; }

        /// <summary>
        /// 查询商标图片
        /// </summary>
        public string InputImgUrl { get; set; }

        /// <summary>
        /// 查询商标类别
        /// </summary>
        public string MarkClass { get; set; }

        /// <summary>
        /// 算法模式
        /// </summary>
        public string QueryMode { get; set; }

        /// <summary>
        /// 查询模式
        /// </summary>
        public string QueryType { get; set; }

        /// <summary>
        /// 是否打开过
        /// </summary>
        public bool Enable { get; set; }
    }
}
