/*
 * Defines the client-side order entity, keyed by the integer OrderID. Its data members share one
 * setter pattern: skip an unchanged value, validate, store, and raise change notifications. The
 * Customer property wraps a lazily created EntityRef that finds its customer by matching
 * CustomerID. When Customer is set, it rewrites CustomerID and moves the order between the old and
 * new customers' Orders collections, whose callbacks call back into this setter until its equality
 * check stops them.
 */
namespace PanelBar_RIAServices.Web
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.ServiceModel.DomainServices.Client;
    using System.Xml.Serialization;


    // The Order entity type.
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/PanelBar_RIAServices.Web")]
    public sealed class Order : Entity
    {
        /// <summary>
        /// Stays null until Customer is first read or written; the getter creates it, and the
        /// setter relies on that by reading this.Customer first.
        /// </summary>
        private EntityRef<Customer> _customer;
        private string _customerID;
        /// <summary>
        /// The nullable fields hold values that may be absent, while the int key _orderID defaults
        /// to 0 and _customerID defaults to null.
        /// </summary>
        private Nullable<int> _employeeID;
        private Nullable<decimal> _freight;
        private Nullable<DateTime> _orderDate;
        private int _orderID;
        private Nullable<DateTime> _requiredDate;
        private string _shipAddress;
        private string _shipCity;
        private string _shipCountry;
        private string _shipName;
        private Nullable<DateTime> _shippedDate;
        private string _shipPostalCode;
        private string _shipRegion;
        private Nullable<int> _shipVia;

        /// <summary>
        /// Initializes a new instance of the <see cref="Order"/> class.
        /// </summary>
        public Order()
        {
        }

        [Association("Customer_Order", "CustomerID", "CustomerID", IsForeignKey=true)]
        [XmlIgnore()]
        public Customer Customer
        {
            get
            {
                if ((this._customer == null))
                {
                    // The EntityRef is given FilterCustomer, so its Entity resolves to a customer
                    // whose CustomerID equals this order's CustomerID.
                    this._customer = new EntityRef<Customer>(this, "Customer", this.FilterCustomer);
                }
                return this._customer.Entity;
            }
            set
            {
                // Reading through the getter rather than the field ensures _customer exists before
                // the later writes to _customer.Entity, and it yields the currently resolved
                // customer.
                Customer previousValue = this.Customer;
                // This is a reference comparison, so reassigning the same customer does nothing,
                // which is what stops the loop when Customer.AttachOrders or DetachOrders calls
                // back into this setter.
                if ((previousValue != value))
                {
                    this.ValidateProperty("Customer", value);
                    if ((previousValue != null))
                    {
                        // The reference is cleared before Remove so that, if removal calls
                        // DetachOrders and that sets Customer to null again, the getter already
                        // returns null and the setter exits.
                        this._customer.Entity = null;
                        previousValue.Orders.Remove(this);
                    }
                    // CustomerID is updated before the new customer's Orders.Add so that its
                    // filter, which compares CustomerIDs, accepts this order. For example, moving
                    // an order from "C1" to "C2" sets CustomerID to "C2" first and then adds the
                    // order to C2's collection, while assigning null clears CustomerID.
                    if ((value != null))
                    {
                        this.CustomerID = value.CustomerID;
                    }
                    else
                    {
                        this.CustomerID = null;
                    }
                    // The reference is stored before Add, so if the collection's attach callback
                    // then sets Customer to this same value, the setter sees no change.
                    this._customer.Entity = value;
                    if ((value != null))
                    {
                        value.Orders.Add(this);
                    }
                    // Only PropertyChanged is raised for the reference itself; the CustomerID
                    // setter above has already raised its own data-member notifications if the ID
                    // changed.
                    this.RaisePropertyChanged("Customer");
                }
            }
        }

        /// <summary>
        /// This is the foreign key to Customer.CustomerID, limited to 5 characters and not
        /// Required, so null is allowed and is what an order without a customer holds.
        /// </summary>
        [DataMember()]
        [RoundtripOriginal()]
        [StringLengthAttribute(5)]
        public string CustomerID
        {
            get
            {
                return this._customerID;
            }
            set
            {
                if ((this._customerID != value))
                {
                    this.RaiseDataMemberChanging("CustomerID");
                    this.ValidateProperty("CustomerID", value);
                    this._customerID = value;
                    this.RaiseDataMemberChanged("CustomerID");
                }
            }
        }

        [DataMember()]
        public Nullable<int> EmployeeID
        {
            get
            {
                return this._employeeID;
            }
            set
            {
                // The comparison on Nullable<int> is lifted, so null to null and 5 to 5 count as
                // no change, while null to 0 counts as a change and raises notifications.
                if ((this._employeeID != value))
                {
                    this.RaiseDataMemberChanging("EmployeeID");
                    this.ValidateProperty("EmployeeID", value);
                    this._employeeID = value;
                    this.RaiseDataMemberChanged("EmployeeID");
                }
            }
        }

        [DataMember()]
        public Nullable<decimal> Freight
        {
            get
            {
                return this._freight;
            }
            set
            {
                // Decimal equality ignores scale, so storing 1.00m over 1.0m counts as no change
                // and the old representation stays.
                if ((this._freight != value))
                {
                    this.RaiseDataMemberChanging("Freight");
                    this.ValidateProperty("Freight", value);
                    this._freight = value;
                    this.RaiseDataMemberChanged("Freight");
                }
            }
        }

        [DataMember()]
        public Nullable<DateTime> OrderDate
        {
            get
            {
                return this._orderDate;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value with equal ticks
                // but a different Kind is treated as unchanged and not stored.
                if ((this._orderDate != value))
                {
                    this.RaiseDataMemberChanging("OrderDate");
                    this.ValidateProperty("OrderDate", value);
                    this._orderDate = value;
                    this.RaiseDataMemberChanged("OrderDate");
                }
            }
        }

        /// <summary>
        /// OrderID is the key: it is not editable beyond its initial value, it is round-tripped
        /// with its original value, and GetIdentity returns it.
        /// </summary>
        [DataMember()]
        [EditableAttribute(false, AllowInitialValue=true)]
        [Key()]
        [RoundtripOriginal()]
        public int OrderID
        {
            get
            {
                return this._orderID;
            }
            set
            {
                if ((this._orderID != value))
                {
                    // Like Customer.CustomerID, this key setter skips the changing and changed
                    // pair and raises only PropertyChanged.
                    this.ValidateProperty("OrderID", value);
                    this._orderID = value;
                    this.RaisePropertyChanged("OrderID");
                }
            }
        }

        [DataMember()]
        public Nullable<DateTime> RequiredDate
        {
            get
            {
                return this._requiredDate;
            }
            set
            {
                if ((this._requiredDate != value))
                {
                    this.RaiseDataMemberChanging("RequiredDate");
                    this.ValidateProperty("RequiredDate", value);
                    this._requiredDate = value;
                    this.RaiseDataMemberChanged("RequiredDate");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(60)]
        public string ShipAddress
        {
            get
            {
                return this._shipAddress;
            }
            set
            {
                if ((this._shipAddress != value))
                {
                    this.RaiseDataMemberChanging("ShipAddress");
                    this.ValidateProperty("ShipAddress", value);
                    this._shipAddress = value;
                    this.RaiseDataMemberChanged("ShipAddress");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(15)]
        public string ShipCity
        {
            get
            {
                return this._shipCity;
            }
            set
            {
                if ((this._shipCity != value))
                {
                    this.RaiseDataMemberChanging("ShipCity");
                    this.ValidateProperty("ShipCity", value);
                    this._shipCity = value;
                    this.RaiseDataMemberChanged("ShipCity");
                }
            }
        }

        /// <summary>
        /// ShipCountry is limited to 15 characters and is the Name shown for each order node in the
        /// panel bar.
        /// </summary>
        [DataMember()]
        [StringLengthAttribute(15)]
        public string ShipCountry
        {
            get
            {
                return this._shipCountry;
            }
            set
            {
                if ((this._shipCountry != value))
                {
                    this.RaiseDataMemberChanging("ShipCountry");
                    this.ValidateProperty("ShipCountry", value);
                    this._shipCountry = value;
                    this.RaiseDataMemberChanged("ShipCountry");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(40)]
        public string ShipName
        {
            get
            {
                return this._shipName;
            }
            set
            {
                if ((this._shipName != value))
                {
                    this.RaiseDataMemberChanging("ShipName");
                    this.ValidateProperty("ShipName", value);
                    this._shipName = value;
                    this.RaiseDataMemberChanged("ShipName");
                }
            }
        }

        [DataMember()]
        public Nullable<DateTime> ShippedDate
        {
            get
            {
                return this._shippedDate;
            }
            set
            {
                if ((this._shippedDate != value))
                {
                    this.RaiseDataMemberChanging("ShippedDate");
                    this.ValidateProperty("ShippedDate", value);
                    this._shippedDate = value;
                    this.RaiseDataMemberChanged("ShippedDate");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(10)]
        public string ShipPostalCode
        {
            get
            {
                return this._shipPostalCode;
            }
            set
            {
                if ((this._shipPostalCode != value))
                {
                    this.RaiseDataMemberChanging("ShipPostalCode");
                    this.ValidateProperty("ShipPostalCode", value);
                    this._shipPostalCode = value;
                    this.RaiseDataMemberChanged("ShipPostalCode");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(15)]
        public string ShipRegion
        {
            get
            {
                return this._shipRegion;
            }
            set
            {
                if ((this._shipRegion != value))
                {
                    this.RaiseDataMemberChanging("ShipRegion");
                    this.ValidateProperty("ShipRegion", value);
                    this._shipRegion = value;
                    this.RaiseDataMemberChanged("ShipRegion");
                }
            }
        }

        [DataMember()]
        public Nullable<int> ShipVia
        {
            get
            {
                return this._shipVia;
            }
            set
            {
                if ((this._shipVia != value))
                {
                    this.RaiseDataMemberChanging("ShipVia");
                    this.ValidateProperty("ShipVia", value);
                    this._shipVia = value;
                    this.RaiseDataMemberChanged("ShipVia");
                }
            }
        }

        /// <summary>
        /// Called when filtering the Customer entity reference to determine if the
        /// specified <paramref name="entity"/> should be selected.
        /// </summary>
        private bool FilterCustomer(Customer entity)
        {
            // This mirrors Customer.FilterOrders: a customer matches when its key string equals
            // this order's CustomerID.
            return (entity.CustomerID == this.CustomerID);
        }

        /// <summary>
        /// Computes the primary key value.
        /// </summary>
        public override object GetIdentity()
        {
            // Boxes the int key, so an order whose OrderID was never set has identity 0.
            return this._orderID;
        }
    }
}
