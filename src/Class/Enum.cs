using System;
using System.ComponentModel;
using System.Windows;

namespace NordaRo.Class
{
   /// <summary>
   /// Inside NordaRo.Class the name Enum refers to this class rather than System.Enum.
   /// </summary>
   public class Enum
    {
        public Enum()
        { }

        /// <summary>
        /// 导出枚举
        /// </summary>
        public enum ToWordType
        {
            /// <summary>
            /// Values run 0 to 5 in declaration order, so reordering changes any stored or compared
            /// numbers.
            /// </summary>
            [Description("查询结果")]
            QueryResult,

            [Description("事务流程")]
            SWLC,

            [Description("商标公告")]
            SBGG,

            [Description("商品服务")]
            SPFW,

            [Description("商标档案")]
            SBDA,
            
            /// <summary>
            /// SPFW and SBDAfw share this description, so a lookup from description back to value
            /// cannot tell them apart.
            /// </summary>
            [Description("商品服务")]
            SBDAfw,

            
        }

        /// <summary>
        /// Explicit values stop at 2 and the rest continue from there, so 商品服务类别 is 3 and 序列号 is 9.
        /// </summary>
        public enum TestCaseInfoEnum
        {
            #region 图样状态

            /// <summary>
            /// 商标图样
            /// </summary>
            商标图像 = 0,

            /// <summary>
            /// 中文名称
            /// </summary>
            中文名称 = 1,

            /// <summary>
            /// 西文名称
            /// </summary>
            西文名称 = 2,

            /// <summary>
            /// 类别
            /// </summary>
            商品服务类别,

            /// <summary>
            /// 注册人名称
            /// </summary>
            注册人名称,

            /// <summary>
            /// 注册号
            /// </summary>
            注册号或申请号,

            /// <summary>
            /// 申请日期
            /// </summary>
            申请日期,

            /// <summary>
            ///  初审日期
            /// </summary>
            初审日期,

            /// <summary>
            /// 注册日期
            /// </summary>
            注册日期,

            /// <summary>
            /// 序列号
            /// </summary>
            序列号
                      
            #endregion

        }

        /// <summary>
        /// 查询库类别
        /// </summary>
        public enum SearchType
        {
            #region 查询库类别
            /// <summary>
            /// 商标数据库
            /// </summary>
            SBSB,

            /// <summary>
            /// 商标初审
            /// </summary>
            SBCX,

            /// <summary>
            /// 商标近似
            /// </summary>
            SBJC,

            /// <summary>
            /// 其他
            /// </summary>
            Other,
            #endregion
        }

        /// <summary>
        /// 在线检索方式
        /// </summary>
        public enum QueryType
        {
            #region 在线检索方式

            /// <summary>
            /// 相同
            /// </summary>
            Same,

            /// <summary>
            /// 包含
            /// </summary>
            PartSame,

            /// <summary>
            /// 近似
            /// </summary>
            Similar,
            #endregion
        }

        /// <summary>
        /// 查询模式
        /// </summary>
        public enum InquiryMode
        {
            #region 检索图样模式
            /// <summary>
            /// 检索分类图样
            /// </summary>
            Mix,

            /// <summary>
            /// 检索图文组合图样
            /// </summary>
            Img,

            /// <summary>
            /// 检索文字图样
            /// </summary>
            Text,
            #endregion
        }

    }
}
