/*
 * Single shared instance that remembers one owner object picked by the user and relates other
 * objects to it as owned. It works through the active project part's database and ChangesManager.
 * The stored owner is cleared whenever the current project changes or closes, or its active part
 * changes. The Can methods check for an open project, a part with an ACP database, and non-null,
 * distinct ids before asking the database. RelateWithOwned repeats those checks, then asks the
 * user to confirm either a new relationship or a move from the previous owner.
 */
using System;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using System.Collections.Generic;
using System.Linq;

namespace FenroNor.PlantDataManager
{
	internal class OwnerOwnedRelator
	{
		/// <summary>
		/// Created on first access to Instance; its constructor subscribes to Manager events and
		/// never unsubscribes.
		/// </summary>
		private static OwnerOwnedRelator _instance;
		private static ILog Log
		{
			get
			{
				return PlantToolLogger.LogHelper.Log();
			}
		}
		/// <summary>
		/// PlantObjectId.Null means no owner is chosen; IsOwnerSet compares against it.
		/// </summary>
		private PlantObjectId _ownerId = PlantObjectId.Null;

		private OwnerOwnedRelator()
		{
			Manager.Instance.CurrentProjectClosing += OnCurrentProjectClosing;
			Manager.Instance.CurrentProjectChanged += OnCurrentProjectChanged;
			// Hooks up the project already open when the instance is created, because
			// CurrentProjectChanged only reports later changes.
			ConnectCurrentProjectEvents();
		}

		public static OwnerOwnedRelator Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new OwnerOwnedRelator();
				}
				return _instance;
			}
		}

		public bool IsOwnerSet
		{
			get
			{
				return (_ownerId != PlantObjectId.Null);
			}
		}

		public PlantObjectId OwnerId
		{
			get
			{
				return _ownerId;
			}
			set
			{
				_ownerId = value;
			}
		}

		/// <summary>
		/// True only with an open project whose active part has an ACP database with relationship
		/// types defined; no object is looked at.
		/// </summary>
		public bool CanSelectOwner()
		{
			if (Manager.Instance.CurrentProject == null)
				return false;

			ProjectPartManager prjPartMng = Manager.Instance.CurrentProject.ActivePart;
			if (prjPartMng == null || prjPartMng.Database == null || prjPartMng.Database.ACPDatabase == null)
				return false;

			if (!prjPartMng.Database.ACPDatabase.HasRelationshipTypesDefined)
				return false;

			return true;
		}

		/// <summary>
		/// Uses the stored owner. Returns false before asking the database when no owner is set,
		/// when ownedId is null, or when ownedId equals the owner.
		/// </summary>
		public bool CanRelateOwnerWith(PlantObjectId ownedId)
		{
			if (Manager.Instance.CurrentProject == null)
				return false;

			ProjectPartManager prjPartMng = Manager.Instance.CurrentProject.ActivePart;
			if (prjPartMng == null || prjPartMng.Database == null || prjPartMng.Database.ACPDatabase == null)
				return false;

			if (_ownerId.IsNull || ownedId.IsNull)
				return false;

			if (_ownerId == ownedId)
				return false;

			return prjPartMng.Database.CanRelateObjects(_ownerId, ownedId);
		}

		/// <summary>
		/// A null previous owner makes the three-argument overload look up the current owner
		/// itself.
		/// </summary>
		public void RelateWithOwned(PlantObjectId ownedId)
		{
			RelateWithOwned(ownedId, PlantObjectId.Null);
		}

		public void RelateWithOwned(PlantObjectId ownedId, PlantObjectId oldOwnerId)
		{
			RelateWithOwned(ownedId, oldOwnerId, _ownerId);
		}

		/// <summary>
		/// Returns quietly on null or equal ids, or when there is no open part. If the database
		/// refuses the pair, it shows an error dialog and logs the content. With a previous owner,
		/// the user confirms a move through ChangeNPORelationship_Xml; without one, a new
		/// relationship through AddRelationship_Xml. Answering No changes nothing.
		/// </summary>
		public void RelateWithOwned(PlantObjectId ownedId, PlantObjectId prevOwnerId, PlantObjectId newOwnerId)
		{
			if (newOwnerId.IsNull || ownedId.IsNull)
				return;
			if (newOwnerId == ownedId)
				return;

			if (Manager.Instance.CurrentProject == null)
				return;

			ProjectPartManager prjPartMng = Manager.Instance.CurrentProject.ActivePart;
			if (prjPartMng == null || prjPartMng.Database == null || prjPartMng.Database.ACPDatabase == null)
				return;

			if (!prjPartMng.Database.CanRelateObjects(newOwnerId, ownedId))
			{
				string mainInstruction = PlantToolsResources.Msg_ObjectsCannotBeRelated_MainInstruction;

				string line1 = PlantToolsResources.Msg_ObjectsCannotBeRelated_Content0;
				string line2 = PlantToolsResources.Msg_ObjectsCannotBeRelated_Content1;
				string content = string.Join("|", new List<string> { line1, line2 });

				GenericDialog.ShowError((int)NotPlacedObjDialog.NoRelationshipCreated, mainInstruction, content);

				Log.Error(content);
				return;
			}

			if (prevOwnerId.IsNull)
			{
				// When the database returns several owners, only the first is used as the previous
				// owner.
				var oldOwners = prjPartMng.Database.ACPDatabase.GetOwners(ownedId, false);
				if (oldOwners != null && oldOwners.Count > 0)
				{
					prevOwnerId = oldOwners[0];
				}
			}

			var newOwnerName = PlantObjectNameGenerator.GenerateName(newOwnerId, prjPartMng.Database,
				prjPartMng.ChangesManager);
			var ownedName = PlantObjectNameGenerator.GenerateName(ownedId, prjPartMng.Database,
				prjPartMng.ChangesManager);

			if (prevOwnerId.IsValid)
			{
				var prevOwnerName = PlantObjectNameGenerator.GenerateName(prevOwnerId, prjPartMng.Database,
					prjPartMng.ChangesManager);
				string mainInstruction = PlantToolsResources.Msg_NPO_ChangeOwnerConfirmation_MainInstruction;

				string line1 = string.Format(PlantToolsResources.Msg_NPO_ChangeOwnerConfirmation_Content0_Line0, ownedName,
					prevOwnerName, newOwnerName);
				string line2 = PlantToolsResources.Msg_NPO_ChangeOwnerConfirmation_Content0_Line1;
				// The two lines are joined with a newline. Joining a one-item list with | leaves
				// that text unchanged, so the dialog gets it as a single part.
				string content = string.Join(Environment.NewLine, new List<string> { line1, line2 });

				if (GenericDialog.ShowYNQuestion((int)NotPlacedObjDialog.ReplaceRelationshipConfirmation, mainInstruction,
				string.Join("|", new List<string> { content })) == DialogResult.Yes)
				{
					prjPartMng.ChangesManager.ChangeNPORelationship_Xml(ownedId, prevOwnerId, newOwnerId);
				}
			}
			else
			{
				string mainInstruction = PlantToolsResources.Msg_AddRelationshipConfirmation_MainInstruction;

				string line1 = string.Format(PlantToolsResources.Msg_AddRelationshipConfirmation_Content0_Line0,
					newOwnerName, ownedName);
				string line2 = PlantToolsResources.Msg_AddRelationshipConfirmation_Content0_Line1;
				string content = string.Join(Environment.NewLine, new List<string> { line1, line2 });

				if (GenericDialog.ShowYNQuestion((int)NotPlacedObjDialog.AddRelationshipConfirmation, mainInstruction,
					string.Join("|", new List<string> { content })) == DialogResult.Yes)
				{
					prjPartMng.ChangesManager.AddRelationship_Xml(newOwnerId, ownedId);
				}
			}

		}

		/// <summary>
		/// Same checks as CanRelateOwnerWith, but for an owner passed in, independent of the stored
		/// one.
		/// </summary>
		public bool CanRelateObjects(PlantObjectId ownerId, PlantObjectId ownedId)
		{
			if (Manager.Instance.CurrentProject == null)
				return false;

			ProjectPartManager prjPartMng = Manager.Instance.CurrentProject.ActivePart;
			if (prjPartMng == null || prjPartMng.Database == null || prjPartMng.Database.ACPDatabase == null)
				return false;

			if (ownerId.IsNull || ownedId.IsNull)
				return false;

			if (ownerId == ownedId)
				return false;

			return prjPartMng.Database.CanRelateObjects(ownerId, ownedId);
		}

		private void ConnectCurrentProjectEvents()
		{
			if (Manager.Instance.CurrentProject != null)
				Manager.Instance.CurrentProject.ActivePartChanged += OnCurrentProject_ActivePartChanged;
		}

		private void DisconnectCurrentProjectEvents()
		{
			if (Manager.Instance.CurrentProject != null)
				Manager.Instance.CurrentProject.ActivePartChanged -= OnCurrentProject_ActivePartChanged;
		}

		/// <summary>
		/// A new project drops the old owner and hooks up the new project's ActivePartChanged.
		/// </summary>
		void OnCurrentProjectChanged(object sender, EventArgs e)
		{
			_ownerId = PlantObjectId.Null;
			ConnectCurrentProjectEvents();
		}

		/// <summary>
		/// Clears the owner and unhooks from the project currently in CurrentProject, which is the
		/// one closing.
		/// </summary>
		void OnCurrentProjectClosing(object sender, EventArgs e)
		{
			_ownerId = PlantObjectId.Null;
			DisconnectCurrentProjectEvents();
		}

		/// <summary>
		/// The stored id came from the previous part, so switching parts clears it.
		/// </summary>
		void OnCurrentProject_ActivePartChanged(object sender, EventArgs e)
		{
			_ownerId = PlantObjectId.Null;
		}
	}
}
