using GalaSoft.MvvmLight;

namespace NordaRo.Models
{
    /// <summary> 商标监测案件列表页面数据模型 </summary>
    class MonitorCaseListModel
    {
        /// <summary> 自增ID </summary>
        public int AutoID { get; set; }

        /// <summary> 案件ID </summary>
        public int CaseID { get; set; }

        /// <summary> 案件编号 </summary>
        public string CaseNumber { get; set; }

        /// <summary>监测内容(商标名称,联系人)</summary>
        public string MonitoringContent { get; set; }

        /// <summary>商品类别(01,04,....,35)</summary>
        public string MarkClass { get; set; }
    }
}
