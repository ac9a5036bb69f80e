/*
 * Pairs one symbol key with one drawable, so the owning collection can store the pairs in a list
 * and serialize each one as a DrawablesItem element with key and id attributes. An item is written
 * only when its key is non-blank and its drawable agrees to be serialized. Like the collection, it
 * supports snapshotting into SaveCopy and equality by value, here over key, drawable and id.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    [XmlRoot("DrawablesItem")]
    public class SymbolsPaletteSymbolsCacheDrawablesItem
    {
        private static ILog Log => LogHelper.Log();

        #region Fields

        /// <summary>
        /// Each instance starts with a fresh id. Reading an id attribute overwrites it, and
        /// AssignFrom copies it, so clones keep the source's id.
        /// </summary>
        private Guid _symbolsPaletteSymbolsCacheDrawablesItemGuid = Guid.NewGuid();
        #endregion

        #region Constructor & Destructor

        public SymbolsPaletteSymbolsCacheDrawablesItem()
        {
        }

        public SymbolsPaletteSymbolsCacheDrawablesItem(string symbolKey, SymbolsPaletteClassDrawable classDrawable) : this()
        {
            SymbolKey = symbolKey;
            ClassDrawable = classDrawable;
        }
        #endregion

        #region Attributes

        [XmlAttribute("id")]
        public Guid SymbolsPaletteSymbolsCacheDrawablesItemGuid
        {
            get => _symbolsPaletteSymbolsCacheDrawablesItemGuid;
            set => _symbolsPaletteSymbolsCacheDrawablesItemGuid = value;
        }

        [XmlAttribute("symbolKey")]
        public string SymbolKey { get; set; }

        public bool ShouldSerializeSymbolKey() => !string.IsNullOrWhiteSpace(SymbolKey);

        #endregion

        #region Elements

        [XmlElement(ElementName = "ClassDrawable")]
        public SymbolsPaletteClassDrawable ClassDrawable { get; set; }

        /// <summary>
        /// A missing drawable gives false, so an item without one is never written.
        /// </summary>
        public bool ShouldSerializeClassDrawable() => ClassDrawable?.ShouldSerialize() ?? false;



        public bool ShouldSerialize()
        {
            return ShouldSerializeSymbolKey() && ShouldSerializeClassDrawable();
        }

        public override string ToString()
        {
            return $"{base.ToString()}, <{SymbolKey}>, <{SymbolsPaletteSymbolsCacheDrawablesItemGuid}>";
        }
        #endregion

        #region Save copy

        [XmlIgnore]
        public SymbolsPaletteSymbolsCacheDrawablesItem SaveCopy { get; set; }

        public bool HasChanges()
        {
            // Compares against the snapshot through the overloaded != operator, which calls
            // Compare. Without a snapshot the result is true.
            bool result = (this != SaveCopy);
            if (!result) result = AreTablesMissing();

            return result;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            bool result = false;

            // A blank key and a drawable with errors each mark the item. For example, a key of "
            // " with an error-free drawable gives true.
            result |= string.IsNullOrWhiteSpace(this.SymbolKey);
            // A missing drawable counts as an error.
            result |= this.ClassDrawable?.HasErrors ?? true;

            return result;
        }

        public void MakeSaveCopy()
        {
            // Makes the source drawable store its own snapshot, then reuses that object as this
            // copy's drawable.
            SaveCopy = Clone(makeSaveCopy: true);
        }
        #endregion

        #region Validate and Clone

        public bool IsValid() => true;

        public SymbolsPaletteSymbolsCacheDrawablesItem Clone(bool makeSaveCopy = false)
        {
            SymbolsPaletteSymbolsCacheDrawablesItem item = new SymbolsPaletteSymbolsCacheDrawablesItem();
            item.AssignFrom(this, makeSaveCopy);

            return item;
        }

        /// <summary>
        ///     Assign/ copy the src details to the this instance. 
        /// </summary>
        /// <param name="src"> The src to be copied. </param>
        /// <param name="makeSaveCopy"> true will deep copy the original, else false. </param>
        public void AssignFrom(SymbolsPaletteSymbolsCacheDrawablesItem src, bool makeSaveCopy = false)
        {
            this.SymbolKey = src.SymbolKey.StringCopy();

            if (makeSaveCopy)
            {
                src.ClassDrawable?.MakeSaveCopy();
                // Stays null when src has no drawable.
                ClassDrawable = src.ClassDrawable?.SaveCopy;
            }
            else
            {
                ClassDrawable = src.ClassDrawable?.Clone(makeSaveCopy: false);
            }

            // Copying the id keeps Compare true between an unmodified item and its clone, as long
            // as their drawables compare equal.
            this.SymbolsPaletteSymbolsCacheDrawablesItemGuid = src.SymbolsPaletteSymbolsCacheDrawablesItemGuid;
        }

        #endregion

        #region Compare, Equality, Etc

        public bool Compare(SymbolsPaletteSymbolsCacheDrawablesItem second)
        {
            if ((Object)second == null)
            {
                return false;
            }

            // Keys are compared by value with the string operator, drawables with the drawable
            // type's own != operator, and ids by value. Any difference gives false.
            if ((SymbolKey != second.SymbolKey) ||
                (ClassDrawable != second.ClassDrawable) ||
                (SymbolsPaletteSymbolsCacheDrawablesItemGuid != second.SymbolsPaletteSymbolsCacheDrawablesItemGuid)
                )
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Hides object.Equals(object, object) and backs == and !=. Two nulls are equal, a single
        /// null is not, and other types throw InvalidCastException on the cast.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return true;
            }
            else if (((object)first == null) || ((object)second == null))
            {
                return false;
            }

            return ((SymbolsPaletteSymbolsCacheDrawablesItem)first).Compare((SymbolsPaletteSymbolsCacheDrawablesItem)second);
        }


        /// <summary>
        /// A value of another type is never equal. This override also drives List.Contains and
        /// List.Remove in the collection.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is SymbolsPaletteSymbolsCacheDrawablesItem)
            {
                return Compare((SymbolsPaletteSymbolsCacheDrawablesItem)second);
            }

            return false;
        }

        public static bool operator ==(SymbolsPaletteSymbolsCacheDrawablesItem first, SymbolsPaletteSymbolsCacheDrawablesItem second)
        {
            return SymbolsPaletteSymbolsCacheDrawablesItem.Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteSymbolsCacheDrawablesItem first, SymbolsPaletteSymbolsCacheDrawablesItem second)
        {
            return !SymbolsPaletteSymbolsCacheDrawablesItem.Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hash = 0;
            int prime = (7 * 3);

            // With a null or empty key and a null drawable: 21 ^ 0 = 21, then 21 * 3 ^ 0 = 63,
            // then 63 * 3 ^ the Guid hash. Because * binds tighter than ^, each step multiplies
            // before it mixes.
            hash = prime ^ (!string.IsNullOrEmpty(this.SymbolKey) ? this.SymbolKey.GetHashCode() : 0);
            hash = hash * 3 ^ (ClassDrawable?.GetHashCode() ?? 0);
            hash = hash * 3 ^ this.SymbolsPaletteSymbolsCacheDrawablesItemGuid.GetHashCode();


            return hash;
        }

        #endregion
    }
}
