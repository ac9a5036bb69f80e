namespace FenroNor.ElriTor
{
    /// <summary>
    /// One row of a <see cref="PelberaDataView"/>, as a grid shows it.
    /// </summary>
    public class PelberaRowView
    {
        internal PelberaRowView(PelberaDataView dataView, PelberaDataRow row)
        {
            DataView = dataView;
            Row = row;
        }

        public PelberaDataView DataView { get; }

        public PelberaDataRow Row { get; }

        public object this[string columnName]
        {
            get { return Row[columnName]; }
            set { Row[columnName] = value; }
        }
    }
}
