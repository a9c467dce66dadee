/*
 * Loads this month's activity log from the server and filters it by date. The static constructor
 * fixes the month bounds once; each instance posts them to userLogList in Init and turns every
 * returned record into a Log_Model. GetLogs and Search then work only on that in-memory list.
 */
using NordaRo.Class;
using NordaRo.Models;

using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NordaRo.Commd
{
    public class Log_Commd
    {
        List<Log_Model> log_list;
        static DateTime Month_FirstDay;  //本月的第一天
        static DateTime Month_LastDay;  //本月的最后一天

        /// <summary>
        /// Runs once per process, so the bounds stay on the month when the type was first used. The
        /// last day is the next month's first day minus one, covering months of 28 to 31 days.
        /// </summary>
        static Log_Commd()
        {
            Month_FirstDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);//当前月的第一天
            Month_LastDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1);//当前月的最后一天
        }

        public Log_Commd()
        {
            Init();
        }

        private void Init()
        {
            log_list = new List<Log_Model>();

            // Empty page values are sent as they are; the dates go as culture-dependent
            // DateTime.ToString text.
            string jsonStr = loglist_show("", "",Month_FirstDay.ToString(),Month_LastDay.ToString());

            JObject json = JObject.Parse(jsonStr);

            AutoUpgradeProgram.GeneralMethod.LogHelper.Info(json.ToString());

            // Only status 1 fills the list; Ids are 1-based positions in the returned array.
            if (Convert.ToInt32(json["status"].ToString()) == 1)
            {
                JArray data = JArray.Parse(json["data"].ToString());
                for (int i = 0; i < data.Count; i++)
                {
                    log_list.Add(new Log_Model
                    {
                        Id = i + 1,
                        DateTime = data[i]["addTime"].ToString(),
                        LgnDevice = data[i]["equipmentCode"].ToString(),
                        Remo = data[i]["describe"].ToString(),
                    });
                }
            }
        }

        public List<Log_Model> GetLogs()
        {
            return log_list;
        }

        public List<Log_Model> Search(DateTime monthfirstday, DateTime monthlastday)
        {
            // Only the addTime text before the first space is parsed, so both bounds are inclusive
            // whole days.
            var v=from x in log_list
                  where DateTime.Parse(x.DateTime.Split(new char[] { ' ' })[0]) >= DateTime.Parse(monthfirstday.ToShortDateString()) &&
                  DateTime.Parse(x.DateTime.Split(new char[] { ' ' })[0]) <= DateTime.Parse(monthlastday.ToShortDateString())
                  select x;

            return new List<Log_Model>(v);
        }

        private string loglist_show(string pageSize, string page, string date1, string date2)
        {
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm.Add("from", date1);
            parm.Add("to", date2);
            parm.Add("pageSize",pageSize);
            parm.Add("page",page);

            return Interface.PostInterface("userLogList", parm, true);
        }
    }
}
