// Stand-in for the Silverlight plug-in's own part: it runs an application on its dispatcher and
// prints the page as text.
namespace Silverlight
{
    using System;
    using System.Collections;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    public static class Plugin
    {
        // The site address becomes Host.Source. An exception of dispatched work that no
        // UnhandledException handler marks handled ends the run.
        public static Application Run(Func<Application> createApplication, Uri source)
        {
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
            Application application = createApplication();
            application.Host.Source = source;
            application.OnStartup();
            Deployment.Current.Dispatcher.Run(exception =>
            {
                if (!application.OnUnhandledException(exception))
                {
                    ExceptionDispatchInfo.Throw(exception);
                }
            });
            Print(application.RootVisual, "");
            application.OnExit();
            return application;
        }

        private static void Print(UIElement element, string indent)
        {
            Console.WriteLine((indent + element.GetType().Name + " " + ((FrameworkElement)element).Name).TrimEnd());
            IEnumerable children = element switch
            {
                UserControl control => new[] { control.Content },
                Grid grid => grid.Children,
                _ => Array.Empty<UIElement>()
            };
            foreach (UIElement child in children)
            {
                Print(child, indent + "  ");
            }
            if (element is ItemsControl items && items.ItemsSource != null)
            {
                foreach (object item in items.ItemsSource)
                {
                    Console.WriteLine(indent + "  - " + items.Display(item));
                }
            }
        }
    }
}
