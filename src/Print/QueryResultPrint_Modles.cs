using System.Collections.Generic;

namespace NordaRo.Print
{
    public class QueryResult_Table_Print_Model
    {
        /// <summary>
        ///         标题：设备名，设备档案总查全检USPTOS商标....
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gives the same list instance as queryResult_Table_Models; adding to either one shows up
        /// in both.
        /// </summary>
        public List<QueryResult_Table_Model> QueryResult_Table_List { get { return queryResult_Table_Models; } }
        public List<QueryResult_Table_Model> queryResult_Table_Models = new List<QueryResult_Table_Model>();
    }
    public class QueryResult_Table_Model
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public int MarkClass { get; set; }
        /// <summary>
        /// 审查通知书编号
        /// </summary>
        public string MarkNo { get; set; }
        /// <summary>
        /// 商标图样
        /// </summary>
        public string TradeMark_Img { get; set; }
        /// <summary>
        /// 申请人
        /// </summary>
        public string Applicant { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public string AppDate { get; set; }
        /// <summary>
        /// 注册时间
        /// </summary>
        public string RegistrationDate { get; set; }
        /// <summary>
        /// 已核准注册绿色，这设置成紫色
        /// </summary>
        public string Status { get; set; }
    }

}
