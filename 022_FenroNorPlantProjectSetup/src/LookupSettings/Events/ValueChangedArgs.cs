/*
 * Carries the state of one edited cell for a value-change notification: the stored value, the text
 * shown for it, the name of the column field and the row handle. Each is held in a plain
 * read-write property.
 */
using System;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;

namespace FenroNor.PlantProjectSetup.LookupSettings.Events
{
    public class ValueChangedArgs : EventArgs
    {
        #region Public Properties

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public string DisplayValue
        {
            get { return m_displayValue; }
            set { m_displayValue = value; }
        }

        public string ColumnFieldName
        {
            get { return m_columnFieldName; }
            set { m_columnFieldName = value; }
        }

        public int RowHandle
        {
            get { return m_rowHandle; }
            set { m_rowHandle = value; }
        }

        #endregion
        #region Private Members

        private string m_value,
                       m_displayValue,
                       m_columnFieldName;
        /// <summary>
        /// Defaults to -1 until a caller sets a row.
        /// </summary>
        private int m_rowHandle = -1;

        #endregion
    }
}
