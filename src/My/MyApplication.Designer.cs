using Microsoft.VisualBasic.ApplicationServices;

namespace To8XV.My
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    internal class MyApplication : ConsoleApplicationBase
    {
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public MyApplication() : base()
        {}
    }
}
