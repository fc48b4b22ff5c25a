// The part of MainPage that Silverlight's markup compiler generates from MainPage.xaml.
namespace PanelBar_RIAServices
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Telerik.Windows.Controls;

    public partial class MainPage : UserControl
    {
        internal Grid LayoutRoot;
        internal RadPanelBar xPanelBar;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/PanelBar_RIAServices;component/MainPage.xaml", UriKind.Relative));
            this.LayoutRoot = (Grid)this.FindName("LayoutRoot");
            this.xPanelBar = (RadPanelBar)this.FindName("xPanelBar");
        }
    }
}
