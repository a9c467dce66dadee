using System.Collections.Generic;

namespace NordaRo.Print
{
    /// <summary>
    /// 设备档案表格式
    /// </summary>
    public class SBDA_Table_Print_Model
    {
        /// <summary>
        ///         标题：设备名，设备档案总查全检USPTOS商标....
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Read-only view of the public list below; both names refer to the same list.
        /// </summary>
        public List<SBDA_Table_Model> SBDA_Table_List { get { return sBDA_Table_Models; } }
        public List<SBDA_Table_Model> sBDA_Table_Models = new List<SBDA_Table_Model>();
    }
    /// <summary>
    /// Number is assigned when the row is printed rather than read from the database; MarkClass
    /// holds a single class number.
    /// </summary>
    public class SBDA_Table_Model
    {
        /// <summary>
        /// 序号：不取DB
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 名称：轉部呀、加菈⑦米、
        /// </summary>
        public string GoodsName { get; set; }
        /// <summary>
        /// 名称：全分类申请、中国注册总查、国际注册总查、USPTOS商标
        /// </summary>
        public string MarkGroup { get; set; }
        /// <summary>
        /// 类别：<1-34,1-45,35-39,40-45>
        /// </summary>
        public int MarkClass { get; set; }
    }
    /// <summary>
    /// 设备档案详细格式
    /// </summary>
    public class SBDA_Grid_Print_Model
    {
        /// <summary>
        ///    标题，商标号  相似群  类别
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 商标号
        /// </summary>
        public string MarkNo { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public string MarkShowName { get; set; }
        /// <summary>
        ///类别：国际商标类（附加商品与服务）
        /// </summary>
        public string MarkType { get; set; }
        /// <summary>
        /// 3-11-22
        /// </summary>
        public string MarkClass { get; set; }
        /// <summary>
        /// 非普通商标
        /// </summary>
        public string IsCommon { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public string ApplicationDate { get; set; }
        /// <summary>
        /// 优先权日期
        /// </summary>
        public string PriorityDate { get; set; }
        /// <summary>
        /// 国际注册日期 
        /// </summary>
        public string InternationalRegisterDate { get; set; }
        /// <summary>
        /// 后期指定日期
        /// </summary>
         public string SubsequentDate { get; set; }

        /// <summary>
        /// 初审公告期号
        /// </summary>
        public string PreliminaryPublishIssue { get; set; }
        /// <summary>
        /// 注册公告期号
        /// </summary>
        public string RegisterPublishIssue { get; set; }

        /// <summary>
        /// 初审公告日期
        /// </summary>
        public string PreliminaryPublishDate { get; set; }
        /// <summary>
        /// 注册公告日期
        /// </summary>
        public string RegisterPublishDate { get; set; }

        /// <summary>
        /// 申请人名义
        /// </summary>
        public string HolderNameCn { get; set; }
        /// <summary>
        /// 商标申请人地址
        /// </summary>
        public string HolderAddrCn { get; set; }
        /// <summary>
        /// 有效期（下期续展）
        /// </summary>
        public string Timelimit { get; set; }
        /// <summary>
        /// 代理人名称
        /// </summary>
        public string AgentName { get; set; }
       /// <summary>
        /// 有效性
       /// </summary>
        public string IsValid { get; set; }
        /// <summary>
        /// 最后公告名
        /// </summary>
        public string LastPublishName { get; set; }
        /// <summary>
        /// 最后处理名
        /// </summary>
        public string LastProcessName { get; set; }
        /// <summary>
        /// 商标图片
        /// </summary>
        public string MarkImagePath { get; set; }
        /// <summary>
        /// 类似群
        /// </summary>
        public string Lsq { get; set; }
        public string GoodName { get; set; }



    }
}
