// Stand-in for the RIA Services client runtime: the application's web context.
namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
    public abstract class WebContextBase
    {
        private static WebContextBase current;

        protected WebContextBase()
        {
            if (current != null)
            {
                throw new InvalidOperationException("Only one WebContext can be created.");
            }
            current = this;
        }

        public static WebContextBase Current
        {
            get { return current ?? throw new InvalidOperationException("No WebContext has been created."); }
        }
    }
}
