// Stand-in for the WebGet attribute that marks the RIA service contract's query operations.
namespace System.ServiceModel.Web
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebGetAttribute : Attribute
    {
    }
}
