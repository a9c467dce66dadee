/*
 * Carries the form data of one trademark monitoring case and validates it through the
 * data-annotation attributes that ValidateModelBase's indexer reads. Each setter stores the value
 * and then raises a change notification, which lets a bound view query the indexer again and show
 * the attribute's error message. Required fields reject null or empty input, while the
 * regular-expression checks let an empty value pass and only test text that is present.
 * ImgIsMarkNo and ImgName are plain auto-properties, so bound views do not see changes to them.
 */
using GalaSoft.MvvmLight;
using System.ComponentModel.DataAnnotations;

namespace NordaRo.Models
{
    /// <summary> 商标监测案件信息（添加加监测类型，是否数据文件，自动注册编号） </summary>
    [MetadataType(typeof(MonitorCaseModel))]
    class MonitorCaseModel : ValidateModelBase
    {
        /// <summary> 案件ID </summary>
        private int caseID;
        /// <summary> 案件ID </summary>
        public int CaseID
        {
            get => caseID;
            set
            {
                caseID = value;
                // The lambda form takes the property name from the expression, so renaming the
                // property keeps the notification in step, unlike the string literals used by
                // IsQueryImg.
                RaisePropertyChanged(() => CaseID);
            }
        }

        /// <summary> 案件编号 </summary>
        private string caseNumber;
        /// <summary> 案件编号 </summary>
        public string CaseNumber
        {
            get => caseNumber;
            set
            {
                caseNumber = value;
                RaisePropertyChanged(() => CaseNumber);
            }
        }

        /// <summary> 使用ID </summary>
        private int useID;
        /// <summary> 使用ID </summary>
        public int UseID
        {
            get => useID;
            set
            {
                useID = value;
                RaisePropertyChanged(() => UseID);
            }
        }

        /// <summary> 投案件编号【主要用于普通投案提交前判断用】 </summary>
        private int userCaseNumber = 0;
        /// <summary> 投案件编号 </summary>
        public int UserCaseNumber
        {
            // Starts at 0 until a caller assigns a number.
            get => userCaseNumber;
            set
            {
                userCaseNumber = value;
                RaisePropertyChanged(() => UserCaseNumber);
            }
        }

        /// <summary> 图片是否标识为商标 </summary>
        public bool ImgIsMarkNo { get; set; }

        /// <summary> 图片名称 </summary>
        public string ImgName { get; set; }

        /// <summary> 标识图像路径 </summary>
        private string markImagePath;
        /// <summary> 标识图像路径 </summary>
        public string MarkImagePath
        {
            get => markImagePath;
            set
            {
                markImagePath = value;
                RaisePropertyChanged(() => MarkImagePath);
            }
        }

        /// <summary> 是否查询名称文本的相似 </summary>
        private bool isQueryImg;

        /// <summary> 是否查询名称文本的相似 </summary>
        public bool IsQueryImg
        {
            get => isQueryImg;
            set
            {
                isQueryImg = value;
                // This setter names the property as a string, so a rename must also change this
                // literal or bindings stop updating.
                this.RaisePropertyChanged("IsQueryImg");
            }
        }

        /// <summary> 标识名称 </summary>
        private string markCnName;
        /// <summary> 标识名称 </summary>
        [RegularExpression(@"^[\u2E80-\u9FFF ;]+$", ErrorMessage = "请勿输入非中文字符")]
        public string MarkCnName
        {
            // The pattern accepts one or more characters from U+2E80 to U+9FFF, spaces or
            // semicolons. A value with Latin letters or digits fails, while a null or empty value
            // passes because the attribute skips it.
            get => markCnName;
            set
            {
                markCnName = value;
                RaisePropertyChanged(() => MarkCnName);
            }
        }

        /// <summary> 标识名称是否启用拼音 </summary>
        private bool markPinYin;
        /// <summary> 标识名称是否启用拼音 </summary>
        public bool MarkPinYin
        {
            get => markPinYin;
            set
            {
                markPinYin = value;
                RaisePropertyChanged(() => MarkPinYin);
            }
        }

        /// <summary>标识名称(英文)</summary>
        private string markEngName;
        /// <summary>标识名称(英文)</summary>
        [RegularExpression(@"^[^\u2E80-\u9FFF]+$", ErrorMessage = "请勿输入中文字符")]
        public string MarkEngName
        {
            // This is the inverse of the Chinese-name rule: every character must lie outside
            // U+2E80 to U+9FFF, so a single such character anywhere makes the whole value fail.
            get => markEngName;
            set
            {
                markEngName = value;
                RaisePropertyChanged(() => MarkEngName);
            }
        }

        /// <summary>标识图形类型(多个类型之间有且仅有逗号隔开)</summary>
        private string markImgType;
        /// <summary>标识图形类型(多个类型之间有且仅有逗号隔开)</summary>
        public string MarkImgType
        {
            get => markImgType;
            set
            {
                markImgType = value;
                RaisePropertyChanged(() => MarkImgType);
            }
        }

        /// <summary> 商品类别(01,04,....,35) </summary>
        private string markClass;
        /// <summary> 商品类别(01,04,....,35) </summary>
        public string MarkClass
        {
            get => markClass;
            set
            {
                markClass = value;
                RaisePropertyChanged(() => MarkClass);
            }
        }

        /// <summary> 监测类型 【1.图文监测 2.单图监测】 </summary>
        private short monitoringType = 1;
        /// <summary> 监测类型 【1.图文监测 2.单图监测】 </summary>
        public short MonitoringType
        {
            // Defaults to 1, so a new case starts as the first monitoring type unless the view
            // changes it.
            get => monitoringType;
            set
            {
                monitoringType = value;
                RaisePropertyChanged(() => MonitoringType);
            }
        }

        /// <summary>目标企业【商标侵权情况下，侵权商标被代理有人的公司】</summary>
        private string targetEnterprise;
        /// <summary>目标企业【商标侵权情况下，侵权商标被代理有人的公司】</summary>
        [Required(ErrorMessage = "目标企业不能为空")]
        public string TargetEnterprise
        {
            // Required treats null, empty and whitespace-only strings as missing, so any of them
            // produces the error message on validation.
            get => targetEnterprise;
            set
            {
                targetEnterprise = value;
                RaisePropertyChanged(() => TargetEnterprise);
            }
        }

        /// <summary> 单位名称 </summary>
        private string companyName;
        /// <summary> 单位名称 </summary>
        [Required(ErrorMessage = "单位名称不能为空")]
        public string CompanyName
        {
            get => companyName;
            set
            {
                companyName = value;
                RaisePropertyChanged(() => CompanyName);
            }
        }

        /// <summary> 联系人名称 </summary>
        private string contactName;
        /// <summary> 联系人名称 </summary>
        [Required(ErrorMessage = "联系人不能为空")]
        public string ContactName
        {
            get => contactName;
            set
            {
                contactName = value;
                RaisePropertyChanged(() => ContactName);
            }
        }

        /// <summary> 联系电话 </summary>
        private string contactNumber;
        /// <summary> 联系电话 </summary> 
        [Required(ErrorMessage = "联系电话不能为空")]
        [RegularExpression(@"^([1]\d{10}|([\(（]?0[0-9]{2,3}[）\)]?[-]?)?([2-9][0-9]{6,7}/?)+(\-[0-9]{1,4})?)$", ErrorMessage = "联系电话格式错误")]
        public string ContactNumber
        {
            // The number must take one of two shapes. The first is a 1 followed by exactly ten
            // digits. The second is an optional area code, which is a 0 plus two or three digits,
            // optionally in half- or full-width parentheses and optionally followed by a dash. The
            // area code is followed by one or more seven- or eight-digit groups starting with 2 to
            // 9, each optionally ended by a slash, and then an optional dash with one to four
            // digits. For example "010-23456789-12" passes, while "12345" fails both shapes.
            get
            {
                return contactNumber;
            }

            set
            {
                contactNumber = value;
                RaisePropertyChanged(() => ContactNumber);
            }
        }

        /// <summary> 联系微信 </summary>
        private string contactWeChat;
        /// <summary> 联系微信 </summary>
        public string ContactWeChat
        {
            get
            {
                return contactWeChat;
            }

            set
            {
                // Unlike the other contact fields, the WeChat value has no annotation, so any text
                // or null passes validation.
                contactWeChat = value;
                RaisePropertyChanged(() => ContactWeChat);
            }
        }
    }
}
