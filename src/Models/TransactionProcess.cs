namespace NordaRo.Models
{
    /// <summary>
    /// 交易流程模型
    /// </summary>
    public class TransactionProcess
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public string XiangMu { get; set; }

        /// <summary>
        /// 流程日期
        /// </summary>
        public string LiuchengDate { get; set; }

        /// <summary>
        /// 流程步骤
        /// </summary>
        public string StepName { get; set; }

        /// <summary>
        /// 引用
        /// </summary>
        public string Inference { get; set; }
    }
}
