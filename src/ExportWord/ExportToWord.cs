using static NordaRo.Class.Enum;
using Microsoft.Win32;
using System;
using WPF_GF;

namespace NordaRo.ExportWord
{
    /// <summary>
    /// 导出WORD
    /// </summary>
    public partial class ExportToWord
    {
        //导出Word文件
        public static void ToWord(ToWordType toWordType)
        {
            var dialog = new SaveFileDialog();
            dialog.Filter = "word files（*.doc）|*.doc";
            // The stamp holds year, month, day and seconds only, with no hours or minutes.
            dialog.FileName = Public_Class.GetEnumDescription(toWordType) + string.Format("{0:yyyyMMddss}", System.DateTime.Now); //设置保存时默认文件名

            dialog.DefaultExt = "doc";
            dialog.AddExtension = true;
            dialog.RestoreDirectory = true;
            // ShowDialog returns a nullable bool, so cancelling writes nothing. The dialog runs on
            // the UI thread, since some callers export from a worker task.
            if (System.Windows.Application.Current.Dispatcher.Invoke(() => dialog.ShowDialog()) == true)
            {
                SetWord(dialog.FileName, toWordType);
                Action action = new Action(() =>
                {
                    // The wait and the open run on a thread-pool task, so the UI thread is not
                    // blocked; Process.Start opens the file in the viewer associated with its
                    // extension.
                    System.Threading.Thread.Sleep(1000);
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
                });
                var newTask = new System.Threading.Tasks.Task(action);
                newTask.Start();
            }
        }

    }
}
