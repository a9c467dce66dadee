namespace NordaRo.Models
{
    /// <summary>
    /// 图形检索动态修改日期类型模式
    /// </summary>
    public class DateTypeCombox_Model
    {
        /// <summary>
        /// 动态修改日期类型Value
        /// </summary>
        public int DateType_Combox_ID { get; set; }

        /// <summary>
        /// 动态修改日期类型Text
        /// </summary>
        public string DateType_Combox_Name { get; set; }
    }
}
