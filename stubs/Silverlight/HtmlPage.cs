// Stand-in for the Silverlight plug-in runtime: the hosting web page and its script.
namespace System.Windows.Browser
{

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        // The page's script stand-in runs nothing: it writes the script to standard error, where a
        // browser shows a script error.
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
