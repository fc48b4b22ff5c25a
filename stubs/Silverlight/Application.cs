// Stand-in for the Silverlight plug-in runtime: the application, its host and the loading of its XAML.
namespace System.Windows
{
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Xml.Linq;

    public class Application
    {
        private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnStartup()
        {
            this.Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            this.Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool OnUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception, false);
            this.UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        // Builds the tree of the embedded XAML "/{assembly};component/{path}" under the component.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (Stream stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
            {
                // This stub sets only attributes that Convert.ChangeType can turn from text, and
                // places only Grid children and UserControl content. Silverlight's XAML parser
                // also applies type converters, markup extensions and property elements.
                Fill(component, XElement.Load(stream), component as FrameworkElement);
            }
        }

        private static void Fill(object target, XElement xaml, FrameworkElement nameScope)
        {
            foreach (XAttribute attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != XName.Get("Class", Xaml)))
            {
                string name = attribute.Name == XName.Get("Name", Xaml) ? "Name" : attribute.Name.LocalName;
                PropertyInfo property = target.GetType().GetProperty(name);
                property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType));
                if (name == "Name")
                {
                    nameScope.Names[attribute.Value] = target;
                }
            }
            foreach (XElement child in xaml.Elements())
            {
                if (child.Name.LocalName.Contains('.') && !child.HasElements)
                {
                    continue;
                }
                UIElement element = (UIElement)Activator.CreateInstance(TypeOf(child.Name));
                Fill(element, child, nameScope);
                if (target is Grid grid)
                {
                    grid.Children.Add(element);
                }
                else
                {
                    ((UserControl)target).Content = element;
                }
            }
        }

        // The presentation namespace names these stand-in types; "clr-namespace:N;assembly=A" names N.Name of A.
        private static Type TypeOf(XName name)
        {
            if (!name.NamespaceName.StartsWith("clr-namespace:"))
            {
                return typeof(Application).Assembly.GetTypes().Single(t => t.Name == name.LocalName && t.Namespace.StartsWith("System.Windows"));
            }
            string[] parts = name.NamespaceName.Split(';');
            return Assembly.Load(parts[1].Substring("assembly=".Length)).GetType(parts[0].Substring("clr-namespace:".Length) + "." + name.LocalName, true);
        }
    }

    public class SilverlightHost
    {
        /// <summary>
        /// In this stub it holds the address given to Plugin.Run, which is the site address. In
        /// Silverlight it is the address of the application's .xap package, so relative service
        /// addresses resolve differently.
        /// </summary>
        public Uri Source { get; internal set; }
    }

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            this.ExceptionObject = ex;
            this.Handled = handled;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public sealed class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}
