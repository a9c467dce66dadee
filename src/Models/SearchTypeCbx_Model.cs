namespace NordaRo.Models
{
    /// <summary>
    /// 查询模式下拉框数据模式
    /// </summary>
    public class SearchTypeCbx_Model
    {
        /// <summary>
        /// 查询模式下拉框Value
        /// </summary>
        public int SearchType_Combox_ID { get; set; }

        /// <summary>
        /// 查询模式下拉框Text
        /// </summary>
        public string QueryType_Combox_Name { get; set; }
    }
}
