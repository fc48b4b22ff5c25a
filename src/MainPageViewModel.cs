/*
 * Holds one display node for the panel bar, with a name, an id and child nodes, so one type serves
 * both customers and their orders.
 */
using System.Collections.ObjectModel;

namespace PanelBar_RIAServices
{
    public class MainPageViewModel
    {
        public string Name
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        public ObservableCollection<MainPageViewModel> RelatedItems
        {
            get;

            set;
        }

        public MainPageViewModel()
        {
            this.RelatedItems = new ObservableCollection<MainPageViewModel>();
        }
    }
}
