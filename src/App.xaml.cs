/*
 * Sets up three process-wide exception handlers when the application object is built, and sends
 * each caught exception to LogHelper. Only UI-thread exceptions are also shown to the user and
 * marked handled. LogHelper.Init must have run before any handler fires, because its methods use
 * the logger that Init creates.
 */
using AutoUpgradeProgram.GeneralMethod;
using System;
using System.Threading.Tasks;
using System.Windows;
using Panuon.UI.Silver;
using WPF_GF;

namespace NordaRo
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogHelper.Error(e.ExceptionObject);
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.Error(e.Exception);
            Public_Class.MessageBoxShow(e.Exception.Message, false);
            // Marking the exception handled stops the dispatcher from ending the process once the
            // message box closes.
            e.Handled = true;
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            if (ex != null)
            {
                LogHelper.Error(ex);
                // SetObserved stops the runtime from escalating the faulted task's exception.
                e.SetObserved();
            }
        }
    }
}
