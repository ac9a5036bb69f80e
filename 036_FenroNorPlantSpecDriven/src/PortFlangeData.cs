/*
 * Holds the per-port state for placing or replacing a flange: the catalog rows offered and chosen,
 * the symbol names, the insertion point and target pipe, the flags that choose between inserting,
 * deleting or keeping a flange, and the ids of flow arrows. MakeSaveCopy stores a snapshot through
 * Clone and AssignFrom. HasChanges compares the live object with that snapshot through the
 * overloaded != operator, and RevertChanges copies the snapshot back. Equality is field by field
 * in Compare, which the instance Equals, the static Equals and both operators all route to, and
 * GetHashCode mixes the same fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;


namespace FenroNor.PlantSpecDriven
{
   internal class PortFlangeData
   {
      private string _portName;
      private DataView _dataView;
      private DataRowView _selectedRow;
      /// <summary>
      /// Starts as an empty list; AssignFrom replaces it with a fresh list, so a copy never shares
      /// its list with its source.
      /// </summary>
      private List<ObjectId> _flowArrowCollection = new List<ObjectId>();
      private Point3d _assetAttachmentPoint;
      private string _error;
      // used as info for user
      private string _info;
      private int _assetId;
      private Side _side;
      // used for presenting in UI
      private string _assetDisplayName;
      // from SpecSel per default symbol overwritten by specified data in _dataView in some cases
      private string _defaultSymbolName;
      // if not given fetched from default symbol
      private string _symbolName;
      // pipe for flange insert
      private ObjectId _lineSegmentId;
      // to determine what has to be done
      private bool _insertNewFlange;
      // if true symbol will be deleted if one of them was inserted newly
      private bool _deleteExistingFlange;
      // if true asset data will be requested also after insert (e.g. if given ArticleNumber was invalid)
      private bool _assignCatalogDataAfterInsert;
      // to insert block
      private Point3d _position;
      // added to symbol insertion parameters
      private bool _scaleOnInsert;
      private ObjectId _existingFlangeId;
      private string _existingFlangeBaseSymbolName;
      // if true symboldefinition will be analyzed after insert (e.g. if given symbol name was invalid)
      private bool _checkCatalogDataOfExistingFlange;

      private bool _isInsertPossible;

      /// <summary>
      /// Per instance, so each port keeps its own snapshot. A later MakeSaveCopy on this port
      /// replaces it for this port only.
      /// </summary>
      private PortFlangeData _saveCopy;

      /// <summary>
      /// Leaves every field at its default; Clone and RevertChanges use it to get a blank instance.
      /// </summary>
      internal PortFlangeData()
      { }

      public PortFlangeData(string portName)
      {
         _portName = portName;
      }

      public string PortName
      {
         get { return _portName; }
         internal set { _portName = value; }
      }

      public DataRowView SelectedRow
      {
         get { return _selectedRow; }
         set { _selectedRow = value; }
      }

      public DataView DataView
      {
         get { return _dataView; }
         set { _dataView = value; }
      }

      public string Info
      {
         get { return _info; }
         set { _info = value; }
      }

      public string Error
      {
         get { return _error; }
         set { _error = value; }
      }


      public bool IsInErrorState
      {
         // Text made only of whitespace counts as no error, so setting an empty or blank string
         // clears the error state; HasInfo follows the same rule.
         get { return !String.IsNullOrWhiteSpace(_error); }
      }

      public bool HasInfo
      {
         get { return !String.IsNullOrWhiteSpace(_info); }
      }

      public Point3d AssetAttachmentPoint
      {
         get { return _assetAttachmentPoint; }
         set { _assetAttachmentPoint = value; }
      }

      public int AssetId
      {
         get { return _assetId; }
         set { _assetId = value; }
      }

      // positive or nagitve side or neutral
      public Side Side
      {
         get { return _side; }
         set { _side = value; }
      }

      public string AssetDisplayName
      {
         get { return _assetDisplayName; }
         set { _assetDisplayName = value; }
      }

      public string DefaultSymbolName
      {
         get { return _defaultSymbolName; }
         set { _defaultSymbolName = value; }
      }

      public string SymbolName
      {
         get { return _symbolName; }
         set { _symbolName = value; }
      }

      public ObjectId LineSegmentId
      {
         get { return _lineSegmentId; }
         set { _lineSegmentId = value; }
      }

      public bool InsertNewFlange
      {
         get { return _insertNewFlange; }
         set { _insertNewFlange = value; }
      }

      public bool AssignCatalogDataAfterInsert
      {
         get { return _assignCatalogDataAfterInsert; }
         set { _assignCatalogDataAfterInsert = value; }
      }

      public Point3d Position
      {
         get { return _position; }
         set { _position = value; }
      }

      public bool ScaleOnInsert
      {
         get { return _scaleOnInsert; }
         set { _scaleOnInsert = value; }
      }

      public ObjectId ExistingFlangeId
      {
         get { return _existingFlangeId; }
         set { _existingFlangeId = value; }
      }
      public string ExistingFlangeBaseSymbolName
      {
         get { return _existingFlangeBaseSymbolName; }
         set { _existingFlangeBaseSymbolName = value; }
      }

      public bool CheckCatalogDataOfExistingFlange
      {
         get { return _checkCatalogDataOfExistingFlange; }
         set { _checkCatalogDataOfExistingFlange = value; }
      }

      public bool DeleteExistingFlange
      {
         get { return _deleteExistingFlange; }
         set { _deleteExistingFlange = value; }
      }

      public bool IsInsertPossible
      {
         get { return _isInsertPossible; }
         set { _isInsertPossible = value; }
      }

      public List<ObjectId> FlowArrowCollection
      {
         get { return _flowArrowCollection; }
         set { _flowArrowCollection = value; }
      }

      public bool HasFlowArrow
      {
         // A null list and an empty list both count as no arrows, so Compare and GetHashCode treat
         // the two forms the same.
         get { return (FlowArrowCollection != null) && (FlowArrowCollection.Count > 0); }
      }

      // not implemented
      [XmlIgnore]
      public bool HasErrors
      {
         get
         {
            return false;
         }
      }

      public bool HasChanges()
      {
         // Goes through the overloaded != and so through Compare. With no snapshot, SaveCopy is
         // null and the static Equals returns false, so a port that has never called MakeSaveCopy
         // always reports changes.
         return this != SaveCopy;
      }

      // update changes
      public void MakeSaveCopy()
      {
         // AssignFrom does not copy SaveCopy, so the new snapshot's own SaveCopy stays null and
         // snapshots never chain.
         SaveCopy = this.Clone(true);
      }

      // not implemented
      public bool IsValid()
      {
         return true;
      }

      public PortFlangeData Clone(bool makeSaveCopy = false)
      {
         // Built through AssignFrom, so cloning and reverting copy exactly the same fields.
         PortFlangeData clone = new PortFlangeData();
         clone.AssignFrom(this, makeSaveCopy);
         return clone;
      }

      public void AssignFrom(PortFlangeData src, bool makeSaveCopy = false)
      {
         // Reference members such as SelectedRow and DataView are copied as references, so a copy
         // and its source share the same DataView; only the flow arrow list is rebuilt.
         this.PortName = src.PortName;
         this.SelectedRow = src.SelectedRow;
         this.DataView = src.DataView;
         this.Info = src.Info;
         this.Error = src.Error;
         this.AssetAttachmentPoint = src.AssetAttachmentPoint;
         this.AssetId = src.AssetId;
         this.Side = src.Side;
         this.AssetDisplayName = src.AssetDisplayName;
         this.DefaultSymbolName = src.DefaultSymbolName;
         this.SymbolName = src.SymbolName;
         this.LineSegmentId = src.LineSegmentId;
         this.InsertNewFlange = src.InsertNewFlange;
         this.AssignCatalogDataAfterInsert = src.AssignCatalogDataAfterInsert;
         this.Position = src.Position;
         this.ScaleOnInsert = src.ScaleOnInsert;
         this.ExistingFlangeId = src.ExistingFlangeId;
         this.ExistingFlangeBaseSymbolName = src.ExistingFlangeBaseSymbolName;
         this.CheckCatalogDataOfExistingFlange = src.CheckCatalogDataOfExistingFlange;
         this.DeleteExistingFlange = src.DeleteExistingFlange;
         this.IsInsertPossible = src.IsInsertPossible;
         // A new list is built even when the source has no arrows, so afterwards the target's list
         // is non-null and independent of the source's.
         this.FlowArrowCollection = new List<ObjectId>();
         if (src.HasFlowArrow == true)
         {
            foreach (ObjectId objId in src.FlowArrowCollection)
            {
               this.FlowArrowCollection.Add(objId);
            }
         }
      }

      public void RevertChanges()
      {
         // AssignFrom leaves SaveCopy untouched, so the snapshot survives the revert and
         // HasChanges then returns false.
         if (SaveCopy != null)
         {
            this.AssignFrom(SaveCopy);
         }
         else
         {
            // Without a snapshot every field is reset to its default, including PortName, and the
            // flow arrow list becomes empty.
            this.AssignFrom(new PortFlangeData());
         }
      }

      public bool Compare(PortFlangeData second)
      {
         // The cast to object makes this a reference check instead of a call back into the
         // overloaded == operator.
         if ((object)second == null)
         {
            return false;
         }

         // Strings compare by value, while DataView and SelectedRow compare as references, so two
         // ports pointing to equal but distinct rows differ. SaveCopy is not compared, so a port
         // and its snapshot can be equal.
         if ((this.PortName != second.PortName) ||
             (this.SelectedRow != second.SelectedRow) ||
             (this.DataView != second.DataView) ||
             (this.Info != second.Info) ||
             (this.Error != second.Error) ||
             (this.AssetAttachmentPoint != second.AssetAttachmentPoint) ||
             (this.AssetId != second.AssetId) ||
             (this.Side != second.Side) ||
             (this.AssetDisplayName != second.AssetDisplayName) ||
             (this.DefaultSymbolName != second.DefaultSymbolName) ||
             (this.SymbolName != second.SymbolName) ||
             (this.LineSegmentId != second.LineSegmentId) ||
             (this.InsertNewFlange != second.InsertNewFlange) ||
             (this.AssignCatalogDataAfterInsert != second.AssignCatalogDataAfterInsert) ||
             (this.Position != second.Position) ||
             (this.ScaleOnInsert != second.ScaleOnInsert) ||
             (this.ExistingFlangeId != second.ExistingFlangeId) ||
             (this.ExistingFlangeBaseSymbolName != second.ExistingFlangeBaseSymbolName) ||
             (this.CheckCatalogDataOfExistingFlange != second.CheckCatalogDataOfExistingFlange) ||
             (this.IsInsertPossible != second.IsInsertPossible) ||
             (this.DeleteExistingFlange != second.DeleteExistingFlange)
           )
         {
            return false;
         }

         // Checked first so that a port with arrows and one with a null or empty list differ
         // before SequenceEqual runs; SequenceEqual would throw on a null second list.
         if (this.HasFlowArrow != second.HasFlowArrow)
         {
            return false;
         }

         // Order matters: the same ids in a different order make the ports unequal.
         if (this.HasFlowArrow && !this.FlowArrowCollection.SequenceEqual(second.FlowArrowCollection))
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Hides object.Equals(object, object). The parameters are typed object, so the null checks
      /// are reference checks and do not recurse into the operators; two nulls are equal, and
      /// exactly one null is not. Non-null arguments are cast, so both must be PortFlangeData.
      /// </summary>
      public static bool Equals(Object first, Object second)
      {
         if (first == null && second == null)
         {
            return true;
         }
         if (first == null)
         {
            return false;
         }

         if (second == null)
         {
            return false;
         }

         return ((PortFlangeData)first).Compare((PortFlangeData)second);
      }

      public override bool Equals(object second)
      {
         if (second == null)
         {
            return false;
         }

         // If parameter cannot be cast to PortFlangeData return false.
         PortFlangeData p = second as PortFlangeData;
         if ((object)p == null)
         {
            return false;
         }

         // Return true if the fields match:
         return this.Compare(p);
      }

      public static bool operator ==(PortFlangeData first, PortFlangeData second)
      {
         // Both operators go through the static Equals, which makes null == null true and lets
         // HasChanges compare against a missing snapshot.
         return Equals(first, second);
      }

      public static bool operator !=(PortFlangeData first, PortFlangeData second)
      {
         return !Equals(first, second);
      }

      public override int GetHashCode()
      {
         // Seeds with 7 and folds in each field compared by Compare as hash * 3 + field hash, so
         // equal ports hash equally; null strings add 0. For example, a null _portName gives 7 * 3
         // + 0 = 21 before the next field. Overflow wraps in the default unchecked context.
         int hashCode = 7;
         hashCode = hashCode * 3 + (this._portName != null ? this._portName.GetHashCode() : 0);
         hashCode = hashCode * 3 + (this._selectedRow != null ? this._selectedRow.GetHashCode() : 0);
         hashCode = hashCode * 3 + (this._dataView != null ? this._dataView.GetHashCode() : 0);
         hashCode = hashCode * 3 + (this._info != null ? this._info.GetHashCode() : 0);
         hashCode = hashCode * 3 + (this._error != null ? this._error.GetHashCode() : 0);
         hashCode = hashCode * 3 + this._assetAttachmentPoint.GetHashCode();
         hashCode = hashCode * 3 + this._assetId.GetHashCode();
         hashCode = hashCode * 3 + this._side.GetHashCode();
         hashCode = hashCode * 3 + (this._assetDisplayName != null ? this._assetDisplayName.GetHashCode() : 0);
         hashCode = hashCode * 3 + (this._defaultSymbolName != null ? this._defaultSymbolName.GetHashCode() : 0);
         hashCode = hashCode * 3 + (this._symbolName != null ? this._symbolName.GetHashCode() : 0);
         hashCode = hashCode * 3 + this._lineSegmentId.GetHashCode();
         hashCode = hashCode * 3 + this._insertNewFlange.GetHashCode();
         hashCode = hashCode * 3 + this._assignCatalogDataAfterInsert.GetHashCode();
         hashCode = hashCode * 3 + this._position.GetHashCode();
         hashCode = hashCode * 3 + this._scaleOnInsert.GetHashCode();
         hashCode = hashCode * 3 + this._existingFlangeId.GetHashCode();
         hashCode = hashCode * 3 + (this._existingFlangeBaseSymbolName != null ? this._existingFlangeBaseSymbolName.GetHashCode() : 0);
         hashCode = hashCode * 3 + this._checkCatalogDataOfExistingFlange.GetHashCode();
         hashCode = hashCode * 3 + this._deleteExistingFlange.GetHashCode();
         hashCode = hashCode * 3 + this._isInsertPossible.GetHashCode();

         // Arrow ids are folded in list order, which matches the order-sensitive SequenceEqual in
         // Compare.
         if (this.HasFlowArrow == true)
         {
            foreach (ObjectId objId in this.FlowArrowCollection)
            {
               hashCode = hashCode * 3 + objId.GetHashCode();
            }
         }
         return hashCode;
      }

      /// <summary>
      /// XmlIgnore stops XmlSerializer from writing the snapshot together with the port.
      /// </summary>
      [XmlIgnore]
      public PortFlangeData SaveCopy
      {
         get { return _saveCopy; }
         set { _saveCopy = value; }
      }
   }
}
