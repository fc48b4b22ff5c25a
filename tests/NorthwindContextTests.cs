/*
 * Tests NorthwindContext against the service at NorthwindSite.Service, and tests the
 * single-instance rule of WebContext. Load wraps a load's Completed event in a task, so each test
 * can await its loads in turn. The first test checks that repeated loads merge into the sets by
 * identity and that customers and orders resolve each other. The second checks validation,
 * association bookkeeping and the refusal of edits to loaded entities. The expected keys and
 * values are the ones the service's store must hold.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Client;
using System.Threading.Tasks;
using PanelBar_RIAServices.Web;
using Xunit;

namespace PanelBar_RIAServices.Tests
{
    public class NorthwindContextTests
    {
        private static Task<LoadOperation<TEntity>> Load<TEntity>(NorthwindContext context, EntityQuery<TEntity> query) where TEntity : Entity
        {
            TaskCompletionSource<LoadOperation<TEntity>> completed = new TaskCompletionSource<LoadOperation<TEntity>>();
            // Subscribing after Load returns is enough, because completion is posted to the
            // synchronization context and is not raised inside Load; a second Completed would make
            // SetResult throw.
            context.Load(query).Completed += (sender, e) => completed.SetResult((LoadOperation<TEntity>)sender);
            return completed.Task;
        }

        [Fact]
        public async Task Loads_fill_the_sets_once_and_join_customers_and_orders()
        {
            NorthwindContext context = new NorthwindContext(NorthwindSite.Service);

            LoadOperation<Customer> customers = await Load(context, context.GetCustomersQuery());
            // The orders already arrived as included results of the customer load, so this load
            // merges into the same two orders rather than adding copies.
            await Load(context, context.GetOrdersQuery());
            // Loading customers a second time must leave two customers, not four, because merging
            // by identity returns the entities already held.
            await Load(context, context.GetCustomersQuery());

            Assert.False(customers.HasError);
            Assert.Equal(new[] { "BERGS", "PARIS" }, context.Customers.Select(c => c.CustomerID));
            Assert.Equal(new[] { 10278, 10280 }, context.Orders.Select(o => o.OrderID));
            // The first operation's entities are the same instances the set holds, since Merge
            // handed back the loaded ones.
            Assert.Equal(context.Customers, customers.Entities);
            Customer bergs = context.Customers.First();
            Order order = context.Orders.First();
            Assert.Equal(new DateTime(1996, 8, 12), order.OrderDate);
            Assert.Equal(92.69m, order.Freight);
            // The order's customer is found through the loaded customer set, so it must be the
            // very instance the set holds.
            Assert.Same(bergs, order.Customer);
            Assert.Equal(context.Orders, bergs.Orders);
            // The second customer has no orders in the store, so its collection is empty and not
            // null.
            Assert.Empty(context.Customers.Last().Orders);
        }

        [Fact]
        public async Task Entities_keep_their_rules()
        {
            Customer customer = new Customer { CustomerID = "NEWCO", CompanyName = "New Company" };
            // Both failed assignments must throw before the value is stored, which the next
            // assertion confirms by finding the original name.
            Assert.Throws<ValidationException>(() => customer.CompanyName = new string('x', 41));
            Assert.Throws<ValidationException>(() => customer.CompanyName = null);
            Assert.Equal("New Company", customer.CompanyName);

            Order order = new Order { OrderID = 1 };
            // Adding to the collection also sets the order's side of the link (Customer and
            // CustomerID), and removing clears both again.
            customer.Orders.Add(order);
            Assert.Same(customer, order.Customer);
            Assert.Equal("NEWCO", order.CustomerID);
            Assert.Equal(new[] { order }, customer.Orders);
            customer.Orders.Remove(order);
            Assert.Null(order.Customer);
            Assert.Null(order.CustomerID);
            Assert.Empty(customer.Orders);

            NorthwindContext context = new NorthwindContext(NorthwindSite.Service);
            Customer loaded = (await Load(context, context.GetCustomersQuery())).Entities.First();
            // Loaded entities belong to a set without Edit, so changing a plain member is refused
            // with NotSupportedException.
            Assert.Throws<NotSupportedException>(() => loaded.City = "Umeå");
            // A key change is refused with InvalidOperationException, not NotSupportedException,
            // so the key's own rule must be checked before the set's read-only rule.
            Assert.Throws<InvalidOperationException>(() => loaded.CustomerID = "OTHER");
            Assert.Equal("Luleå", loaded.City);
            Assert.Equal("BERGS", loaded.CustomerID);
        }
    }

    public class WebContextTests
    {
        [Fact]
        public void Current_is_the_WebContext_created()
        {
            // This passes only if no other test in the run has created a WebContext, because the
            // base class keeps the first one for the life of the process and refuses a second.
            Assert.Throws<InvalidOperationException>(() => WebContext.Current);
            WebContext created = new WebContext();
            Assert.Same(created, WebContext.Current);
            Assert.Throws<InvalidOperationException>(() => new WebContext());
        }
    }
}
