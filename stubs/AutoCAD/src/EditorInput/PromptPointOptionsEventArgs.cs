// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptPointOptionsEventArgs : EventArgs
    {
        public PromptPointOptionsEventArgs(PromptPointOptions options)
        {
            Options = options;
        }

        public PromptPointOptions Options { get; }
    }
}
