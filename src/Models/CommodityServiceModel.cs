namespace NordaRo.Models
{
    /// <summary>
    /// 商品服务模型
    /// </summary>
    public class CommodityServiceModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 商品服务名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 商标类别
        /// </summary>
        public string MarkGroup { get; set; }
    }
}
