/*
 * Loads the goods and services of one trademark, given by number and class, into a list for
 * display.
 */
using System.Collections.ObjectModel;
using AutoUpgradeProgram.GeneralMethod;
using NordaRo.Class;
using NordaRo.Models;
using Newtonsoft.Json.Linq;

namespace NordaRo.ViewModel
{
    class SPFW_ViewModel
    {
        public static SPFW_ViewModel Instance { get; set; }

        /// <summary>
        /// The list is fetched before the properties are set and Instance is assigned last, so a
        /// failed fetch throws out of the constructor and leaves Instance unchanged.
        /// </summary>
        public SPFW_ViewModel(string MarkNo, string MarkClass)
        {
            InitSP(MarkNo, MarkClass);
            this.MarkNo = MarkNo;
            this.MarkClass = MarkClass;

            Instance = this;
        }

        public string MarkNo { get; set; }
        public string MarkClass { get; set; }
        /// <summary>
        /// 商品服务
        /// </summary>
        public ObservableCollection<CommodityServiceModel> MarkCodeSP { get; set; }

        /// <summary>
        /// 商品服务
        /// </summary>
        /// <param name="MarkNo"></param>
        /// <param name="MarkClass"></param>
        private void InitSP(string MarkNo, string MarkClass)
        {
            MarkCodeSP = new ObservableCollection<CommodityServiceModel>();
            string apiResult = QueryAPI.GetMarkNoDataPost(MarkNo, MarkClass, "getMarkGoods");
            JObject reply = JObject.Parse(apiResult);
            JArray goods = JArray.Parse(reply["data"]["Goods"].ToString());
            if (goods.Count > 0)
            {
                for (int j = 0; j < goods.Count; j++)
                {
                    // Each item copies the Chinese goods name and the group from one element of
                    // data.Goods, with ID numbered from 1; an empty array gives an empty list.
                    MarkCodeSP.Add(new CommodityServiceModel()
                    {
                        ID = j + 1,
                        GoodsName = goods[j]["GoodsCn"].ToString(),
                        MarkGroup = goods[j]["MarkGroupTmios"].ToString(),
                    });
                }
            }
        }
    }
}
