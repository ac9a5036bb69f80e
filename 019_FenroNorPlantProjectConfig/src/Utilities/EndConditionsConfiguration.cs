/*
 * Defines XML-serialized end conditions, each with a key, a name, a description and flags, plus a
 * named list that holds them. Flange and wafer flags are stored as elements. Lapped and lug flags
 * are not serialized and are also derived from a name prefix. A name with an underscore that does
 * not end in _ET counts as special, and the part after its last underscore is cached as its
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Utilities
{
	[XmlType("EndCondition")]
	public class EndCondition
	{
		public static char SpecialDelimiter = '_';

		public EndCondition()
		{
		}

		/// <summary>
		/// The flags are copied through the derived properties. Example: a source named LAP_X with
		/// IsLappedLike false still has IsLapped true, so the copy gets IsLappedLike true under any
		/// new name.
		/// </summary>
		public EndCondition(EndCondition source, string newName, string newDescription)
		{
			Key = newName;
			Name = newName;
			Description = newDescription;

			CanCutback = source.CanCutback;
			IsFlangeLike = source.IsFlangeLike;
			IsWaferLike = source.IsWaferLike;
			IsLapped = source.IsLapped;
		}

		[XmlAttribute("Key")]
		public string Key { get; set; }

		[XmlElement("Name")]
		public string Name { get; set; }

		[XmlElement("Description")]
		public string Description { get; set; }

		[XmlElement("CanCutback")]
		public bool CanCutback { get; set; }

		private bool _isFlangeLike = false;

		[XmlElement("IsFlangeLike")]
		public bool IsFlangeLike
		{
			get { return _isFlangeLike; }
			set { _isFlangeLike = value; }
		}

		internal bool IsFlangeEndType()
		{
			return IsFlangeLike;
		}

		[XmlIgnore]
		public bool IsFlange
		{
			get { return IsFlangeEndType(); }
			set { IsFlangeLike = value; }
		}

		private bool _isWaferLike = false;

		[XmlElement("IsWaferLike")]
		public bool IsWaferLike
		{
			get { return _isWaferLike; }
			set { _isWaferLike = value; }
		}

		internal bool IsWaferEndType()
		{
			return IsWaferLike;
		}


		[XmlIgnore]
		public bool IsWafer
		{
			get { return IsWaferEndType(); }
			set { IsWaferLike = value; }
		}


		private bool _isLappedLike = false;

		[XmlIgnore]
		public bool IsLappedLike
		{
			get { return _isLappedLike; }
			set { _isLappedLike = value; }
		}

		/// <summary>
		/// Name must not be null here. Example: a name like lap_45 starts with LAP when case is
		/// ignored, so it counts as lapped even with IsLappedLike false.
		/// </summary>
		internal bool IsLappedEndType()
		{
			if (Name.Equals("LAP", StringComparison.CurrentCultureIgnoreCase) || Name.StartsWith("LAP", StringComparison.CurrentCultureIgnoreCase))
			{
				return true;
			}
			return IsLappedLike;
		}

		[XmlIgnore]
		public bool IsLapped
		{
			get { return IsLappedEndType(); }
			set { IsLappedLike = value; }
		}



		private bool _isLugLike = false;

		[XmlIgnore]
		public bool IsLugLike
		{
			get { return _isLugLike; }
			set { _isLugLike = value; }
		}

		internal bool IsLugEndType()
		{
			if (Name.Equals("LUG", StringComparison.CurrentCultureIgnoreCase) || Name.StartsWith("LUG", StringComparison.CurrentCultureIgnoreCase))
			{
				return true;
			}
			return IsLugLike;
		}

		[XmlIgnore]
		public bool IsLug
		{
			get { return IsLugEndType(); }
			set { IsLugLike = value; }
		}


		[XmlIgnore]
		public bool IsSpecial
		{
			get
			{
				// Name must not be null. Example: FL_RF is special, while BW_ET is not because of
				// its _ET ending.
				return Name.Contains(SpecialDelimiter) && !Name.EndsWith("_ET", StringComparison.CurrentCultureIgnoreCase);
			}
		}

		private string _specialIdentifier = null;

		[XmlIgnore]
		public string SpecialIdentifier
		{
			get
			{
				// Computed on the first read and then cached, so later changes to Name or
				// SpecialDelimiter do not change it. Non-special names give an empty string, and
				// FL_RF gives RF.
				if (_specialIdentifier == null)
				{
					_specialIdentifier = string.Empty;

					if (IsSpecial)
					{
						_specialIdentifier = Name.Split(SpecialDelimiter).Last();
					}
				}

				return _specialIdentifier;
			}
		}

		public override string ToString()
		{
			return base.ToString() + ": " + Key;
		}
	}

	public class EndConditionsConfiguration
	{
		/// <summary>
		/// The list is created here so that Add works on a new instance before any XML is loaded.
		/// </summary>
		public EndConditionsConfiguration()
		{
			EndConditions = new List<EndCondition>();
		}

		[XmlAttribute("Name")]
		public string Name { get; set; }

		[XmlArray("EndConditions")]
		[XmlArrayItem("EndCondition")]
		public List<EndCondition> EndConditions { get; set; }

		[XmlElement("Description")]
		public string Description { get; set; }

		public void Add(EndCondition source)
		{
			EndConditions.Add(source);
		}

		/// <summary>
		/// Adds a copy built by the copying constructor; source itself is not added.
		/// </summary>
		public void Add(EndCondition source, string newName, string newDescription)
		{
			EndCondition x = new EndCondition(source, newName, newDescription);
			EndConditions.Add(x);
		}
	}
}
