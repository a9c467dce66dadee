/*
 * Wraps each server handler the trademark screens call. Every method except ImgUpLoadForm packs
 * its arguments into a string dictionary and calls Interface.PostInterface with the login fields
 * added. Those methods return the raw response text, or "" after a busy message if the call fails.
 * ImgUpLoadForm instead reads a file and sends it with the login fields as multipart form data
 * through FormUpload. It has no catch, so its file and network errors reach the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using WPF_GF;

namespace NordaRo.Class
{
    public class QueryAPI
    {
        #region 商标自定义查询
        /// <summary>
        /// 获取商品/服务数据
        /// </summary>
        /// <param name="typeCode">类别</param>
        /// <param name="groupCode">群组</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="page">页数</param>
        public static string LsqListAPI(string typeCode, string groupCode, string pageSize, string page)
        {
            // These four fields follow the common login fields in the posted body; the paging
            // values are strings and are sent unchanged.
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("typeCode", typeCode);
            fields.Add("groupCode", groupCode);
            fields.Add("pageSize", pageSize);
            fields.Add("page", page);
            return Interface.PostInterface("productGroupList", fields, true);
        }
        /// <summary>
        /// 获取商品/服务数据
        /// </summary>
        /// <param name="typeCode">类别</param>
        /// <param name="groupCode">群组</param>
        /// <param name="productName">商品服务名</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="page">页数</param>
        public static string GoodsListAPI(string typeCode, string groupCode, string productName, string pageSize, string page)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("typeCode", typeCode);
            fields.Add("groupCode", groupCode);
            fields.Add("productName", productName);
            fields.Add("pageSize", pageSize);
            fields.Add("page", page);
            // Differs from LsqListAPI only by the productName field and the productServiceList
            // handler.
            return Interface.PostInterface("productServiceList", fields, true);
        }

        public static string ImageBasicListAPI(string parentCode, string pageSize, string page)
        {
            Dictionary<string, string> fields;
            fields = new Dictionary<string, string>()
            {
                {"parentCode",parentCode },
                {"pageSize", pageSize },
                {"page",page }
            };
            // A null parentCode is accepted, because PostInterface sends null dic values as "".
            return Interface.PostInterface("imageBasicList", fields, true);
        }

        /// <summary>
        /// 图片文件上传
        /// </summary>
        /// <param name="InterfaceName">接口名称</param>
        /// <param name="filepath">文件路径</param>
        /// <param name="filepathname">文件名</param>
        /// <returns></returns>
        public static string ImgUpLoadForm(string InterfaceName, string filepath, string filepathname, string SrcImgID = "", int cardNum = -1)
        {
            string url;
            // The address is rebuilt from App.config here rather than taken from Interface's base
            // address, so a Test.txt override does not apply to uploads.
            url = Crypt.GfDeCrypt("CRYPT_KEY_PLACEHOLDER", Public_Class.GetAppConfig("Url")) + "/handler/" + InterfaceName + ".ashx";
            // The whole file is read into memory, so a missing path throws here before any request
            // is sent. No content type is given, so FormUpload sends the part as
            // application/octet-stream. It names the part filepathname, or "file" if that is null.
            var fileParameter = new FormUpload.FileParameter(File.ReadAllBytes(filepath), filepathname);
            // The login fields are written out here instead of taken from Parameter.CommonList.
            // rand and checkCode go through ToString, so a null value throws
            // NullReferenceException instead of being sent as an empty value.
            var fieldList = new Dictionary<string, object>()
                {
            {"platformType",User.platformType.ToString()},
            {"isWeb",User.isWeb.ToString()},
            {"userID",User.userID.ToString()},
            {"loginID",User.loginID.ToString() },
            {"rand",User.rand.ToString()},
            {"checkCode",User.checkCode.ToString() },
                    {"file",fileParameter},
        };
            // Only two handler names get extra fields. uploadFile sends needcut "0" with empty
            // crop values, and uploadCardImg sends the source image ID and card number. Any other
            // name posts just the login fields and the file.
            if (InterfaceName == "uploadFile")
            {
                fieldList.Add("needcut", "0");
                fieldList.Add("width", "");
                fieldList.Add("height", "");
                fieldList.Add("x1", "");
                fieldList.Add("y1", "");
                fieldList.Add("x2", "");
                fieldList.Add("y2", "");
            }
            else if (InterfaceName == "uploadCardImg")
            {
                fieldList.Add("SrcImgID", SrcImgID);
                // cardNum is boxed as an int and FormUpload formats it with string.Format, so the
                // default -1 is sent as "-1".
                fieldList.Add("cardNum", cardNum);
            }

            // FormUpload picks a fresh boundary on each call. Its GetResponse throws a
            // WebException on a non-success status, and that exception propagates out of this
            // method.
            HttpWebResponse response = FormUpload.MultipartFormDataPost(url, "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.3 Safari/535.19", fieldList);
            Stream responseStream = response.GetResponseStream();
            StreamReader responseReader = new StreamReader(responseStream, Encoding.UTF8);
            string responseText = responseReader.ReadToEnd();
            // Closing the reader also closes the response stream under it.
            responseReader.Close();
            return responseText;
        }

        /// <summary>
        /// 图形转文字拆分
        /// </summary>
        /// <param name="SrcImgID">ID</param>
        /// <param name="isAutoImgToWord">是否自动图形转文字</param>
        /// <param name="isAutoImgToImgbasic">是否自动图形转图像基础码</param>
        /// <param name="UnionType">联合查询方法</param>
        public static string Img_GetContent(string SrcImgID, int isAutoImgToWord, int isAutoImgToImgbasic, string UnionType)
        {

            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("SrcImgID", SrcImgID);
            // The two flags are ints sent as decimal text, so 1 becomes "1" and 0 becomes "0".
            fields.Add("isAutoImgToWord", isAutoImgToWord.ToString());
            fields.Add("isAutoImgToImgbasic", isAutoImgToImgbasic.ToString());
            fields.Add("UnionType", UnionType);
            return Interface.PostInterface("GraphTranslation", fields, true);
        }

        public static string ImgCard_Confirm(string SrcImgID, string AutoCardIDs, string CustomCardImgeNames, bool test = true)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // The image ID is sent under the key "ScrImgID". The ToString calls below run before
            // PostInterface's catch, so a null AutoCardIDs or CustomCardImgeNames throws
            // NullReferenceException to the caller.
            fields.Add("ScrImgID", SrcImgID);
            fields.Add("AutoCardIDs", AutoCardIDs.ToString());
            fields.Add("CustomCardImgeNames", CustomCardImgeNames.ToString());
            return Interface.PostInterface("confirmcard", fields, true);
        }
        #endregion

        #region 商标详情
        /// <summary>
        ///商标的查询接口 根据商标号、商标类别查询
        /// </summary>
        /// <param name="MarkNo">商标号</param>
        /// <param name="MarkClass">商标类别</param>
        /// <param name="ApiName">接口名字</param>
        /// <returns></returns>
        public static string GetMarkNoDataPost(string MarkNo, string MarkClass, string ApiName)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("MarkNo", MarkNo);
            fields.Add("MarkClass", MarkClass);
            // ApiName picks the handler, so this one method serves any endpoint that takes MarkNo
            // and MarkClass.
            return Interface.PostInterface(ApiName, fields, true);
        }
        /// <summary>
        /// 获取商标数据详情
        /// </summary>
        /// <param name="MarkNo">商标号</param>
        /// <param name="OnlyImgContent">是否只要图片相关内容</param>
        /// <returns>商标数据内容</returns>
        public static string GetTMInfo(string MarkNo, bool OnlyImgContent = true)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("MarkNo", MarkNo);
            // bool.ToString gives "True" or "False", so the default sends OnlyImgContent=True.
            fields.Add("OnlyImgContent", OnlyImgContent.ToString());
            return Interface.PostInterface("getTMInfo", fields, true);
        }
        #endregion

        #region 主页面数据接口
        /// <summary>
        /// 领域展示
        /// </summary>
        /// <param name="PageSize">分页大小</param>
        /// <param name="Page">第几页</param>
        /// <returns></returns>
        public static string GetDataList(int PageSize, int Page, string ApiName)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // For example, PageSize 20 and Page 3 post pageSize=20 and page=3 to whichever handler
            // ApiName names.
            fields.Add("pageSize", PageSize.ToString());
            fields.Add("page", Page.ToString());
            return Interface.PostInterface(ApiName, fields, true);
        }
        #endregion

        #region 监控接口方法
        /// <summary>
        /// 监控通用数据列表
        /// </summary>
        /// <param name="PostDic">post参数</param>
        /// <param name="ApiName">接口名</param>
        /// <returns></returns>
        public static string GetMonitorData(Dictionary<string, string> PostDic, string ApiName)
        {
            // The caller's dictionary is posted as it is. A null dictionary is accepted, and
            // PostInterface then sends only the login fields.
            return Interface.PostInterface(ApiName, PostDic, true);
        }
        #endregion





    }
}
