/*
 * Holds a date range and a grid of log entries for the view to bind to. The constructor creates
 * the Log_Commd data source, wires SearchCommd to SearchQuery and ResetCommd to Reset, then runs
 * Query so the grid and the current-month range are filled before any command fires. Query loads
 * through GetLogs, while SearchQuery passes the two bound dates to Search. Both replace GridList
 * with a new collection.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NordaRo.Commd;
using NordaRo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NordaRo.ViewModel
{
    public class Log_ViewModel : ViewModelBase
    {
        DateTime month_firstday;

        public DateTime Month_FirstDay
        {
            get { return month_firstday; }
            set { month_firstday = value; RaisePropertyChanged("Month_FirstDay"); }
        }

        DateTime month_lastday;

        public DateTime Month_LastDay
        {
            get { return month_lastday; }
            set { month_lastday = value; RaisePropertyChanged("Month_LastDay"); }
        }

        ObservableCollection<Log_Model> gridlist;

        public ObservableCollection<Log_Model> GridList
        {
            get { return gridlist; }
            set { gridlist = value; RaisePropertyChanged("GridList"); }
        }

        public RelayCommand SearchCommd { get; set; }
        public RelayCommand ResetCommd { get; set; }


        Log_Commd log_Commd;
        public Log_ViewModel()
        {
            log_Commd = new Log_Commd();
            SearchCommd = new RelayCommand(SearchQuery);
            ResetCommd = new RelayCommand(Reset);
            Query();
        }

        public void Query()
        {
            Month_FirstDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime firstDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // Adding a month to the first day and stepping back one day lands on the month's last
            // day: day 30 in a 30-day month, and day 28 or 29 in February. The time stays at
            // midnight.
            Month_LastDay = firstDay.AddMonths(1).AddDays(-1);

            List<Log_Model> log_models = log_Commd.GetLogs();

            // Assigning a new collection, rather than clearing the old one, raises GridList's
            // change notice so bound views switch to it. A null result leaves the grid empty.
            GridList = new ObservableCollection<Log_Model>();
            if (log_models != null)
            {
                log_models.ForEach(arg =>
                {
                    GridList.Add(arg);
                });
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        public void SearchQuery()
        {
            // Uses whatever dates the view last wrote into the two properties, with no check that
            // the first comes before the last.
            List<Log_Model> log_models = log_Commd.Search(Month_FirstDay,Month_LastDay);
            GridList = new ObservableCollection<Log_Model>();
            if (log_models != null)
            {
                log_models.ForEach(arg =>
                {
                    GridList.Add(arg);
                });
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        void Reset()
        {
            Month_FirstDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime firstDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Month_LastDay = firstDay.AddMonths(1).AddDays(-1);
            // Query sets both dates to the same current-month values again and reloads through
            // GetLogs, not Search.
            Query();
        }
    }
}
