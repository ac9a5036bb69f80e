using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using log4net;
using System;
using System.Collections.Generic;

using FenroNor.AcPlant;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantProjectConfig.Exceptions;
using Exception = System.Exception;

namespace FenroNor.PlantSpecDriven
{
	/// <summary>
	/// Class SpecFlow.
	/// </summary>
	internal class SpecFlow
	{
		#region public Fields

		/// <summary>
		/// The project part manager.
		/// </summary>
		private readonly ProjectPartManager _prjPartMng;

		/// <summary>
		/// The dlm.
		/// </summary>
		private readonly DataLinksManager _dlm;

		/// <summary>
		/// The document.
		/// </summary>
		private readonly Document _doc;

		/// <summary>
		/// The specification link.
		/// </summary>
		private readonly SpecDrivenClassLink _specLink;

		/// <summary>
		/// Indicates if the current flow was initiated by the user.
		/// </summary>
		private readonly bool _isUserInitiated;

		/// <summary>
		/// The objects to process
		/// </summary>
		private readonly List<SpecFlowObjectData> _objectsToProcess;

		/// <summary>
		/// The autopipe
		/// </summary>
		private Autopipe _autopipe;

		/// <summary>
		/// The catalog data assigner
		/// </summary>
		private CatalogDataAssigner _catalogDataAssigner;

		/// <summary>
		/// true if the user has already been notified
		/// about pid symbol property not specified.
		/// </summary>
		private bool _notifiedAboutPIDSymbolNotDefined;

		/// <summary>
		/// Indicates if all operations for all
		/// elements has been completed.
		/// </summary>
		private bool _isComplete;

		/// <summary>
		/// Indicates if we are inside the start method.
		/// </summary>
		private bool _insideStartMethod;

		/// <summary>
		/// The autopipe was executed
		/// </summary>
		private bool _autopipeWasExecuted;
		#endregion public Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SpecFlow" /> class.
		/// </summary>
		/// <param name="prjPartMng">The project part manager.</param>
		/// <param name="doc">The document.</param>
		/// <param name="specLink">The specification link data.</param>
		/// <param name="isUserInitiated">if set to <c>true</c> if the current flow was initiated by the user.</param>
		/// <param name="objects">The objects to process.</param>
		public SpecFlow(ProjectPartManager prjPartMng, Document doc,SpecDrivenClassLink specLink, bool isUserInitiated, List<SpecFlowObjectData> objects)
		{
			_prjPartMng = prjPartMng;
			_doc = doc;
			_specLink = specLink;
			_isUserInitiated = isUserInitiated;
			_objectsToProcess = objects;
			_dlm = _prjPartMng.DataLinksManager;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Logger object
		/// </summary>
		private static ILog Log => PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// The current index
		/// </summary>
		private int _currentIndex = -1;

		/// <summary>
		/// Progress meter host by autocad
		/// </summary>
		private ProgressMeter _progressMeter;
		#endregion Properties

		#region events

		/// <summary>
		/// Occurs when completed.
		/// </summary>
		public event EventHandler Completed;

		#endregion events

		#region Public Methods

		/// <summary>
		/// Starts this instance.
		/// </summary>
		/// <param name="willTriggerCompleteEvent">if set to <c>true</c> [will trigger complete event].</param>
		public void Start(out bool willTriggerCompleteEvent)
		{
			willTriggerCompleteEvent = false;
			try
			{
				_insideStartMethod = true;
				_currentIndex = -1;
				// A single object needs no meter; with two or more, the limit equals the list
				// count so each ProcessNextObject call advances it by one.
				if (_objectsToProcess.Count > 1)
				{
					_progressMeter = new ProgressMeter();
					_progressMeter.SetLimit(_objectsToProcess.Count);
					_progressMeter.Start("PlantSpecDriven:");
				}
				ProcessNextObject();
				// Here ProcessNextObject returned while some step is still waiting for an
				// asynchronous Completed callback.
				if (!_isComplete)
				{
					// we are starting an async flow , triggering a completed event
					// while we're inside the Start method is not a good practice,
					// because we want to ensure that the caller is able to handle
					// Completed event after the Start method returned.
					// For instance the CatalogAssigner may turn out its Completed event
					// while we're inside the Start method,
					// but we don't want this to propagate to our caller since the Start
					// method of the CatalogAssigner object has not yet returned.
					willTriggerCompleteEvent = true;
				}
				else
				{
					// The walk finished synchronously, so Completed is never raised; the cleanup
					// and flag reset from RaiseCompleted are repeated here.
					CleanupProgressMeter();
					if (_autopipeWasExecuted)
					{
						// we ran an autopipe, let the end-user know
						// that we're done without making too much intrusive stuff,
						// such as message boxes or dialogs.
						// This also make it easy for the end-user to
						// continue programming if he wants to.
						// Unfortunately, we won't be able to know
						// whether autopipe succeeded or not, that's why
						// I'm always giving a chance to the end-user to
						// undo the Autopipe.
						EditorHelper.WriteMessage(PlantToolsResources.Autopipe_completed);
					}

					// At this point, all the operations have been completed
					// for all the the elements.
					AllModuleStaticVariableStorage.IsSymbolInsertInProgress = false;
				}
			}
			finally
			{
				_insideStartMethod = false;
			}
		}

		#endregion Public Methods

		private void CleanupProgressMeter()
		{
			try
			{
				if (_progressMeter != null)
				{
					_progressMeter.Stop();
					_progressMeter.Dispose();
					_progressMeter = null;
				}
			}
			catch (Exception)
			{
				// suppressed
			}
		}

		private void RaiseCompleted()
		{
			CleanupProgressMeter();
			// With no subscriber, the autopipe message and the IsSymbolInsertInProgress reset are
			// both skipped.
			if (Completed != null)
			{
				try
				{
					Completed(this, EventArgs.Empty);
					if (_autopipeWasExecuted)
					{
						// we ran an autopipe, let the end-user know
						// that we're done without making too much intrusive stuff,
						// such as message boxes or dialogs.
						// This also make it easy for the end-user to
						// continue programming if he wants to.
						// Unfortunately, we won't be able to know
						// whether autopipe succeeded or not, that's why
						// I'm always giving a chance to the end-user to
						// undo the Autopipe.
						EditorHelper.WriteMessage(PlantToolsResources.Autopipe_completed);
					}

					// At this point, all the operations have been completed
					// for all the the elements.
					AllModuleStaticVariableStorage.IsSymbolInsertInProgress = false;
				}
				catch (Exception ex)
				{
                    Log.Error("[RaiseCompleted] - ex", ex);
                }
            }
        }

		private void ProcessNextObject()
		{
			_currentIndex++;
			if (_progressMeter != null)
			{
				_progressMeter.MeterProgress();
			}

			// An empty list and a finished walk both land here; a step index past the last entry
			// means every object has been handled.
			if (_objectsToProcess.Count == 0 || _currentIndex == _objectsToProcess.Count)
			{
				_isComplete = true;
				// While Start is still on the stack, Completed is not raised; Start reports
				// completion through its own return path instead.
				if (!_insideStartMethod)
				{
					RaiseCompleted();
				}
			}
			else
			{
				var currObjData = _objectsToProcess[_currentIndex];

				if (currObjData.AssignCatalogData)
				{
					// When catalog assignment is skipped, this method continues to autopipe via
					// the finally block, so no further call is needed here.
					bool notDependentSymbol;
					StartCatalogAssignment(out notDependentSymbol);

					// If the object is not spec-related, the assigner has finished without raising
					// Completed, so the walk moves on synchronously.
					if (notDependentSymbol)
					{
						ProcessNextObject();
					}
				}
				else
				{
					if (currObjData.RunAutopipe)
					{
						StartAutopipe();
					}
					else
					{
						ProcessNextObject();
					}
				}
			}
		}

		/// <summary>
		/// Starts the catalog assignment.
		/// </summary>
		/// <param name="notSpecRelatesSymbol">if set to <c>true</c> [not specification relates symbol].</param>
		private void StartCatalogAssignment(out bool notSpecRelatesSymbol)
		{
			notSpecRelatesSymbol = false;
			// Stays false on any early return or exception, so the finally block always continues
			// with the autopipe step for this object.
			bool catassignerOwnsTheEndOfTheProcess = false;
			try
			{
				if (!_specLink.LinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
				{
					// we're done
					return;
				}
				
				Log.Debug("StartCatalogAssignment");
				var currObj = _objectsToProcess[_currentIndex];

				// under some unclear circumstances this object may have been 
				// deleted by the autocad engine, that's why we have to check
				// it before using it.
				if (_prjPartMng.IsDeleted(currObj.PlantObjectId))
				{
					// we're done, this object has been deleted
					// and we cannot use it, let's consider
					// as been completed.
					return;
				}

				_catalogDataAssigner = new CatalogDataAssigner(_doc, _dlm, _specLink, _isUserInitiated, currObj.PlantObjectId, currObj.IsNew);

				_catalogDataAssigner.Completed += this.OnCatalogDataAssigner_Completed;
				// When the first out value comes back true, the assigner raises Completed later
				// and OnCatalogDataAssigner_Completed takes over the flow.
				_catalogDataAssigner.Start(out catassignerOwnsTheEndOfTheProcess, out notSpecRelatesSymbol);
			}
			catch (Exception e)
			{
				GenericDialog.ShowError(952, FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText, "[StartCatalogAssignment] - " + e.Message, e);
				Log.Error("[StartCatalogAssignment] - " + e.Message, e);
			}
			finally
			{
				// Exactly one path continues the walk: this block, the assigner's Completed
				// handler, or for a symbol not related to a spec ProcessNextObject, never two.
				if (!catassignerOwnsTheEndOfTheProcess && !notSpecRelatesSymbol)
				{
					// we're done for this element, because catAssigner
					// doesn't own the end of the asynchronous process,
					// on the contrary, we own it.
					HandleCatalogAssignmentCompleted();
				}
			}
		}

		/// <summary>
		/// Starts the autopipe.
		/// </summary>
		private void StartAutopipe()
		{
			bool willTriggerCompleteEvent = false;
			// Reset per object, so the completion message depends on whether the last object
			// processed ran autopipe.
			_autopipeWasExecuted = false;
			// Set before any early return; it is cleared only once the whole walk completes.
			AllModuleStaticVariableStorage.IsSymbolInsertInProgress = true;
			try
			{
				if (!_specLink.LinkConfig.OpposingFlangesSettings.AutoPipeEnabled)
				{
					// we're done
					return;
				}

				Log.Debug("[StartAutopipe] currentIndex: " + _currentIndex);
				var currObj = _objectsToProcess[_currentIndex];
				
				if (currObj.PlantObjectId.IsNotPlaced)
				{
					// we're done
					return;
				}

				// under some unclear circumstances this object may have been 
				// deleted by the autocad engine, that's why we have to check
				// it before using it.
				if (_prjPartMng.IsDeleted(currObj.PlantObjectId))
				{
					// we're done, this object has been deleted
					// and we cannot use it, let's consider
					// as been completed.
					return;
				}

				// Indicates if the object is a a new object to evaluate
				if (!currObj.RunAutopipe)
				{
					return;
				}

				if (_specLink.CatalogDataEnabledProperty && _specLink.AutoPipeEnabledProperty)
				{
					if (string.IsNullOrWhiteSpace(_specLink.PidSymbolExternalProperty))
					{
						// The exception is thrown only the first time; later objects with the same
						// missing property are skipped silently.
						if (!_notifiedAboutPIDSymbolNotDefined)
						{
							// we do this to avoid prompting the user
							// with so many error messages (one for each symbol).
							// hence let's notify the user onnly once
							_notifiedAboutPIDSymbolNotDefined = true;
							throw new PSDException(PlantToolsResources.Msg_PIDSymbolPropertyNotSpecified, false);
						}
					}
					else
					{
						// Autopipe receives one row id per object; the cast truncates the row id
						// to int.
						List<int> changes = new List<int> { (int)currObj.PlantObjectId.RowId };

						_autopipe = new Autopipe(_prjPartMng, _doc, _specLink, changes, _isUserInitiated);
						// Removing the handler before adding it keeps it from being attached twice
						// to the same instance.
						_autopipe.Completed -= this.OnAutopipeCompleted;
						_autopipe.Completed += OnAutopipeCompleted;
						_autopipe.Start(out willTriggerCompleteEvent);
						_autopipeWasExecuted = true;
					}
				}

			}
			catch (Exception e)
			{
				Log.Error("[StartAutopipe] - ex", e);
				GenericDialog.ShowError(953, FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText, "[StartAutopipe] - " + ExceptionHelper.GetExceptionMessage(e), e);
			}
			finally
			{
				// If autopipe will raise Completed later, OnAutopipeCompleted moves the walk on;
				// otherwise it moves on here, including after an exception.
				if (!willTriggerCompleteEvent)
				{
					// we're done for this element, nothing else
					HandleAutopipeCompleted();
				}
			}
		}

		/// <summary>
		/// Performs operations when Autopipe is completed
		/// </summary>
		private void HandleAutopipeCompleted()
		{
			CleanUpCurrentAutoPipe();
			ProcessNextObject();
		}

		/// <summary>
		/// Cleans up the current autopipe.
		/// </summary>
		private void CleanUpCurrentAutoPipe()
		{
			if (_autopipe != null)
			{
				_autopipe.Completed -= OnAutopipeCompleted;
				_autopipe.Dispose();
				_autopipe = null;
			}
		}

		/// <summary>
		/// Cleans up the current catalog data assigner.
		/// </summary>
		private void CleanUpCurrentCatalogDataAssigner()
		{
			if (_catalogDataAssigner != null)
			{
				_catalogDataAssigner.Completed -= this.OnCatalogDataAssigner_Completed;
				// The assigner is not disposed here; the reference is only released and the
				// handler detached.
				_catalogDataAssigner = null;
			}
		}

		private void HandleCatalogAssignmentCompleted()
		{
			CleanUpCurrentCatalogDataAssigner();
			StartAutopipe();
		}

		/// <summary>
		/// Called when [catalog data assigner completed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="CatalogDataAssignerCompletedEventArgs"/> instance containing the event data.</param>
		private void OnCatalogDataAssigner_Completed(object sender, CatalogDataAssignerCompletedEventArgs e)
		{
			try
			{
				// Replacement ids are looked up by the old int row id, and every placed entry in
				// the list is patched, including ones not yet processed, so later steps act on the
				// replacing objects.
				if (e.ReplacedObjects != null && e.ReplacedObjects.Count > 0)
				{
					for( int i = 0; i< _objectsToProcess.Count;i++)
					{
						var obj = _objectsToProcess[i];
						if (obj.PlantObjectId.IsPlaced)
						{
							if (e.ReplacedObjects.ContainsKey((int)obj.PlantObjectId.RowId))
							{
								// get the row id of the new object
								// which is replacing the old object
								obj.PlantObjectId = new FenroNor.ElriTor.PlantObjectId(e.ReplacedObjects[(int)obj.PlantObjectId.RowId], FenroNor.ElriTor.PlantObjectType.Placed);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				EditorHelper.WriteMessage("Error: " + ex.Message);
			}

			// Runs even after a patching error, so the walk always proceeds to autopipe for this
			// object.
			HandleCatalogAssignmentCompleted();
		}

		/// <summary>
		/// Called when [auto pipe completed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnAutopipeCompleted(object sender, EventArgs e)
		{
			// Errors here are logged and echoed; they stop the walk for the remaining objects.
			try
			{
				CleanUpCurrentAutoPipe();
				ProcessNextObject();
			}
			catch (Exception ex)
			{
				Log.Error("[OnAutoPipe_Completed]", ex);
				EditorHelper.WriteMessage("Autopipe error: " + ex.Message);
			}
		}
	}
}
