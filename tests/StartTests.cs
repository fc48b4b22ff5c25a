/*
 * Runs App through Plugin.Run against the started site and checks the resulting page. One test
 * reads the panel bar's items, and the other points the app at failing addresses and captures
 * Console.Error to check the reported load failure and that the app exits.
 */
using System;
using System.IO;
using System.Linq;
using PanelBar_RIAServices.Web;
using Silverlight;
using Telerik.Windows.Controls;
using Xunit;

namespace PanelBar_RIAServices.Tests
{
    // These start App through the plug-in stand-in as host/ does; one class, so they never run in parallel.
    public class StartTests
    {
        [Fact]
        public void The_page_lists_each_customer_with_its_orders()
        {
            App app = (App)Plugin.Run(() => new App(), NorthwindSite.Address);

            RadPanelBar panelBar = (RadPanelBar)((MainPage)app.RootVisual).FindName("xPanelBar");
            MainPageViewModel[] panels = panelBar.ItemsSource.Cast<MainPageViewModel>().ToArray();
            Assert.Equal(new[] { "Berglunds snabbköp:BERGS", "Paris spécialités:PARIS" }, panels.Select(p => p.Name + ":" + p.Id));
            // PARIS has no orders in the seeded data, so its panel is empty, while each BERGS
            // order shows its ship country as its name.
            Assert.Equal(new[] { "10278:Sweden", "10280:Sverige" }, panels[0].RelatedItems.Select(o => o.Id + ":" + o.Name));
            Assert.Empty(panels[1].RelatedItems);
        }

        [Theory]
        [InlineData("", "Connection refused")]
        [InlineData("elsewhere/", "404")]
        public void A_failed_load_is_reported_to_the_page_and_the_run_goes_on(string path, string reason)
        {
            // An empty path targets a port with no listener, and "elsewhere/" targets the live
            // host at a path with no service, giving the two expected reasons.
            Uri site = path == "" ? NorthwindSite.Nowhere : new Uri(NorthwindSite.Address, path);
            StringWriter page = new StringWriter();
            TextWriter standardError = Console.Error;
            // Console.Error is process-wide, so the error text the app writes is captured here.
            Console.SetError(page);
            bool exited = false;
            try
            {
                Plugin.Run(() =>
                {
                    App app = new App();
                    app.Exit += (sender, e) => exited = true;
                    return app;
                }, site);
            }
            finally
            {
                // Restoring in finally keeps later output on the real error stream even if Run
                // throws.
                Console.SetError(standardError);
            }

            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Load operation failed for query 'GetCustomers'.", page.ToString());
            Assert.Contains(reason, page.ToString());
            Assert.True(exited);
        }
    }
}
