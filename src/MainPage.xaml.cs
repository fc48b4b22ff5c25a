/*
 * Loads all customers from the Northwind domain service when the page is constructed. When the
 * asynchronous load completes, the customers are turned into a two-level tree of view models that
 * becomes the panel bar's item source: customers form the top level and each customer's orders
 * form its children.
 */
using System.Windows.Controls;
using PanelBar_RIAServices.Web;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using System;


namespace PanelBar_RIAServices
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();

            NorthwindContext context = new NorthwindContext();

            EntityQuery<Customer> query = context.GetCustomersQuery();

            // Load runs asynchronously and only the attached handler fills the panel bar, so the
            // bar stays empty until the operation completes.
            context.Load<Customer>(query).Completed += op_Completed;
        }

        //Builds a structure that represents a collection of customers, each with its own orders
        public static IList<Object> GenerateItems(LoadOperation<Customer> op)
        {
            ObservableCollection<Object> items = new ObservableCollection<Object>();

            foreach (Customer c in op.Entities.ToArray())
            {
                MainPageViewModel customer = new MainPageViewModel();
                customer.Name = c.CompanyName;
                customer.Id = c.CustomerID;

                foreach (Order o in c.Orders.ToArray())
                {
                    MainPageViewModel item = new MainPageViewModel();
                    // Order nodes use the integer order number, as text, for Id and the ship
                    // country for Name.
                    item.Id = o.OrderID.ToString();
                    item.Name = o.ShipCountry;

                    customer.RelatedItems.Add(item);
                }

                items.Add(customer);
            }
            return items;
        }

        //Gets the customers in order to populate the RadPanelBar
        void op_Completed(object sender, EventArgs e)
        {
            xPanelBar.ItemsSource = GenerateItems(sender as LoadOperation<Customer>);
        }
    }
}
