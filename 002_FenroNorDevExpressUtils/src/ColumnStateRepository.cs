/*
 * Plain holder pairing a checked flag with a DevExpress drawing ObjectState; it has no behaviour
 * of its own.
 */
using DevExpress.Utils.Drawing;

namespace FenroNor.DevExpressUtils
{
    public class ColumnStateRepository
    {
        public bool Checked { get; set; }
        public ObjectState State { get; set; }
    }
}
