// The start: does the web page's part. It hands the site address (the first argument) to the
// Silverlight plug-in stand-in, which runs PanelBar_RIAServices.App and prints the page.
namespace Host
{
    using System;
    using PanelBar_RIAServices;
    using Silverlight;

    public static class Program
    {
        public static void Main(string[] args)
        {
            Plugin.Run(() => new App(), new Uri(args.Length > 0 ? args[0] : "http://localhost:5000/"));
        }
    }
}
