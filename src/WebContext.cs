namespace PanelBar_RIAServices
{
    using System.ServiceModel.DomainServices.Client;
    using System.ServiceModel.DomainServices.Client.ApplicationServices;


    /// <summary>
    /// A context class that allow applications to easily consume <see cref="WebContextBase"/> services.
    /// </summary>
    public sealed class WebContext : WebContextBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebContext"/> class.
        /// </summary>
        public WebContext()
        {
        }

        /// <summary>
        /// Gets the singleton <see cref="WebContext"/> instance.
        /// </summary>
        public new static WebContext Current
        {
            get
            {
                // The cast fails unless the current instance registered with WebContextBase is a
                // WebContext.
                return (WebContext)WebContextBase.Current;
            }
        }
    }
}
