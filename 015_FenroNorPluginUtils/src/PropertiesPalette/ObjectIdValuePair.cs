/*
 * Pairs an object id with a string value and lets that value be converted through IConvertible.
 * Each conversion passes Value to the matching Convert method and ignores the given provider, so
 * parsing uses the current culture. The id is carried along but never used in a conversion.
 * Because ToType throws, conversions that reach it, such as Convert.ChangeType to a type outside
 * the standard set, fail.
 */
using System;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class ObjectIdValuePair : IConvertible
    {
        public ObjectIdValuePair(IObjectId objId, string value)
        {
            ObjectId = objId;
            Value = value;
        }


        public IObjectId ObjectId { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// The grid shows Value as the text, so a null Value shows as null and not as the id.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }

        #region IConvertible Members

        public TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public bool ToBoolean( IFormatProvider provider )
        {
            // Accepts "True" or "False" in any case; a null Value gives false and any other text
            // throws FormatException.
            return Convert.ToBoolean(Value);
        }

        public char ToChar( IFormatProvider provider )
        {
            // Value must be exactly one character, so "A" works but "AB" or null throws.
            return Convert.ToChar(Value);
        }

        public sbyte ToSByte( IFormatProvider provider )
        {
            return Convert.ToSByte(Value);
        }

        public byte ToByte( IFormatProvider provider )
        {
            // Out-of-range text throws OverflowException, so "300" fails here while "255" works; a
            // null Value gives 0 for each numeric conversion.
            return Convert.ToByte(Value);
        }

        public short ToInt16( IFormatProvider provider )
        {
            return Convert.ToInt16(Value);
        }

        public ushort ToUInt16( IFormatProvider provider )
        {
            return Convert.ToUInt16(Value);
        }

        public int ToInt32( IFormatProvider provider )
        {
            return Convert.ToInt32(Value);
        }

        public uint ToUInt32( IFormatProvider provider )
        {
            return Convert.ToUInt32(Value);
        }

        public long ToInt64( IFormatProvider provider )
        {
            return Convert.ToInt64(Value);
        }

        public ulong ToUInt64( IFormatProvider provider )
        {
            return Convert.ToUInt64(Value);
        }

        public float ToSingle( IFormatProvider provider )
        {
            return Convert.ToSingle(Value);
        }

        public double ToDouble( IFormatProvider provider )
        {
            return Convert.ToDouble(Value);
        }

        public decimal ToDecimal( IFormatProvider provider )
        {
            return Convert.ToDecimal(Value);
        }

        public DateTime ToDateTime( IFormatProvider provider )
        {
            // A null Value gives DateTime.MinValue; otherwise the text is parsed with the current
            // culture.
            return Convert.ToDateTime(Value);
        }

        public string ToString( IFormatProvider provider )
        {
            return Value;
        }

        /// <summary>
        /// Every call throws, whatever the requested type.
        /// </summary>
        public object ToType( Type conversionType, IFormatProvider provider )
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
