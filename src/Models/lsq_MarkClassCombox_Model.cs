namespace NordaRo.Models
{
    /// <summary>
    /// 类似群类别下拉框模型
    /// </summary>
    public class lsq_MarkClassCombox_Model
    {
        /// <summary>
        /// 类似群类别下拉框Value
        /// </summary>
        public string lsq_Combox_ID { get; set; }


        /// <summary>
        /// 类似群类别下拉框Text
        /// </summary>
        public string lsq_Combox_Name { get; set; }
    }
}
