using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;

namespace PanelBar_RIAServices
{
    public partial class App : Application
    {

        public App()
        {
            // The handlers are wired before InitializeComponent so that they are in place before
            // startup runs.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The root visual can be set only once, and it must be set during Startup for the page
            // to appear.
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // Reporting is posted to the dispatcher so the browser call runs after this
                // handler returns and not inside the exception event.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                // Message and stack trace are joined with no separator between them.
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n so the text can
                // sit inside the quoted JavaScript string without ending it or breaking the line.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Throwing a script error hands the message to the browser's own error display;
                // any failure of this call is caught and ignored below.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
