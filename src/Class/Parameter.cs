/*
 * Holds static state shared by the trademark search screens: lookup arrays of display names and
 * field codes, paging and filter settings, and image and card values. Every member is static, so
 * all screens read and write one shared copy. ChangeTypeCode turns a display name from these
 * arrays into the numeric query type. CommonList builds the login fields that Interface and
 * QueryAPI attach to requests.
 */
using System.Collections.Generic;
using System.Windows;

namespace NordaRo.Class
{
    public class Parameter
    {
        /// <summary>
        /// 菜单中英对应数据
        /// </summary>
        // 商标名称中文 商标名称西文 图形要素编码 注册号 注册人名称中文 注册人名称西文 注册人地址中文 注册人地址西文 代理机构中文 代理机构西文 商品服务中文 商品服务西文 拼音 数字 符号
        public static string[] QueryType_shuzu = { "商标名称中文", "商标名称西文", "商标图形要素", "注册号", "注册人名称中文", "代理机构中文", "商品服务中文", "拼音" };
        /// <summary>
        /// Index 0 is the no-filter choice; the other entries name a kind of date.
        /// </summary>
        public static string[] DateType_shuzu = { "不过滤", "申请日期", "初审公告日", "注册公告日" };
        public static string[] CODE_DEFAULT_BRAND_NAME_CN = { "a1", "a2", "a3", "a4", "a5", "a6", "a9", "g4" };                       //商标名称中文
        /// <summary>
        /// The code arrays overlap: "b7" and "b8" are also in CODE_DEFAULT_SYMBOL, and "h6" is also
        /// in CODE_DEFAULT_NUMBER, so one code can belong to more than one group.
        /// </summary>
        public static string[] CODE_DEFAULT_BRAND_NAME_EN = { "b1", "b2", "b3", "b4", "b5", "b6", "b7", "b8", "h1", "h4", "h6", "h7" }; //商标名称西文
        public static string[] CODE_DEFAULT_GRAPHI_ELEMENT = { "c1", "c2" };                                                         //图形要素编码
        public static string[] CODE_DEFAULT_REG_NO = { "y0" };                                                                      //注册号
        public static string[] CODE_DEFAULT_REG_NAME_CN = { "y1" };                                                                 //注册人名称中文
        public static string[] CODE_DEFAULT_REG_NAME_EN = { "y5" };                                                                 //注册人名称西文
        public static string[] CODE_DEFAULT_REG_ADDRESS_CN = { "y9" };                                                              //注册人地址中文
        public static string[] CODE_DEFAULT_REG_ADDRESS_EN = { "y13" };                                                             //注册人地址西文
        public static string[] CODE_DEFAULT_AGENCY_CN = { "y17" };                                                                  //代理机构中文
        public static string[] CODE_DEFAULT_AGENCY_EN = { "y21" };         //代理机构西文
        public static string[] CODE_DEFAULT_SERVICE_CN = { "y25" };                                                                 //商品服务中文
        public static string[] CODE_DEFAULT_SERVICE_EN = { "y27" };                                                                 //商品服务西文
        public static string[] CODE_DEFAULT_GRAPHI_FEATURES = { "c3", "c4" };                                                         //拼音
        public static string[] CODE_DEFAULT_NUMBER = { "h5", "h6" };                                                                //数字
        public static string[] CODE_DEFAULT_SYMBOL = { "b7", "b8" };                                                               //符号
        /// <summary>
        /// Maps a display name to a type index. Unknown names fall back to 0. Index 9 is never
        /// returned.
        /// </summary>
        public static int ChangeTypeCode(string name)
        {
            // Because the result starts at 0, an unknown name, including null, gives the same
            // result as 商标名称中文.
            int code = 0;
            // The position in QueryType_shuzu is not the code. For example, 代理机构中文 sits at index 5
            // of that array but maps to 8, and 商品服务中文 at index 6 maps to 10.
            if (name == "商标名称中文")
            {
                code = 0;
            }
            else if (name == "商标名称西文")
            {
                code = 1;
            }
            else if (name == "图形要素编码" || name == "商标图形要素")
            {
                // This accepts both the 商标图形要素 label used in QueryType_shuzu and the 图形要素编码 label
                // from the comment above the arrays.
                code = 2;
            }
            else if (name == "注册号")
            {
                code = 3;
            }
            else if (name == "注册人名称中文")
            {
                code = 4;
            }
            else if (name == "注册人名称西文")
            {
                code = 5;
            }
            else if (name == "注册人地址中文")
            {
                code = 6;
            }
            else if (name == "注册人地址西文")
            {
                code = 7;
            }
            else if (name == "代理机构中文")
            {
                code = 8;
            }
            else if (name == "商品服务中文")
            {
                code = 10;
            }
            else if (name == "商品服务西文")
            {
                code = 11;
            }
            else if (name == "拼音")
            {
                // 拼音, 数字 and 符号 map to 12, 13 and 14, although only 拼音 appears in QueryType_shuzu.
                code = 12;
            }
            else if (name == "数字")
            {
                code = 13;
            }
            else if (name == "符号")
            {
                code = 14;
            }
            return code;
        }
        /// <summary>
        /// 搜索分割页数
        /// </summary>
        public static int PerPageCount { get; set; } = 100;
        /// <summary>
        /// 搜索分割页数
        /// </summary>
        public static int iPage { get; set; } = 1;
        /// <summary>
        /// 商标类别
        /// </summary>
        public static bool MarkClass { get; set; } = false;
        /// <summary>
        /// 会话次数
        /// </summary>
        public static List<int> list { get; set; } = new List<int>();
        /// <summary>
        /// 商品类型
        /// </summary>
        public static string CommodityClassification { get; set; } = string.Empty;
        /// <summary>
        /// 查询类别
        /// </summary>
        public static int SearchiType { get; set; } = 0;
        /// <summary>
        /// 日期类别
        /// </summary>
        public static int DataType { get; set; } = 1;
        /// <summary>
        /// 初始化分页数
        /// </summary>
        public static double TotalPage { get; set; }
        /// <summary>
        ///初始化总数
        /// </summary>
        public static double Total { get; set; }
        /// <summary>
        /// 三种情况提示文字
        /// </summary>
        public static string cn { get; set; }
        /// <summary>
        /// en, like cn and the other string properties below, has no initial value and stays null
        /// until a screen assigns it.
        /// </summary>
        public static string en { get; set; }
        public static string imgData { get; set; }
        public static string cardImage { get; set; }
        /// <summary>
        /// If AutoCardIDs or CustomCardImgeNames is passed to QueryAPI.ImgCard_Confirm while still
        /// null, its ToString calls throw before any request is made.
        /// </summary>
        public static string AutoCardIDs { get; set; }
        public static string CustomCardImgeNames { get; set; }
        /// <summary>
        /// 图样查询图片集
        /// </summary>
        public static List<string> imagebasic_list { get; set; } = new List<string>();
        /// <summary>
        /// 用于指明获取的是第几页数据
        /// </summary>
        public static int loadpage { get; set; }
        /// <summary>
        /// Unlike loadpage, this is a double, which matches TotalPage and Total.
        /// </summary>
        public static double loadpage_initialize { get; set; }
        /// <summary>
        /// Builds a new dictionary on each call and reads WPF_GF.User at that moment, so the fields
        /// reflect the current login and a caller that changes the result affects no other caller.
        /// </summary>
        public static Dictionary<string, string> CommonList()
        {
            // platformType, isWeb, userID and loginID go through ToString, while rand and
            // checkCode go in unconverted and may be null. PostInterface sends a null value as "",
            // and in GetInterface WebUtility.UrlEncode returns null, so the pair becomes "rand=".
            return new Dictionary<string, string>()
            {
               {"platformType",WPF_GF.User.platformType.ToString()},
            {"isWeb",WPF_GF.User.isWeb.ToString()},
            {"userID",WPF_GF.User.userID.ToString()},
            {"loginID",WPF_GF.User.loginID.ToString() },
            {"rand",WPF_GF.User.rand},
            {"checkCode",WPF_GF.User.checkCode }
            };
        }

    }
}
