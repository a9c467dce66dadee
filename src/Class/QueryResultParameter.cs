using System.Windows;
using System.Drawing;
using System.Data.SqlTypes;
using System.Windows.Interop;
using NordaRo;
using NordaRo.Models;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;

namespace NordaRo.Class
{
    /// <summary>
    /// Result row and detail types for the query screens. All fields are strings or ints as
    /// received from the server.
    /// </summary>
    public class QueryResultParameter
    {
        /// <summary>
        /// 商标名称
        /// </summary>
        public class SBDA
        {
            public int Id { get; set; }
            public string GoodsName { get; set; }
            public string MarkGroup { get; set; }
            public int MarkClass { get; set; }

        }
        /// <summary>
        /// 商标公告
        /// </summary>
        public class SBGG
        {
            public int Id { get; set; }
            public string PublicationDate { get; set; }
            public int AnnouncementNumber { get; set; }
            public string AnnouncementMatters { get; set; }
            public string Image { get; set; }
        }
        /// <summary> 
        /// 商品服务
        /// </summary>
        public class SBFW
        {
            public int Id { get; set; }
            public string GoodsName { get; set; }
            public string MarkGroup { get; set; }

        }
        /// <summary>
        /// 商标流程
        /// </summary>
        public class SCLC
        {
            public int Id { get; set; }
            public string MarkNO_Items { get; set; }
            public string XiangMu { get; set; }
            public string LiuchengDate { get; set; }
            public string StepName { get; set; }
            public string Inference { get; set; }

        }
        /// <summary>
        ///商标详情
        /// </summary>
        public struct TmInfo
        {
            /// <summary>
            ///商标注册号
            /// </summary>
            public string MarkNo { get; set; }
            /// <summary>
            ///商标名称中文
            /// </summary>
            public string MarkName { get; set; }
            /// <summary>
            ///商标类型
            /// </summary>
            public string MarkType { get; set; }
            /// <summary>
            ///商标类类
            /// </summary>
            public string MarkClass { get; set; }
            /// <summary>
            ///是否共有商标
            /// </summary>
            public string IsCommon { get; set; }
            /// <summary>
            /// 申请日期
            /// </summary> 
            public string ApplicationDate { get; set; }
            /// <summary>
            ///优先权日期
            /// </summary> 
            public string PriorityDate { get; set; }
            /// <summary>
            ///国际注册日期
            /// </summary> 
            public string InternationalRegisterDate { get; set; }
            /// <summary>
            ///后期指定日期
            /// </summary> 
            public string SubsequentDate { get; set; }
            /// <summary>
            ///初审公告期号
            /// </summary> 
            public string PreliminaryPublishIssue { get; set; }
            /// <summary>
            ///注册公告期号
            /// </summary> 
            public string RegisterPublishIssue { get; set; }
            /// <summary>
            ///初审公告日期
            /// </summary> 
            public string PreliminaryPublishDate { get; set; }
            /// <summary>
            ///注册公告日期
            /// </summary> 
            public string RegisterPublishDate { get; set; }
            /// <summary>
            ///申请人名称
            /// </summary> 
            public string HolderNameCn { get; set; }
            /// <summary>
            ///申请人地址
            /// </summary> 
            public string HolderAddrCn { get; set; }
            /// <summary>
            ///专用期限
            /// </summary>
            public string Timelimit { get; set; }
            /// <summary>
            /// 商标代理
            /// </summary>
            public string AgentName { get; set; }
            /// <summary>
            ///状态
            /// </summary>
            /// <returns></returns>
            public string IsValid { get; set; }
            /// <summary>
            ///最近公告
            /// </summary>
            public string LastPublishName { get; set; }
            /// <summary>
            ///最近流程
            /// </summary>
            public string LastProcessName { get; set; }
            /// <summary>
            /// 商标图片
            /// </summary>
            public string MarkImagePath { get; set; }
            /// <summary>
            /// 商标群组
            /// </summary>
            public string LsqGroup { get; set; }
            /// <summary>
            /// 商标服务
            /// </summary>
            public string Lsq { get; set; }
            /// <summary>
            /// 商标服务
            /// </summary>
            public string GoodName { get; set; }
        }
    }
}
