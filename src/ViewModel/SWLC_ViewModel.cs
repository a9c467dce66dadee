/*
 * Loads the processing steps of one trademark, given by number and class, into a list for display.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using AutoUpgradeProgram.GeneralMethod;
using NordaRo.Class;
using NordaRo.Models;
using Newtonsoft.Json.Linq;

namespace NordaRo.ViewModel
{
    class SWLC_ViewModel
    {
        public static SWLC_ViewModel Instance { get; set; }

        /// <summary>
        /// The properties are set before the fetch, and Instance is assigned last, so an exception
        /// from the fetch leaves Instance unchanged.
        /// </summary>
        public SWLC_ViewModel(string markNo, string markClass)
        {
            MarkNo = markNo;
            MarkClass = markClass;
            InitSW(markNo, markClass);

            Instance = this;
        }

        public string MarkNo { get; set; }
        public string MarkClass { get; set; }
        /// <summary>
        /// 商务流程
        /// </summary>
        public ObservableCollection<TransactionProcess> MarkCodeSW { get; set; }

        /// <summary>
        /// 商务流程
        /// </summary>
        /// <param name="MarkNo"></param>
        /// <param name="MarkClass"></param>
        private void InitSW(string MarkNo, string MarkClass)
        {
            MarkCodeSW = new ObservableCollection<TransactionProcess>();
            string apiResult = QueryAPI.GetMarkNoDataPost(MarkNo, MarkClass, "getMarkProcess");
            JObject reply = JObject.Parse(apiResult);
            // The steps come from data.MarkProcess in the getMarkProcess reply; a reply without
            // these keys throws here.
            JArray steps = JArray.Parse(reply["data"]["MarkProcess"].ToString());
            if (steps.Count > 0)
            {
                for (int j = 0; j < steps.Count(); j++)
                {
                    // Each step copies four text fields and gets an ID counting from 1, in the
                    // order the server returned them.
                    MarkCodeSW.Add(new TransactionProcess()
                    {
                        ID = j + 1,
                        XiangMu = steps[j]["XiangMu"].ToString(),
                        LiuchengDate = steps[j]["LiuchengDate"].ToString(),
                        StepName = steps[j]["StepName"].ToString(),
                        Inference = steps[j]["Inference"].ToString(),
                    });
                }
            }
        }
    }
}
