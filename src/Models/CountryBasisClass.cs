namespace NordaRo.Models
{
    /// <summary>
    /// 商标基本信息实体
    /// </summary>
    public struct BasicData
    {
        /// <summary>
        /// 申请号
        /// </summary>
        public string markno { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        public string markclass { get; set; }

        /// <summary>
        /// 是否驰名
        /// </summary>
        public string isWellknown { get; set; }

        /// <summary>
        /// 商标描述
        /// </summary>
        public string tm_description { get; set; }

        /// <summary>
        /// 色彩描述
        /// </summary>
        public string tmcolor_description { get; set; }

        /// <summary>
        /// 放弃专用权
        /// </summary>
        public string abandon_right { get; set; }

        /// <summary>
        /// 是否3D
        /// </summary>
        public string Is3D { get; set; }

        /// <summary>
        /// 是否普通
        /// </summary>
        public string IsCommon { get; set; }

        /// <summary>
        /// 商标类型
        /// </summary>
        public string tmForm { get; set; }

        /// <summary>
        /// 是否有地理标志
        /// </summary>
        public string Geographical { get; set; }

        /// <summary>
        /// 颜色标识
        /// </summary>
        public string color_identification { get; set; }
    }

    /// <summary>
    /// 申请人信息实体
    /// </summary>
    public struct AppPersonData
    {
        /// <summary>
        /// 中文姓名
        /// </summary>
        public string appPersonCN { get; set; }

        /// <summary>
        /// 中文地址
        /// </summary>
        public string addrCN { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string appPersonEN { get; set; }

        /// <summary>
        /// 英文地址
        /// </summary>
        public string addrEN { get; set; }

    }

    /// <summary>
    /// 商标流程信息实体
    /// </summary>
    public struct MadeliData
    {
        /// <summary>
        /// 申请号
        /// </summary>
        public string MDL_MarkNO { get; set; }

        /// <summary>
        /// 注册日期
        /// </summary>
        public string RegistrationDate { get; set; }

        /// <summary>
        /// 初审公告期号
        /// </summary>
        public string noticeDate { get; set; }

        /// <summary>
        /// 申请语言
        /// </summary>
        public string AppLanguage { get; set; }

        /// <summary>
        /// 申请类型
        /// </summary>
        public string AppType { get; set; }

        /// <summary>
        /// 公告卷期号
        /// </summary>
        public string PublicVolumn { get; set; }

        /// <summary>
        /// 公告时间
        /// </summary>
        public string PublicDate { get; set; }

        /// <summary>
        /// 延期日期
        /// </summary>
        public string LaterDate { get; set; }

        /// <summary>
        /// 商标续展注册日期
        /// </summary>
        public string BaseRegDate { get; set; }
    }


    /// <summary>
    /// 商标优先权实体
    /// </summary>
    public struct PriorityData
    {
        /// <summary>
        /// 优先权编号
        /// </summary>
        public string PriorityID { get; set; }

        /// <summary>
        /// 优先权类型
        /// </summary>
        public string PriorityType { get; set; }

        /// <summary>
        /// 优先权日期
        /// </summary>
        public string Priority_Date { get; set; }

        /// <summary>
        /// 优先权国家
        /// </summary>
        public string PriorityCountry { get; set; }

        /// <summary>
        /// 优先权商品
        /// </summary>
        public string PriorityGoods { get; set; }
    }
}
