namespace LorbeTec
{
    /// <summary>
    /// The add-in's start. The host creates it with its Application, and the helper classes reach
    /// PowerPoint through Globals.ThisAddIn.Application.
    /// </summary>
    public partial class ThisAddIn
    {
        public ThisAddIn(Microsoft.Office.Interop.PowerPoint.Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
        }

        public Microsoft.Office.Interop.PowerPoint.Application Application { get; private set; }
    }

    internal static class Globals
    {
        public static ThisAddIn ThisAddIn { get; set; }
    }
}
