/*
 * Describes tabular columns by name and CLR type, and lets a list of them be searched by name.
 * Both name lookups walk the list from the start and use ordinal, case-sensitive string equality.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.ElriTor.ExternalData
{
    public class ColumnDescriptor
    {
        private readonly string _name;

        private readonly Type _dataType;

        public ColumnDescriptor(string name, Type dataType)
        {
            _name = name;
            _dataType = dataType;
        }

        public string Name { get { return _name; } }

        public Type DataType { get { return _dataType; } }
    }

    public class ColumnDescriptorCollection : List<ColumnDescriptor>
    {
        /// <summary>
        /// Returns null rather than throwing when no column matches. When several columns share a
        /// name, the earliest one in the list is returned.
        /// </summary>
        public ColumnDescriptor this[string columnName]
        {
            get
            {
                foreach (ColumnDescriptor descriptor in this)
                {
                    if (descriptor.Name == columnName)
                    {
                        return descriptor;
                    }
                }

                return null;
            }
        }

        public bool Contains(string columnName)
        {
            foreach (ColumnDescriptor descriptor in this)
            {
                if (descriptor.Name == columnName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
