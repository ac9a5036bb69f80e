using System;

namespace FenroNor.ElriTor.Tag
{
    /// <summary>
    /// Contains all the information related to a single tag
    /// What is mainly used are the tag itself, the classDisplayName and the dwgNumber.
    /// </summary>
    public class ObjectTagInfo
    {
        /// <summary>
        /// Tag value
        /// </summary>
        public string Tag { get; set; }
        /// <summary>
        /// Type name (Equipment, Piping Component, Cap, etc.);
        /// </summary>
        public string ClassDisplayName { get;}

        /// <summary>
        /// Drawing number the tagged object belongs to.
        /// </summary>
        public string DwgNumber { get;}
        /// <summary>
        /// Identifier of the tagged object; fixed once constructed, unlike Tag.
        /// </summary>
        public PlantObjectId ObjectId { get; }

        public override string ToString()
        {
            return $"{base.ToString()}, <{Tag}>, <{ClassDisplayName}>, <{DwgNumber}>, <{ObjectId}>";
        }

        public ObjectTagInfo(PlantObjectId objId, string tag, string classDisplayName, string dwgNumber)
        {
            ObjectId = objId;
            Tag = tag;
            ClassDisplayName = classDisplayName;
            DwgNumber = dwgNumber;
        }
    }
}
