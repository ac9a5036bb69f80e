using System;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Posts a call to the UI thread's message queue, so that it runs after the current call
    /// (for instance an event of the drawing database) has returned.
    /// </summary>
    internal sealed class InvokeHelper
    {
        public delegate void VoidNoArgMethodDelegate();

        private static InvokeHelper _instance;
        private readonly Control _control;

        private InvokeHelper()
        {
            _control = new Control();
            _control.CreateControl();
        }

        /// <summary>Created on first use; the first use must be on the UI thread.</summary>
        public static InvokeHelper Instance => _instance ??= new InvokeHelper();

        public void PostMessage(Delegate method, params object[] args)
        {
            _control.BeginInvoke(method, args);
        }
    }
}
