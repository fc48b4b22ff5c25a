// Stand-in for Telerik's RadPanelBar: an ItemsControl whose items are the panels.
namespace Telerik.Windows.Controls
{
    using System.Windows.Controls;

    public class RadPanelBar : ItemsControl
    {
    }
}
