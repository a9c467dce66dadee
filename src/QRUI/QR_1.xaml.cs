/*
 * Start window offering three sign-in routes, each of which opens another window and hides this
 * one. Its constructor exits when another copy of the program is already running, then checks for
 * an update. CheckUpdate is public and static so other windows can run the same check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NordaRo.Class;
using WPF_GF;

using PanuonUI = Panuon.UI.Silver;

namespace NordaRo.QRUI
{
    /// <summary>
    /// QR_1.xaml 的交互逻辑
    /// </summary>
    public partial class QR_1 : PanuonUI.WindowX
    {
        public QR_1()
        {
            #region 判断程序是否已经打开
            // Counts processes with this program's name; exactly two means one other copy is
            // running besides this one, and this copy ends before any window is built.
            string procName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            System.Diagnostics.Process[] CurrentProcesses =
            System.Diagnostics.Process.GetProcessesByName(procName);
            if (CurrentProcesses.Length == 2)
            {
                Environment.Exit(0);
            }
            #endregion
            InitializeComponent();
            CheckUpdate();
        }

        /// <summary>
        /// 检查更新：有新版本时询问是否启动更新程序（启动窗口和主窗口菜单共用）
        /// </summary>
        public static void CheckUpdate()
        {
            #region 自动更新
            // A non-null, non-empty file list means a newer version exists. On OK, the updater is
            // started by its relative name AutoUpdateTool.exe and this application shuts down; if
            // it cannot be started, a message is shown and the program keeps running.
            List<string> UpdateFile = AutoUpdate.WhetherUpdate();
            if (UpdateFile != null && UpdateFile.Count() > 0)
            {
                MessageBoxResult answer = PanuonUI.MessageBoxX.Show("检测到新版本，是否现在更新？", "提示", null,
                              MessageBoxButton.OKCancel, new PanuonUI.Core.MessageBoxXConfigurations
                              {
                                  OKButton = "确定",
                                  CancelButton = "取消",
                                  MessageBoxStyle = PanuonUI.MessageBoxStyle.VS,
                                  MessageBoxIcon = PanuonUI.MessageBoxIcon.Warning,
                                  ButtonBrush = PanuonUI.Extension.ToBrush(PanuonUI.Extension.ToColor("#FF15472E")),
                                  ReverseButtonSequence = true
                              });
                if (answer == MessageBoxResult.OK)
                {
                    try
                    {
                        System.Diagnostics.Process.Start(@"AutoUpdateTool.exe");
                        Application.Current.Shutdown();
                    }
                    catch
                    {
                        MessageBox.Show("缺少更新程序！");

                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Each button hides this window rather than closing it, because closing runs the Closing
        /// handler, which shuts the application down.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
           QR_2 qrWindow = new QR_2();
            qrWindow.Show();
            this.Hide();
        }

        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            Login loginWindow = new Login();
            loginWindow.Show();
            this.Hide();
        }
        private void Code_Click(object sender, RoutedEventArgs e)
        {
            QR_3 codeWindow = new QR_3();
            codeWindow.Show();
            this.Hide();
        }
        private void WindowX_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
