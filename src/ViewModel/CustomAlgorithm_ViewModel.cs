/*
 * Fills a list of algorithms for one content type and ticks those belonging to the selected match
 * level. Query converts a name to a type code, takes the query type from the checked entry in
 * SBCX_ViewModel.Instance.AlgorithmList, and Result loads that type's algorithms from the
 * "algorism" endpoint into a new CustomAlgorithmList. When the query type equals Same, PartSame or
 * Similar, the matching handler sets its flag, fetches that level's detail codes from
 * "getAlgorDetail", and SetAlgorisChecked ticks exactly the listed codes. The three commands call
 * the same handlers and use the type code saved by the last Query call.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Class;
using static NordaRo.Class.Enum;
using NordaRo.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static NordaRo.Class.Parameter;

namespace NordaRo.ViewModel
{
    /// <summary>
    /// 自定义算法
    /// </summary>
    public class CustomAlgorithm_ViewModel : ViewModelBase
    {
        /// <summary>
        /// 静态化
        /// </summary>
        public static CustomAlgorithm_ViewModel Instance { get; set; }

        /// <summary>
        /// 查询方式标识
        /// </summary>
        private int _querytype { get; set; }

        /// <summary>
        /// 选项类型标识
        /// </summary>
        private int _typecode { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomAlgorithm_ViewModel()
        {
            Instance = this;
            // Each command re-fetches the detail codes for its level and re-ticks the current
            // list, using the _typecode stored by the most recent Query.
            Same = new RelayCommand(SameFuc);
            PartSame = new RelayCommand(PartSameFuc);
            Similar = new RelayCommand(SimilarFuc);
        }

        /// <summary>
        /// Within this class each of the three check flags is only ever set to true, by its own
        /// handler.
        /// </summary>
        private bool sameCheck;
        /// <summary>
        /// 同形同音Check标记
        /// </summary>
        public bool SameCheck
        {
            get { return sameCheck; }
            set
            {
                sameCheck = value;
                RaisePropertyChanged("SameCheck");
            }
        }

        private bool partSameCheck;
        /// <summary>
        /// 部分相同Check标记
        /// </summary>
        public bool PartSameCheck
        {
            get { return partSameCheck; }
            set
            {
                partSameCheck = value;
                RaisePropertyChanged("PartSameCheck");
            }
        }

        private bool similarCheck;
        /// <summary>
        /// 近似Check标记
        /// </summary>
        public bool SimilarCheck
        {
            get { return similarCheck; }
            set
            {
                similarCheck = value;
                RaisePropertyChanged("SimilarCheck");
            }
        }

        /// <summary>
        /// Null until the first Result call; each Result replaces it with a new collection instead
        /// of clearing it, so the setter raises a change notification for the new instance.
        /// </summary>
        private ObservableCollection<Algorithm> customAlgorithmList;
        public ObservableCollection<Algorithm> CustomAlgorithmList
        {
            get { return customAlgorithmList; }
            set
            {
                customAlgorithmList = value;
                RaisePropertyChanged("CustomAlgorithmList");
            }
        }


        #region 算法div中的三个按钮
        /// <summary>
        /// 同形同音
        /// </summary>
        public RelayCommand Same { get; set; }


        /// <summary>
        /// 部分相同
        /// </summary>
        public RelayCommand PartSame { get; set; }


        /// <summary>
        /// 近似
        /// </summary>
        public RelayCommand Similar { get; set; }
        #endregion

        /// <summary>
        /// 查询算法列表
        /// </summary>
        /// <param name="name">选项类型</param>
        public void Query(string name)
        {
            int typecode = ChangeTypeCode(name);
            // If several entries are checked, ForEach leaves _querytype at the Id of the last one;
            // if none is checked, _querytype keeps its previous value, which starts at 0.
            SBCX_ViewModel.Instance.AlgorithmList.Where(x => x.IsChecked == true).ToList().ForEach(v => _querytype = v.Id);
            // Stored before Result runs because the handlers that Result calls read _typecode to
            // request detail codes.
            _typecode = typecode;
            // Type code 9 has no branch, so for it the list is not rebuilt and keeps its previous
            // contents.
            if (typecode.Equals(0))
                Result(typecode, CODE_DEFAULT_BRAND_NAME_CN);
            else if (typecode.Equals(1))
                Result(typecode, CODE_DEFAULT_BRAND_NAME_EN);
            else if (typecode.Equals(13))
                Result(typecode, CODE_DEFAULT_NUMBER);
            else if (typecode.Equals(14))
                Result(typecode, CODE_DEFAULT_SYMBOL);
            else if (typecode.Equals(2))
                Result(typecode, CODE_DEFAULT_GRAPHI_ELEMENT);
            else if (typecode.Equals(3))
                Result(typecode, CODE_DEFAULT_REG_NO);
            else if (typecode.Equals(4))
                Result(typecode, CODE_DEFAULT_REG_NAME_CN);
            else if (typecode.Equals(5))
                Result(typecode, CODE_DEFAULT_REG_NAME_EN);
            else if (typecode.Equals(6))
                Result(typecode, CODE_DEFAULT_REG_ADDRESS_CN);
            else if (typecode.Equals(7))
                Result(typecode, CODE_DEFAULT_REG_ADDRESS_EN);
            else if (typecode.Equals(8))
                Result(typecode, CODE_DEFAULT_AGENCY_CN);
            else if (typecode.Equals(10))
                Result(typecode, CODE_DEFAULT_SERVICE_CN);
            else if (typecode.Equals(11))
                Result(typecode, CODE_DEFAULT_SERVICE_EN);
            else if (typecode.Equals(12))
                Result(typecode, CODE_DEFAULT_GRAPHI_FEATURES);
        }

        private void Result(int TypeCode, string[] CODE_DEFAULT)
        {
            // The new empty collection is bound before the request, so if the request or parsing
            // throws, the view is left with an empty list.
            CustomAlgorithmList = new ObservableCollection<Algorithm>();
            string result = AlgorithmAPI(TypeCode);
            JObject json = JObject.Parse(result);
            // Each element of the "type" array supplies a name and a code, and every item starts
            // unchecked until a handler below ticks it.
            JArray algorithms = JArray.Parse(json["type"].ToString());
            for (int i = 0; i < algorithms.Count; i++)
            {
                CustomAlgorithmList.Add(new Algorithm
                {
                    IsChecked = false,
                    TestCaseInfo = algorithms[i]["name"].ToString(),
                    Code = algorithms[i]["code"].ToString(),
                });
            }
            // Any query type other than these three leaves every new item unchecked and sets no
            // flag.
            if (_querytype.Equals(Convert.ToInt32(QueryType.Same)))
            {
                SameFuc();
            }
            else if (_querytype.Equals(Convert.ToInt32(QueryType.PartSame)))
            {
                PartSameFuc();
            }
            else if (_querytype.Equals(Convert.ToInt32(QueryType.Similar)))
            {
                SimilarFuc();
            }
        }

        /// <summary>
        /// 获得指定算法明细列表
        /// </summary>
        private List<string> GetAlgorDetailList(int queryMethod, int contentType, int algorType)
        {
            // An empty list is returned unless the reply's status is 1.
            var res = new List<string>();
            string result = GetAlgorDetail(queryMethod, contentType, algorType);
            JObject json = JObject.Parse(result);
            string strList = string.Empty;
            if (Convert.ToInt32(json["status"]) == 1)
            {
                JArray algorInfoList = json["data"].Value<JArray>("AlgorInfo");
                for (int i = 0; i < algorInfoList.Count; i++)
                {
                    JObject algorInfo = JObject.Parse(algorInfoList[i].ToString());
                    // Entries are joined with "," like the codes inside them. Example: "a,b" and
                    // "c" give "a,b,c".
                    strList = strList + algorInfo["AlgorithmList"].ToString() + ",";
                }
                // TrimEnd drops the separator added after the last entry before splitting.
                // Example: entries "a,b" and "c" give "a,b,c," then the list a, b, c.
                strList = strList.TrimEnd(',');
                res = strList.Split(new[] { ',' }).ToList();
            }
            return res;
        }

        /// <summary>
        /// The three handlers differ only in the flag they set and the level passed; each requests
        /// the detail codes for the Text inquiry mode and the stored type code.
        /// </summary>
        private void SameFuc()
        {
            SameCheck = true;
            var algorDetailList = GetAlgorDetailList(Convert.ToInt32(InquiryMode.Text), _typecode, Convert.ToInt32(QueryType.Same));
            SetAlgorisChecked(algorDetailList);
        }

        private void PartSameFuc()
        {
            PartSameCheck = true;
            var algorDetailList = GetAlgorDetailList(Convert.ToInt32(InquiryMode.Text), _typecode, Convert.ToInt32(QueryType.PartSame));
            SetAlgorisChecked(algorDetailList);
        }

        private void SimilarFuc()
        {
            SimilarCheck = true;
            var algorDetailList = GetAlgorDetailList(Convert.ToInt32(InquiryMode.Text), _typecode, Convert.ToInt32(QueryType.Similar));
            SetAlgorisChecked(algorDetailList);
        }

        /// <summary>
        /// 修改算法是否选中
        /// </summary>
        /// <param name="AlgorDetailList">选中算法列表</param>
        private void SetAlgorisChecked(List<string> AlgorDetailList)
        {
            // Every item is set explicitly, so ticks from a previously chosen level are cleared;
            // matching compares Code by exact, case-sensitive string equality.
            foreach (var item in CustomAlgorithmList)
            {
                if (AlgorDetailList.Contains(item.Code))
                {
                    item.IsChecked = true;
                }
                else
                {
                    item.IsChecked = false;
                }
            }
        }

        #region API接口
        /// <summary>
        /// Posts the type code to "algorism" and returns the raw reply text that Result parses.
        /// </summary>
        private string AlgorithmAPI(int typeCode)
        {
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic.Add("typeCode", typeCode.ToString());
            return Interface.PostInterface("algorism", paramDic, true);
        }

        /// <summary>
        /// 指定算法明细
        /// </summary>
        private string GetAlgorDetail(int queryMethod, int contentType, int algorType)
        {
            // The three integers are sent as strings under the keys queryMethod, contentType and
            // algorType.
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic.Add("queryMethod", queryMethod.ToString());
            paramDic.Add("contentType", contentType.ToString());
            paramDic.Add("algorType", algorType.ToString());
            return Interface.PostInterface("getAlgorDetail", paramDic, true);
        }
        #endregion

    }
}
