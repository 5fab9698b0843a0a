/*
 * Creates one MyApplication at type initialization and returns that same instance from
 * Application.
 */
namespace To8XV.My
{
    internal static class MyProject
    {
        private static readonly MyApplication _application = new MyApplication();

        internal static MyApplication Application
        {
            get
            {
                return _application;
            }
        }
    }
}
