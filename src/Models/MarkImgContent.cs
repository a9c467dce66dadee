using System;

namespace NordaRo.Models
{
    /// <summary>
    /// 标识内容类
    /// </summary>
    public class MarkImgContent
    {
        /// <summary>
        /// 标识不做描述内容
        /// </summary>
        public String MarkNoDec
        {
            get;
            set;
        }

        /// <summary>
        /// 是否存在标识
        /// </summary>
        public Boolean ExistMark
        {
            get;
            set;
        }

        /// <summary>
        /// 中文名
        /// </summary>
        public String MarkCnName
        {
            get;
            set;
        }

        /// <summary>
        /// 英文名
        /// </summary>
        public String MarkEngName
        {
            get;
            set;
        }

        /// <summary>
        /// 标识类型
        /// </summary>
        public String MarkImgType
        {
            get;
            set;
        }

        /// <summary>
        /// 标识图像路径 
        /// </summary>
        public String MarkImagePath
        {
            get;
            set;
        }
    }
}
