/*
 * Holds one revision-numbering declaration (automatic flag, override permission, numerical flag,
 * length and numbering mode) that XmlSerializer reads and writes under a RevDeclaration root.
 * Equality is decided by the five settings together with a per-instance Guid, so Clone yields an
 * object equal to its source. The Guid and the Parent link are kept out of the XML, so a
 * deserialized declaration gets a fresh Guid from its field initializer.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig
{
	[XmlRoot("RevDeclaration")]
    public class RevDeclaration
    {
        /// <summary>
        /// These initial values apply to every new or deserialized instance: automatic, numerical,
        /// length 1.
        /// </summary>
        private bool _automatic = true;
        private bool _numerical = true;
        private int _length = 1;
        private RevDefinition _parent;
        private RevNumberingType _numberingMode;
        private Guid _revisionDeclarationGuid = Guid.NewGuid();
        private bool _automaticOverrideAllow;


        public bool Automatic
        {
            get { return _automatic; }
            set { _automatic = value; }
        }

        public bool AutomaticOverrideAllow
        {
            get { return _automaticOverrideAllow; }
            set { _automaticOverrideAllow = value; }
        }

        public bool Numerical
        {
            get { return _numerical; }
            set { _numerical = value; }
        }

        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public RevNumberingType NumberingMode
        {
            get { return _numberingMode; }
            set { _numberingMode = value; }
        }

        [XmlIgnore]
        public Guid RevisionDeclarationGuid
        {
            get { return _revisionDeclarationGuid; }
            set { _revisionDeclarationGuid = value; }
        }

        [XmlIgnore]
        public RevDefinition Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }


        /// <summary>
        /// Copies the five settings and the Guid, which makes the clone compare equal to this one.
        /// Parent is not copied, so the clone starts without a parent until its owner sets one.
        /// </summary>
        public RevDeclaration Clone()
        {
            RevDeclaration clonedRevDeclaration = new RevDeclaration();
            clonedRevDeclaration.Automatic = Automatic;
            clonedRevDeclaration.AutomaticOverrideAllow = AutomaticOverrideAllow;
            clonedRevDeclaration.Numerical = Numerical;
            clonedRevDeclaration.Length = Length;
			clonedRevDeclaration.NumberingMode = NumberingMode;
            clonedRevDeclaration.RevisionDeclarationGuid = RevisionDeclarationGuid;

            return (clonedRevDeclaration);
        }

        #region | object functions |

        /// <summary>
        /// Yields text such as "RevDeclaration &lt;'…guid…' True Numerical0&gt;", showing the Guid,
        /// Automatic and the enum name of NumberingMode.
        /// </summary>
        public override string ToString()
        {
            return ("RevDeclaration <'" + RevisionDeclarationGuid.ToString() + "' " + Automatic.ToString() + " " + NumberingMode.ToString() + ">");
        }

        /// <summary>
        /// Field-by-field comparison that includes the Guid. Two declarations with identical
        /// settings but different Guids are unequal, and a null argument gives false.
        /// </summary>
        public bool Compare(RevDeclaration second)
        {
            if (second == null)
            {
                return (false);
            }

            return (Automatic == second.Automatic &&
                    AutomaticOverrideAllow == second.AutomaticOverrideAllow &&
                    Numerical == second.Numerical &&
                    Length == second.Length &&
                    NumberingMode == second.NumberingMode &&
              RevisionDeclarationGuid == second.RevisionDeclarationGuid);
        }

        /// <summary>
        /// The parameters are typed object, so the null tests compare references and do not recurse
        /// into operator ==. Two nulls are equal. Non-null arguments must both be RevDeclaration,
        /// or the cast throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
            {
                return (true);
            }
            if (first == null)
            {
                return (false);
            }
            if (second == null)
            {
                return (false);
            }

            return (((RevDeclaration)first).Compare((RevDeclaration)second));
        }

        /// <summary>
        /// Any argument of another type gives false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return (false);
            }
            if (!(second is RevDeclaration))
            {
                return (false);
            }
            return (Compare((RevDeclaration)second));
        }

        /// <summary>
        /// Goes through the static Equals, so null == null is true and a null on only one side is
        /// false.
        /// </summary>
        public static bool operator ==(RevDeclaration first, RevDeclaration second)
        {
            return (Equals(first, second));
        }

        public static bool operator !=(RevDeclaration first, RevDeclaration second)
        {
            return (!Equals(first, second));
        }

        /// <summary>
        /// Mixes the same six values that Compare uses, so equal declarations hash alike. Unchecked
        /// lets the multiply-by-3 and XOR chain wrap on overflow. Example: with Automatic true, the
        /// first step gives (7*3) ^ 1 = 20.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                int factor = 3;
                hash = (hash * factor) ^ Automatic.GetHashCode();
                hash = (hash * factor) ^ AutomaticOverrideAllow.GetHashCode();
                hash = (hash * factor) ^ Numerical.GetHashCode();
                hash = (hash * factor) ^ Length.GetHashCode();
                hash = (hash * factor) ^ NumberingMode.GetHashCode();
                hash = (hash * factor) ^ RevisionDeclarationGuid.GetHashCode();

                return (hash);
            }
        }

        #endregion | object functions |
    }
}
