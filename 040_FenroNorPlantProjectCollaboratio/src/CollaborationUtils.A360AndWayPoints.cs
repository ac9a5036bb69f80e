namespace FenroNor.PlantProjectCollaboration
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Collections.Specialized;
	using System.Threading;

	using Autodesk.AutoCAD.ApplicationServices.Core;
	using Autodesk.AutoCAD.DatabaseServices;

	using Autodesk.ProcessPower.PlantInstance;
	using Autodesk.ProcessPower.P360.Plant3D.Content;
	using Autodesk.ProcessPower.ProjectManagerMgd;
	using Autodesk.ProcessPower.ProjectManagerUI;

	using Autodesk.ProcessPower.ProjectManager;
	using Autodesk.ProcessPower.ProjectManagerCIP;

	using log4net;
	using FenroNor.PlantToolsCommon.Cloud;
	using FenroNor.PlantToolResources.Resources;

	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Registrator;
	using DevExpress.XtraGrid.StyleFormatConditions;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;

	public partial class CollaborationUtils : ICollaborationUtils
	{
		/// <summary>
		/// Builds the short user message for a document-service error and returns the follow-up
		/// text through instruction.
		/// </summary>
		public static string CalgaryDocumentExceptionMessage(Exception ex, out string instruction, bool bA360Proj = false, bool openProjDialog = false)
		{
			// Only the first inner exception is used, through the detail variant. openProjDialog
			// is not passed on there.
			if (ex is AggregateException && ex.InnerException != null)
			{
				return CollaborationUtils.CalgaryDocumentExceptionDetailMessage(ex.InnerException, out instruction, bA360Proj);
			}
			string result = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
			// Cloud wording applies when the current project is BIM 360 or the caller forces it;
			// bA360Proj can force cloud wording but cannot suppress it.
			bool flag = CollaborationUtils.IsBim360Project(PlantApplication.CurrentProject) || bA360Proj;
			// The instruction defaults to the raw message and is replaced only in cloud branches.
			// A non-DocumentServiceException gets the general detail error plus its own message.
			instruction = ex.Message;
			DocumentServiceException ex2 = ex as DocumentServiceException;
			if (ex2 != null)
			{
				switch (ex2.Error)
				{
					case ErrorCode.DS_E_CONNECTION_LOST:
						if (flag)
						{
							result = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST;
							instruction = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_INSTRUCTION;
						}
						else
						{
							result = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
						}
						break;
					case ErrorCode.DS_E_SERVICE_ALERT:
						if (flag)
						{
							result = PlantToolsResources.IDS_ERR_A360_SVC_DOWN;
							instruction = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_INSTRUCTION;
						}
						else
						{
							// Vault service alerts reuse the connection-lost text.
							result = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
						}
						break;
					default:
						if (flag)
						{
							result = PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_ERROR;
							instruction = (openProjDialog ? PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION_WITHOUTDETAIL : PlantToolsResources.IDS_ERR_CALGARY_BASIC_GENERAL_INSTRUCTION);
						}
						else
						{
							// For Vault, the raw message becomes both the result and the
							// instruction.
							result = ex.Message;
						}
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Builds the detailed user message for a document-service error; cloud projects get the
		/// full inner-message chain as the instruction.
		/// </summary>
		public static string CalgaryDocumentExceptionDetailMessage(Exception ex, out string instruction, bool bA360Proj = false)
		{
			string result = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
			bool flag = CollaborationUtils.IsBim360Project(PlantApplication.CurrentProject) || bA360Proj;
			instruction = ex.Message;
			DocumentServiceException ex2 = ex as DocumentServiceException;
			if (ex2 != null)
			{
				switch (ex2.Error)
				{
					// The result stays the general detail error here; only the cloud instruction
					// changes.
					case ErrorCode.DS_E_ACCESS_TOKEN_CHECKIN_CHECKOUT_ONLY:
						if (flag)
						{
							instruction = PlantToolsResources.IDS_ERR_P360_NOT_LOGGED_IN_OR_NO_ENTITLEMENT;
						}
						break;
					case ErrorCode.DS_E_CONNECTION_LOST:
						if (flag)
						{
							result = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_DETAIL;
							instruction = PlantToolsResources.IDS_ERR_A360_CONNECTION_LOST_DETAIL_INSTRUCTION;
						}
						else
						{
							result = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
						}
						break;
					case ErrorCode.DS_E_SERVICE_ALERT:
						if (flag)
						{
							result = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_DETAIL;
							instruction = PlantToolsResources.IDS_ERR_A360_SVC_DOWN_DETAIL_INSTRUCTION;
						}
						else
						{
							result = PlantToolsResources.IDS_ERR_VAULT_CONNECTION_LOST;
						}
						break;
					default:
						if (flag)
						{
							result = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
							instruction = ex.Message;
							// Inner messages are appended down the whole chain, one per line. For
							// example, "A" with inner "B" and innermost "C" gives "A\nB\nC". No
							// newline is added before the first inner message if the outer one is
							// empty.
							for (Exception innerException = ex.InnerException; innerException != null; innerException = innerException.InnerException)
							{
								if (!string.IsNullOrEmpty(instruction))
								{
									instruction += Environment.NewLine;
								}
								instruction += innerException.Message;
							}
						}
						else
						{
							// The Vault default keeps only the outer message as the instruction,
							// without the inner chain.
							result = PlantToolsResources.IDS_ERR_CALGARY_DETAIL_GENERAL_ERROR;
						}
						break;
				}
			}
			return result;
		}
		public static string GetA360ProjectName(DocLogIn docLogin, DocumentServer documentServer, string A360ProjectId)
		{
			string text = string.Empty;
			DocA360Project docA360Project;
			// The name comes from the server's "A360ProjectName" parameter. An empty string is
			// returned when the login or server is null or the parameter is not a DocA360Project.
			if (docLogin == null || documentServer == null || (docA360Project = (documentServer.GetParameter("A360ProjectName") as DocA360Project)) == null)
			{
				return text;
			}
			return docA360Project.Name;
		}
		/// <summary>
		/// Lists the user's hubs under the "a360" key.
		/// </summary>
		public static List<DocA360Hub> GetExclusiveA360Hubs(DocLogIn docLogIn, DocumentServer documentServer)
		{
			return docLogIn.SelectA360Hubs("a360", default(CancellationToken));
		}
		/// <summary>
		/// Lists one hub's projects and merges them into the shared project cache.
		/// </summary>
		public static List<DocA360Project> GetExclusiveA360ProjectsFromHub(DocLogIn docLogIn, DocumentServer documentServer, DocA360Hub docA360Hub)
		{
			List<DocA360Project> list = new List<DocA360Project>();
			bool isPlantAdmin = true;
			// Hub projects are merged into the shared cache without clearing it, so entries from
			// other hubs stay. Projects with a null id are kept out of the cache but are still
			// returned below.
			List<DocA360Project> list2 = docLogIn.SelectA360ProjectsFromHub(docA360Hub, default(CancellationToken));
			object obj = CollaborationUtils.A360Projects;
			lock (obj)
			{
				foreach (DocA360Project current in list2)
				{
					if (current.A360ProjectId != null)
					{
						CollaborationUtils.A360Projects[current.A360ProjectId] = current;
					}
				}
			}
			StringCollection stringCollection = new StringCollection();
			if (!isPlantAdmin)
			{
				DocProject[] docProjects = documentServer.GetDocProjects();
				if (docProjects.Count<DocProject>() > 0)
				{
					DocProject[] array = docProjects;
					for (int i = 0; i < array.Length; i++)
					{
						DocProject docProject = array[i];
						stringCollection.Add(docProject.ProjectId);
					}
				}
			}
			foreach (DocA360Project current2 in list2)
			{
				// The filter compares the project's Id with DocProject.ProjectId.
				if (isPlantAdmin || !stringCollection.Contains(current2.Id))
				{
					list.Add(current2);
				}
			}
			return list;
		}
		/// <summary>
		/// Retrieves a list of A360 projects available to the specified login and document server.
		/// </summary>
		/// <remarks>This method clears and repopulates the cache of A360 projects each time it is called.</remarks>
		/// <param name="docLogIn">The login context for the user requesting the project list. Cannot be null.</param>
		/// <param name="documentServer">The document server used to retrieve existing documents.</param>
		/// <returns>A list of <see cref="DocA360Project"/> objects representing the A360 projects available to the user. The
		/// list may be empty if no projects are available or accessible.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="docLogIn"/> is null.</exception>
		public static List<DocA360Project> GetExclusiveA360Projects(DocLogIn docLogIn, DocumentServer documentServer)
		{
			if (docLogIn == null)
			{
				throw new ArgumentNullException("docLogIn");
			}
			List<DocA360Project> list = new List<DocA360Project>();
			bool isPlantAdmin = true;
			// The result is read back from the cache, so projects with a null A360ProjectId are
			// left out, and projects sharing an id collapse to the last one fetched.
			// GetExclusiveA360ProjectsFromHub instead returns every fetched project.
			CollaborationUtils.CacheA360Projects(docLogIn);
			StringCollection stringCollection = new StringCollection();
			if (!isPlantAdmin)
			{
				DocProject[] docProjects = documentServer.GetDocProjects();
				if (docProjects.Count<DocProject>() > 0)
				{
					DocProject[] array = docProjects;
					for (int i = 0; i < array.Length; i++)
					{
						DocProject docProject = array[i];
						stringCollection.Add(docProject.ProjectId);
					}
				}
			}
			object obj = CollaborationUtils.A360Projects;
			lock (obj)
			{
				// Enumeration stays under the lock because CacheA360Projects may clear the same
				// dictionary from another caller.
				foreach (DocA360Project current in CollaborationUtils.A360Projects.Values)
				{
					if (isPlantAdmin || !stringCollection.Contains(current.Id))
					{
						list.Add(current);
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Rebuilds the shared project cache keyed by A360ProjectId.
		/// </summary>
		private static void CacheA360Projects(DocLogIn docLogIn)
		{
			List<DocA360Project> list = CollaborationUtils.SelectA360ProjectsCompat(docLogIn);
			object obj = CollaborationUtils.A360Projects;
			lock (obj)
			{
				// Clearing and refilling happen under one lock, so readers in
				// GetExclusiveA360Projects never see a half-built cache. The fetch at the start
				// runs outside the lock, so a slow server call does not block them. If the fetch
				// fails, SelectA360ProjectsCompat returns an empty or partial list and the cache
				// is still cleared down to it.
				CollaborationUtils.A360Projects.Clear();
				foreach (DocA360Project current in list)
				{
					if (current.A360ProjectId != null)
					{
						CollaborationUtils.A360Projects[current.A360ProjectId] = current;
					}
				}
			}
		}
		/// <summary>
		/// Retrieves all Autodesk 360 (A360) projects available through the specified login, using the assemblies
		/// currently loaded.
		/// </summary>
		/// <remarks>If the loaded library exposes <c>DocLogIn.SelectA360Projects(string, CancellationToken)</c>,
		/// that method is called through reflection. Otherwise the method enumerates A360 hubs and collects every
		/// project from each hub. Errors are logged and the projects collected so far are returned.</remarks>
		/// <param name="docLogIn">The login context used to retrieve A360 projects. May be null, in which case an empty list is returned.</param>
		/// <returns>A list of <see cref="DocA360Project"/> objects representing all A360 projects available for the given login. The
		/// list may be empty if no projects are found or if the login does not have access to any projects.</returns>
		private static List<DocA360Project> SelectA360ProjectsCompat(DocLogIn docLogIn)
		{
			var result = new List<DocA360Project>();
			if (docLogIn == null)
			{
				return result;
			}

			var cancellationToken = default(CancellationToken);
			try
			{
				var selectA360ProjectsMethod = ResolveSelectA360ProjectsMethod(docLogIn.GetType());
				if (selectA360ProjectsMethod != null)
				{
					// If the bound method returns something other than a List<DocA360Project>, the
					// result is empty and the hub fallback is not tried. An exception thrown
					// inside the invoked method arrives wrapped in TargetInvocationException and
					// is caught below.
					var single = selectA360ProjectsMethod.Invoke(
						docLogIn,
						new object[] { "a360", cancellationToken }) as List<DocA360Project>;
					if (single != null)
					{
						result.AddRange(single);
					}
					return result;
				}

				// A failure on any hub stops the loop, so projects from the remaining hubs are not
				// collected; the ones already added are still returned.
				var hubs = docLogIn.SelectA360Hubs("a360", default(CancellationToken));
				if (hubs != null)
				{
					foreach (var hub in hubs)
					{
						var projectsFromHub = docLogIn.SelectA360ProjectsFromHub(hub, cancellationToken);
						if (projectsFromHub != null)
						{
							result.AddRange(projectsFromHub);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error("[SelectA360ProjectsCompat] - ex", ex);
			}
			return result;
		}

		/// <summary>
		/// Resolves, once, the two-parameter <c>SelectA360Projects(hubKey, cancellationToken)</c> instance
		/// method of the login type. Returns <c>null</c> when the type does not have it, in which case the caller
		/// falls back to the hub iteration.
		/// </summary>
		private static System.Reflection.MethodInfo ResolveSelectA360ProjectsMethod(Type docLogInType)
		{
			// The method is resolved once, against the type passed on the first call. Later calls
			// reuse that result even for another login type, and a cached null means the hub
			// fallback is used from then on.
			if (_isSelectA360ProjectsMethodResolved)
			{
				return _selectA360ProjectsMethod;
			}

			_isSelectA360ProjectsMethodResolved = true;
			_selectA360ProjectsMethod = docLogInType
				.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
				.FirstOrDefault(m => string.Equals(m.Name, "SelectA360Projects", StringComparison.Ordinal)
					&& m.GetParameters().Length == 2);

			Log.Info(_selectA360ProjectsMethod != null
				? "Bound legacy DocLogIn.SelectA360Projects(hubKey, cancellationToken)"
				: "DocLogIn.SelectA360Projects not available; using SelectA360Hubs/SelectA360ProjectsFromHub instead");
			return _selectA360ProjectsMethod;
		}
		/// <summary>
		/// Identifies which files in a collection differ from the corresponding local files on disk.
		/// </summary>
		/// <remarks>This method is useful for detecting changes in files that may need to be updated,
		/// re-uploaded, or synchronized. The returned list contains all files that are either new or have been
		/// modified compared to their local counterparts.</remarks>
		/// <param name="documentServer">The document server object used to compare server files against local files.</param>
		/// <param name="selectedFiles">A list of <see cref="PnPProjectFile"/> objects representing the files to check for updates or new content. Each
		/// file is compared to its local counterpart to determine if it has been updated or is new.</param>
		/// <returns>A list of <see cref="PnPProjectFile"/> objects that are either new or have been updated compared to the
		/// local files. Returns an empty list if all files are up to date.</returns>
		public static List<PnPProjectFile> FindUpdatedOrNewFiles(DocumentServer documentServer, List<PnPProjectFile> selectedFiles)
		{
			List<PnPProjectFile> list = new List<PnPProjectFile>();
			foreach (PnPProjectFile current in selectedFiles)
			{
				// Files are kept when the server reports that the local copy differs. A null list
				// throws.
				if (!documentServer.IsLocalFileTheSame(current))
				{
					list.Add(current);
				}
			}
			return list;
		}
		/// <summary>
		/// Determines whether the specified plant project has Autodesk 360 (A360) project administrator privileges.
		/// </summary>
		/// <remarks>This method checks administrator privileges by inspecting the associated
		/// DocumentServer parameter. If the plant project or its DocumentServer is not set, or if the administrator flag
		/// is not present, the method returns false.</remarks>
		/// <param name="plantProject">The plant project to evaluate. May be null.</param>
		/// <returns>true if the plant project is an A360 project and the current user is a project administrator; otherwise, false.</returns>
		public static bool IsA360ProjectAdmin(PlantProject plantProject)
		{
			if (plantProject == null)
			{
				return false;
			}
			DocumentServer documentService = plantProject.DocumentService;
			return documentService != null && CollaborationUtils.IsA360ProjectAdmin(documentService);
		}
		/// <summary>
		/// Determines whether the current user has Autodesk 360 (A360) project administrator privileges for the specified
		/// document server.
		/// </summary>
		/// <remarks>This method returns false if the document server is null or if the parameter
		/// is not available; otherwise the parameter value is converted to a Boolean.</remarks>
		/// <param name="documentServer">The document server instance to query for A360 project administrator privileges. May be null.</param>
		/// <returns>true if the current user is an administrator for the A360 project; otherwise, false.</returns>
		public static bool IsA360ProjectAdmin(DocumentServer documentServer)
		{
			if (documentServer == null)
			{
				return false;
			}
			object parameter = documentServer.GetParameter("PlantProjectAdmin");
			// Convert.ToBoolean accepts a bool or the strings "True" or "False" in any case. Other
			// strings throw FormatException.
			return parameter != null && Convert.ToBoolean(parameter);
		}
		/// <summary>
		/// Creates a new server waypoint for the specified document server and plant project.
		/// </summary>
		/// <param name="documentServer">The document server instance used to host the waypoint.</param>
		/// <param name="type">The type identifier for the server waypoint to create.</param>
		/// <param name="plantProject">The plant project associated with the waypoint. Can be null if not applicable.</param>
		/// <returns>A <see cref="PnPCIPWayPoint"/> instance representing the newly created server waypoint, or null.</returns>
		public static PnPCIPWayPoint CreateServerWayPoint(DocumentServer documentServer, string type, PlantProject plantProject)
		{
			return CollaborationUtils.CreateServerWayPoint(documentServer, type, plantProject, null);
		}

		/// <summary>
		/// Creates a new server waypoint for the specified document server, type, and document project.
		/// </summary>
		/// <param name="documentServer">The document server instance used to host the new waypoint.</param>
		/// <param name="type">The type of waypoint to create.</param>
		/// <param name="docProject">The document project associated with the new waypoint. Can be null if not applicable.</param>
		/// <returns>A <see cref="PnPCIPWayPoint"/> instance representing the newly created server waypoint, or null.</returns>
		public static PnPCIPWayPoint CreateServerWayPoint(DocumentServer documentServer, string type, DocProject docProject)
		{
			return CollaborationUtils.CreateServerWayPoint(documentServer, type, null, docProject);
		}
		/// <summary>
		/// Creates a new server waypoint for the specified document server and project, using the provided waypoint
		/// type.
		/// </summary>
		/// <remarks>This method is a convenience overload that extracts the plant project from
		/// the related project object before delegating to the main implementation.</remarks>
		/// <param name="documentServer">The document server instance that owns or manages the waypoint.</param>
		/// <param name="type">The type of waypoint to create.</param>
		/// <param name="project">The project object whose owning plant project is used. May be null.</param>
		/// <returns>A <see cref="PnPCIPWayPoint"/> instance representing the newly created server waypoint, or null.</returns>
		public static PnPCIPWayPoint CreateServerWayPoint(DocumentServer documentServer, string type, Project project)
		{
			PlantProject ownerPlantProject = project?.OwnerPlantProject;
			// A null project, or one without an owner, gives a waypoint with no project info.
			return CollaborationUtils.CreateServerWayPoint(documentServer, type, ownerPlantProject, null);
		}
		/// <summary>
		/// Creates a new server waypoint for the specified document server and project item.
		/// </summary>
		/// <remarks>This overload is a convenience method that allows creation of a server waypoint
		/// directly from a project item, without needing to explicitly specify a project.</remarks>
		/// <param name="documentServer">The document server instance on which to create the waypoint.</param>
		/// <param name="type">The type of waypoint to create.</param>
		/// <param name="pnpProjectItem">The project item associated with the waypoint. May be null.</param>
		/// <returns>A <see cref="PnPCIPWayPoint"/> instance representing the newly created server waypoint, or null.</returns>
		public static PnPCIPWayPoint CreateServerWayPoint(DocumentServer documentServer, string type, PnPProjectItem pnpProjectItem)
		{
			Project ownerProject = pnpProjectItem?.OwnerProject;
			return CollaborationUtils.CreateServerWayPoint(documentServer, type, ownerProject);
		}
		/// <summary>
		/// Creates a new server waypoint from the first file in the specified array, using the provided document server
		/// and waypoint type.
		/// </summary>
		/// <remarks>If the array is empty or null, a waypoint is created with no associated project. This
		/// method does not use files other than the first in the array.</remarks>
		/// <param name="documentServer">The document server instance used to create the waypoint.</param>
		/// <param name="type">The type of waypoint to create.</param>
		/// <param name="pnpProjectFiles">An array of PnP project files. Only the first file in the array is used to create the waypoint. May be null
		/// or empty.</param>
		/// <returns>A PnPCIPWayPoint instance representing the newly created server waypoint, or null.</returns>
		public static PnPCIPWayPoint CreateServerWayPoint(DocumentServer documentServer, string type, PnPProjectFile[] pnpProjectFiles)
		{
			PnPProjectItem pnpProjectItem = null;
			if (pnpProjectFiles != null && pnpProjectFiles.Length != 0)
			{
				pnpProjectItem = pnpProjectFiles[0];
			}
			return CollaborationUtils.CreateServerWayPoint(documentServer, type, pnpProjectItem);
		}
		/// <summary>
		/// Creates a new server waypoint for the specified document server, type, plant project, and document project.
		/// </summary>
		/// <remarks>Cloud and Vault servers get their current option settings recorded as attributes. The plant
		/// project's information is added if given, otherwise the document project's.</remarks>
		/// <param name="documentServer">The document server instance used to create the server waypoint.</param>
		/// <param name="type">The type of server waypoint to create.</param>
		/// <param name="plantProject">The plant project associated with the server waypoint, or null if not applicable.</param>
		/// <param name="docProject">The document project associated with the server waypoint, or null if not applicable.</param>
		/// <returns>A PnPCIPWayPoint instance representing the newly created server waypoint, or null if the server is
		/// neither cloud nor Vault based or the creation fails.</returns>
		public static PnPCIPWayPoint CreateServerWayPoint(DocumentServer documentServer, string type, PlantProject plantProject, DocProject docProject)
		{
			CollaborationUtils.WayPoint wayPoint = null;
			try
			{
				// The cloud check comes first, so a server matching both tests gets a cloud
				// waypoint. A server matching neither yields null.
				if (CollaborationUtils.IsBim360BasedServer(documentServer))
				{
					wayPoint = new CollaborationUtils.WayPoint(documentServer, PnPCIPWayPoint.s_CloudWayPoint, type, true);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsNotificationModeAttr, Commands.P360NotificationMode);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsXRefSyncIntervalAttr, Commands.P360XRefSyncCheckInterval);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsProjectSyncIntervalAttr, Commands.P360ProjectSyncCheckInterval);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_CloudOptionsAutoCheckOutAttr, Commands.P360AllowAutoCheckOut);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_CloudOptionsAutoCheckInAttr, Commands.P360AllowAutoCheckIn);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_CloudOptionsAutoCheckInModeAttr, Commands.P360AutoCheckInMode);
					DocLogIn docLogIn = Commands.CloudLogIn;
					if (docLogIn != null)
					{
						string serverUserId = docLogIn.ServerUserId;
						if (!string.IsNullOrEmpty(serverUserId))
						{
							// The user id is recorded only when non-empty; latency is recorded
							// whenever a login exists.
							wayPoint.AddAttribute(PnPCIPWayPoint.s_UserState, PnPCIPWayPoint.s_UserIdAttr, serverUserId);
						}
						wayPoint.AddAttribute(PnPCIPWayPoint.s_NetworkState, PnPCIPWayPoint.s_NetworkLatencyAttr, docLogIn.Latency);
					}
				}
				else if (CollaborationUtils.IsVaultBasedServer(documentServer))
				{
					wayPoint = new CollaborationUtils.WayPoint(documentServer, PnPCIPWayPoint.s_VaultWayPoint, type, true);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsNotificationModeAttr, Commands.VaultNotificationMode);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsXRefSyncIntervalAttr, Commands.VaultXRefSyncCheckInterval);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_OptionsProjectSyncIntervalAttr, Commands.VaultProjectSyncCheckInterval);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_VaultOptionsVizCreateAttr, Commands.VaultVizCreate);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_VaultOptionsVizVizApplyAllAttr, Commands.VaultVizApplyAll);
					wayPoint.AddAttribute(PnPCIPWayPoint.s_OptionsState, PnPCIPWayPoint.s_VaultOptionsVizContentAttr, Commands.VaultVizContent);
				}
				if (wayPoint != null)
				{
					// A plant project takes precedence over a document project when both are
					// given.
					if (plantProject != null)
					{
						wayPoint.AddProjectInfo(plantProject);
					}
					else if (docProject != null)
					{
						wayPoint.AddProjectInfo(docProject);
					}
				}
			}
			catch
			{
				wayPoint = null;
			}
			return wayPoint;
		}
		/// <summary>
		/// Enables document management for the project, optionally adds drawing-file associations,
		/// and logs the outcome as a usage event.
		/// </summary>
		public static void EnableDocumentManagementWithCIP(PlantProject plantProject, DocumentServer documentServer, string masterdb, string docFolder, object data, bool bAddAssociations = true, Dictionary<PnPProjectFile, List<ProjectFileAssociation>> projectFileAssociation = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The waypoint is created before enabling, so the outcome is logged either way: 1 on
			// success, 0 on failure, after which the exception is rethrown. A null waypoint just
			// skips logging.
			PnPCIPWayPoint pnPCIPWayPoint = CollaborationUtils.CreateServerWayPoint(documentServer, "EnableProject", plantProject);
			try
			{
				plantProject.EnableDocumentManagement(documentServer, masterdb, docFolder, data, projectFileAssociation, cancellationToken);
				if (bAddAssociations)
				{
					// AddAssociations swallows its own errors, so a failure there still logs
					// success.
					CollaborationUtils.AddAssociations(plantProject);
				}
				if (pnPCIPWayPoint != null)
				{
					pnPCIPWayPoint.LogCIP(1);
				}
			}
			catch (Exception)
			{
				if (pnPCIPWayPoint != null)
				{
					pnPCIPWayPoint.LogCIP(0);
				}
				throw;
			}
		}
		/// <summary>
		/// Collects every drawing and misc file of the project and writes their associations to the
		/// document service, showing progress.
		/// </summary>
		public static void AddAssociations(PlantProject plantProject)
		{
			try
			{
				List<PnPProjectFile> list = new List<PnPProjectFile>();
				foreach (Project project in plantProject.ProjectParts)
				{
					// Items of a MiscProject are listed under "MISC"; every other project part is
					// listed under "DWG".
					foreach (PnPProjectItem item in project.GetProjectItemsByType((project is MiscProject) ? "MISC" : "DWG"))
					{
						PnPProjectFile pnPProjectFile = item as PnPProjectFile;
						if (pnPProjectFile != null)
						{
							list.Add(pnPProjectFile);
						}
					}
				}
				// No progress dialog is shown when there are no files.
				if (list.Count > 0)
				{
					// The dialog's total is the file count; it is disposed once the associations
					// have been written.
					using (ProgressDialog progressDialog = new ProgressDialog(plantProject.DocumentService, PlantToolsResources.IDS_SHARE_PROJECT_IN_PROGRESS_TITLE, PlantToolsResources.IDS_PROGRESS_UPDATING, list.Count))
					{
						progressDialog.ShowAsModeless(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
						Dictionary<PnPProjectFile, List<ProjectFileAssociation>> associations = CollaborationUtils.GetAssociations(list, progressDialog);
						CollaborationUtils.SetAssociations(plantProject.DocumentService, associations, string.Empty, progressDialog, false);
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Collects the related files of every drawing and misc file in the project, optionally
		/// showing progress.
		/// </summary>
		public static Dictionary<PnPProjectFile, List<ProjectFileAssociation>> GetAssociations(PlantProject plantProject, bool showProgress = true)
		{
			Dictionary<PnPProjectFile, List<ProjectFileAssociation>> dictionary = new Dictionary<PnPProjectFile, List<ProjectFileAssociation>>();
			ProgressDialog progressDialog = null;
			try
			{
				if (showProgress)
				{
					progressDialog = new ProgressDialog(plantProject.DocumentService, PlantToolsResources.IDS_SHARE_PROJECT_IN_PROGRESS_TITLE, PlantToolsResources.IDS_PROGRESS_GET_ASSOC, 0);
					progressDialog.ShowAsModeless(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
				}
				foreach (Project project in plantProject.ProjectParts)
				{
					foreach (PnPProjectItem item in project.GetProjectItemsByType((project is MiscProject) ? "MISC" : "DWG"))
					{
						PnPProjectFile pnPProjectFile = item as PnPProjectFile;
						if (pnPProjectFile != null)
						{
							if (progressDialog != null)
							{
								progressDialog.UpdateProgress(pnPProjectFile.Name);
							}
							List<Tuple<PnPProjectFile, string, bool, bool>> list = project.SelectRelatedProjectFiles(pnPProjectFile, project.DataLinksManager.GetDatabase());
							// Files with no related files get no entry here. The list overload
							// below adds an empty list for them instead.
							if (list.Count > 0)
							{
								dictionary[pnPProjectFile] = (from t in list
															  select new ProjectFileAssociation(pnPProjectFile, t.Item1, t.Item2)).ToList<ProjectFileAssociation>();
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (progressDialog != null)
				{
					progressDialog.Dispose();
				}
			}
			return dictionary;
		}
		/// <summary>
		/// Collects the related files of each selected file; progressDlg may be null.
		/// </summary>
		public static Dictionary<PnPProjectFile, List<ProjectFileAssociation>> GetAssociations(List<PnPProjectFile> selectedFiles, ProgressDialog progressDlg)
		{
			Dictionary<PnPProjectFile, List<ProjectFileAssociation>> dictionary = new Dictionary<PnPProjectFile, List<ProjectFileAssociation>>();
			foreach (PnPProjectFile selectedFile in selectedFiles)
			{
				Project ownerProject = selectedFile.OwnerProject;
				if (progressDlg != null)
				{
					progressDlg.UpdateProgress(string.Format(PlantToolsResources.IDS_PROGRESS_GET_ASSOC_FORMAT_STRING, selectedFile.RelativeFileName));
				}
				// Related files are looked up in the data-links database of each file's own
				// project.
				List<Tuple<PnPProjectFile, string, bool, bool>> list = selectedFile.OwnerProject.SelectRelatedProjectFiles(selectedFile, ownerProject.DataLinksManager.GetDatabase());
				// Every selected file gets an entry, even an empty one; a file listed twice keeps
				// the last result. Only Item1 and Item2 of each tuple are used.
				dictionary[selectedFile] = (from t in list
											select new ProjectFileAssociation(selectedFile, t.Item1, t.Item2)).ToList<ProjectFileAssociation>();
			}
			return dictionary;
		}
	}
}
