// The part of App that Silverlight's markup compiler generates from App.xaml.
namespace PanelBar_RIAServices
{
    using System;
    using System.Windows;

    public partial class App : Application
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/PanelBar_RIAServices;component/App.xaml", UriKind.Relative));
        }
    }
}
