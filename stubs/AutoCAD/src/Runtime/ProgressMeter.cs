// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>The host's progress bar: a label, a limit and the steps made (shown on the host's console every tenth).</summary>
    public class ProgressMeter : IDisposable
    {
        private string _label;
        private int _limit;
        private int _position;

        public void Start(string displayString)
        {
            _label = displayString;
            _position = 0;
            Console.WriteLine(_label);
        }

        public void SetLimit(int max) => _limit = max;

        public void MeterProgress()
        {
            _position++;
            if (_limit > 0 && _position * 10 / _limit != (_position - 1) * 10 / _limit)
            {
                Console.WriteLine(_label + " " + (_position * 100 / _limit) + "%");
            }
        }

        public void Stop() => _position = 0;

        public void Dispose()
        {
        }
    }
}
