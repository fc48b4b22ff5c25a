// Stand-in for the Silverlight plug-in runtime: the elements and controls that the pages use.
namespace System.Windows
{
    using System.Collections.Generic;

    public abstract class UIElement
    {
    }

    public abstract class FrameworkElement : UIElement
    {
        // The elements that LoadComponent registered by x:Name under this element.
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }

        public object FindName(string name)
        {
            return this.Names.TryGetValue(name, out object element) ? element : null;
        }
    }
}

namespace System.Windows.Controls
{
    using System.Collections;
    using System.Collections.Generic;

    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        public IList<UIElement> Children { get; } = new List<UIElement>();
    }

    public class ItemsControl : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }

        public string DisplayMemberPath { get; set; }

        // The text shown for an item: its DisplayMemberPath property, or the item itself.
        internal string Display(object item)
        {
            return Convert.ToString(string.IsNullOrEmpty(this.DisplayMemberPath) ? item : item.GetType().GetProperty(this.DisplayMemberPath).GetValue(item));
        }
    }
}
