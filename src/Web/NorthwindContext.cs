namespace PanelBar_RIAServices.Web
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.DomainServices.Client;
    using System.ServiceModel.DomainServices.Client.ApplicationServices;
    using System.ServiceModel.Web;


    /// <summary>
    /// The 'NorthwindContext' domain context.
    /// </summary>
    public sealed class NorthwindContext : DomainContext
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NorthwindContext"/> class.
        /// </summary>
        public NorthwindContext() : 
                this(new WebDomainClient<INorthwindServiceContract>(new Uri("PanelBar_RIAServices-Web-NorthwindService.svc", UriKind.Relative)))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorthwindContext"/> class with the
        /// specified service URI.
        /// </summary>
        /// <param name="serviceUri">Uri of the service this context connects to.</param>
        public NorthwindContext(System.Uri serviceUri) : 
                this(new WebDomainClient<INorthwindServiceContract>(serviceUri))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorthwindContext"/> class with the
        /// specified <see cref="DomainClient"/> instance.
        /// </summary>
        /// <param name="domainClient">The DomainClient instance to use for this context.</param>
        public NorthwindContext(DomainClient domainClient) : 
                base(domainClient)
        {
        }

        /// <summary>
        /// Gets the set of <see cref="Customer"/> entities that can be edited.
        /// </summary>
        public EntitySet<Customer> Customers
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Customer>();
            }
        }

        /// <summary>
        /// Gets the set of <see cref="Order"/> entities that can be edited.
        /// </summary>
        public EntitySet<Order> Orders
        {
            get
            {
                return base.EntityContainer.GetEntitySet<Order>();
            }
        }

        /// <summary>
        /// Creates a new <see cref="EntityQuery{Customer}"/> query.
        /// </summary>
        public EntityQuery<Customer> GetCustomersQuery()
        {
            // ValidateMethod is called with no parameters, which matches a query that takes no
            // arguments.
            this.ValidateMethod("GetCustomersQuery", null);
            // The flags passed here are false, then true; the query has no side effects and can be
            // composed further on the client.
            return this.CreateQuery<Customer>("GetCustomers", null, false, true);
        }

        /// <summary>
        /// Creates a new <see cref="EntityQuery{Order}"/> query.
        /// </summary>
        public EntityQuery<Order> GetOrdersQuery()
        {
            this.ValidateMethod("GetOrdersQuery", null);
            // Same query shape as GetCustomersQuery, reading the Orders set through the GetOrders
            // operation.
            return this.CreateQuery<Order>("GetOrders", null, false, true);
        }

        /// <summary>
        /// Creates a new <see cref="EntityContainer"/> instance to be nested
        /// in the 'NorthwindContext
        /// </summary>
        protected override EntityContainer CreateEntityContainer()
        {
            // Each context builds its own container, so entities loaded through one context are
            // not visible in another.
            return new NorthwindContextEntityContainer();
        }

        [ServiceContractAttribute()]
        public interface INorthwindServiceContract
        {
            /// <summary>
            /// Begin/End pairs with AsyncPattern=true form one asynchronous operation; the Action
            /// URIs have to match the service side, or calls will not reach the right operation.
            /// </summary>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/NorthwindService/GetCustomers", ReplyAction="http://tempuri.org/NorthwindService/GetCustomersResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/NorthwindService/GetCustomersDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [WebGet()]
            System.IAsyncResult BeginGetCustomers(System.AsyncCallback callback, object asyncState);

            /// <summary>
            /// The result is a QueryResult of Customer, which the client merges into the Customer
            /// set.
            /// </summary>
            QueryResult<Customer> EndGetCustomers(System.IAsyncResult result);

            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/NorthwindService/GetOrders", ReplyAction="http://tempuri.org/NorthwindService/GetOrdersResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/NorthwindService/GetOrdersDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [WebGet()]
            System.IAsyncResult BeginGetOrders(System.AsyncCallback callback, object asyncState);

            /// <summary>
            /// Pairs with BeginGetOrders; the operation name without Begin/End must stay the same
            /// in both.
            /// </summary>
            QueryResult<Order> EndGetOrders(System.IAsyncResult result);
        }

        /// <summary>
        /// Base class for the the 'NorthwindContext' domain context.
        /// </summary>
        internal sealed class NorthwindContextEntityContainer : EntityContainer
        {

            /// <summary>
            /// Initializes a new instance of the <see cref="NorthwindContextEntityContainer"/> class.
            /// </summary>
            public NorthwindContextEntityContainer()
            {
                // EntitySetOperations.None makes both sets read-only on the client: adding,
                // editing or removing entities and then submitting is not allowed.
                this.CreateEntitySet<Customer>(EntitySetOperations.None);
                this.CreateEntitySet<Order>(EntitySetOperations.None);
            }
        }
    }
}
