/*
 * Defines the client-side customer entity, whose data members are strings backed by private
 * fields. Each setter skips an unchanged value, validates the new value against the property's
 * attributes, and then stores it between change notifications. CustomerID is the key and is the
 * identity returned by GetIdentity. Orders is built on first read as an EntityCollection that
 * selects orders by matching CustomerID. Its attach and detach callbacks set or clear the order's
 * Customer reference, and that setter in turn adds the order to or removes it from this
 * collection, which keeps both sides of the association in step.
 */
namespace PanelBar_RIAServices.Web
{
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel.DomainServices.Client;
    using System.Xml.Serialization;


    // The Customer entity type.
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/PanelBar_RIAServices.Web")]
    public sealed class Customer : Entity
    {
        /// <summary>
        /// Backing fields start null, so every string property below returns null until it is set,
        /// and _orders stays null until Orders is first read.
        /// </summary>
        private string _address;
        private string _city;
        private string _companyName;
        private string _contactName;
        private string _contactTitle;
        private string _country;
        private string _customerID;
        private string _fax;
        private EntityCollection<Order> _orders;
        private string _phone;
        private string _postalCode;
        private string _region;

        /// <summary>
        /// Initializes a new instance of the <see cref="Customer"/> class.
        /// </summary>
        public Customer()
        {
        }

        [DataMember()]
        [StringLengthAttribute(60)]
        public string Address
        {
            get
            {
                return this._address;
            }
            set
            {
                // Strings compare by value, so assigning the current text, or null over null,
                // raises no events and runs no validation. Validation comes before the assignment,
                // so if ValidateProperty throws, the field keeps its old value.
                if ((this._address != value))
                {
                    // The same four steps, in the same order, repeat in every data-member setter
                    // below except the one for CustomerID.
                    this.RaiseDataMemberChanging("Address");
                    this.ValidateProperty("Address", value);
                    this._address = value;
                    this.RaiseDataMemberChanged("Address");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(15)]
        public string City
        {
            get
            {
                return this._city;
            }
            set
            {
                if ((this._city != value))
                {
                    this.RaiseDataMemberChanging("City");
                    this.ValidateProperty("City", value);
                    this._city = value;
                    this.RaiseDataMemberChanged("City");
                }
            }
        }

        /// <summary>
        /// CompanyName is required and limited to 40 characters, and it is also the Name shown for
        /// each customer node in the panel bar.
        /// </summary>
        [DataMember()]
        [Required()]
        [StringLengthAttribute(40)]
        public string CompanyName
        {
            get
            {
                return this._companyName;
            }
            set
            {
                if ((this._companyName != value))
                {
                    this.RaiseDataMemberChanging("CompanyName");
                    this.ValidateProperty("CompanyName", value);
                    this._companyName = value;
                    this.RaiseDataMemberChanged("CompanyName");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(30)]
        public string ContactName
        {
            get
            {
                return this._contactName;
            }
            set
            {
                if ((this._contactName != value))
                {
                    this.RaiseDataMemberChanging("ContactName");
                    this.ValidateProperty("ContactName", value);
                    this._contactName = value;
                    this.RaiseDataMemberChanged("ContactName");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(30)]
        public string ContactTitle
        {
            get
            {
                return this._contactTitle;
            }
            set
            {
                if ((this._contactTitle != value))
                {
                    this.RaiseDataMemberChanging("ContactTitle");
                    this.ValidateProperty("ContactTitle", value);
                    this._contactTitle = value;
                    this.RaiseDataMemberChanged("ContactTitle");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(15)]
        public string Country
        {
            get
            {
                return this._country;
            }
            set
            {
                if ((this._country != value))
                {
                    this.RaiseDataMemberChanging("Country");
                    this.ValidateProperty("Country", value);
                    this._country = value;
                    this.RaiseDataMemberChanged("Country");
                }
            }
        }

        /// <summary>
        /// These attributes make CustomerID the entity key. It is limited to 5 characters,
        /// required, round-tripped with its original value, and not editable beyond its initial
        /// value.
        /// </summary>
        [DataMember()]
        [EditableAttribute(false, AllowInitialValue=true)]
        [Key()]
        [Required()]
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
                // Unlike the other setters, this one raises only PropertyChanged, with no
                // RaiseDataMemberChanging or RaiseDataMemberChanged around the change.
                if ((this._customerID != value))
                {
                    this.ValidateProperty("CustomerID", value);
                    this._customerID = value;
                    this.RaisePropertyChanged("CustomerID");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(24)]
        public string Fax
        {
            get
            {
                return this._fax;
            }
            set
            {
                if ((this._fax != value))
                {
                    this.RaiseDataMemberChanging("Fax");
                    this.ValidateProperty("Fax", value);
                    this._fax = value;
                    this.RaiseDataMemberChanged("Fax");
                }
            }
        }

        /// <summary>
        /// The association pairs this CustomerID with Order.CustomerID, and XmlIgnore keeps the
        /// collection out of XML serialization.
        /// </summary>
        [Association("Customer_Order", "CustomerID", "CustomerID")]
        [XmlIgnore()]
        public EntityCollection<Order> Orders
        {
            get
            {
                // The collection is created lazily on first read, so every later read returns the
                // same instance with the same three callbacks.
                if ((this._orders == null))
                {
                    this._orders = new EntityCollection<Order>(this, "Orders", this.FilterOrders, this.AttachOrders, this.DetachOrders);
                }
                return this._orders;
            }
        }

        [DataMember()]
        [StringLengthAttribute(24)]
        public string Phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                if ((this._phone != value))
                {
                    this.RaiseDataMemberChanging("Phone");
                    this.ValidateProperty("Phone", value);
                    this._phone = value;
                    this.RaiseDataMemberChanged("Phone");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(10)]
        public string PostalCode
        {
            get
            {
                return this._postalCode;
            }
            set
            {
                if ((this._postalCode != value))
                {
                    this.RaiseDataMemberChanging("PostalCode");
                    this.ValidateProperty("PostalCode", value);
                    this._postalCode = value;
                    this.RaiseDataMemberChanged("PostalCode");
                }
            }
        }

        [DataMember()]
        [StringLengthAttribute(15)]
        public string Region
        {
            get
            {
                return this._region;
            }
            set
            {
                if ((this._region != value))
                {
                    this.RaiseDataMemberChanging("Region");
                    this.ValidateProperty("Region", value);
                    this._region = value;
                    this.RaiseDataMemberChanged("Region");
                }
            }
        }

        /// <summary>
        /// Called during an add operation when attaching the specified <see cref="Order"/> entity to this instance.
        /// </summary>
        /// <param name="entity">The entity being attached.</param>
        private void AttachOrders(Order entity)
        {
            // Setting the order's Customer runs Order's setter, which also calls Orders.Add(this).
            // If that reaches this method again, the setter sees the same customer and does
            // nothing, which ends the cycle.
            entity.Customer = this;
        }

        /// <summary>
        /// Called during a remove operation when detaching the specified <see cref="Order"/> entity from this instance.
        /// </summary>
        /// <param name="entity">The entity being detached.</param>
        private void DetachOrders(Order entity)
        {
            // Clearing the reference runs Order's setter, which empties its EntityRef before
            // calling Orders.Remove, so a second pass through here finds Customer already null and
            // stops.
            entity.Customer = null;
        }

        /// <summary>
        /// Called when filtering the collection of Orders entities to those that should
        /// be contained within this instance.
        /// </summary>
        private bool FilterOrders(Order entity)
        {
            // An order belongs here when its CustomerID string equals this key; for example, an
            // order with "C1" appears only in the collection of customer "C1". Two null IDs also
            // compare equal.
            return (entity.CustomerID == this.CustomerID);
        }

        /// <summary>
        /// Computes the primary key value.
        /// </summary>
        public override object GetIdentity()
        {
            // Returns the raw key string, so a customer whose CustomerID is still null has a null
            // identity.
            return this._customerID;
        }
    }
}
