/*
 * Event data holding a string value, its display text, a column field name and a row handle, each
 * exposed as a read/write property over a private field with no checks.
 */
using System;

namespace FenroNor.PlantProjectSetup.LookupSettings.Events
{
    public class ValueChangedArgs : EventArgs
    {
        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        private string m_value;

        public string DisplayValue
        {
            get { return m_displayValue; }
            set { m_displayValue = value; }
        }
        private string m_displayValue;

        public string ColumnFieldName
        {
            get { return m_columnFieldName; }
            set { m_columnFieldName = value; }
        }
        private string m_columnFieldName;

        public int RowHandle
        {
            get { return m_rowHandle; }
            set { m_rowHandle = value; }
        }
        /// <summary>
        /// RowHandle reads -1 until a caller assigns it.
        /// </summary>
        private int m_rowHandle = -1;
    }
}
