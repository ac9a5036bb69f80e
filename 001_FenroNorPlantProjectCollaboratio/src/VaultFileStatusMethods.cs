/*
 * Works out a collaboration status for a plant project file by comparing its local copy and local
 * metadata with the document server's record, and turns status values into tooltip text.
 * GetVaultFileStatus builds the value by OR-ing flags in stages: document-control membership, the
 * location of .pspx files, server-side deletion, checkout and revision checks while signed in, the
 * user's own checkout, then a name comparison. Several stages assign a single value instead of
 * adding a bit, so later stages override earlier ones. IsLocalFileNewer supplies the NewerVersion
 * decision. HumanReadableText maps a finished status to resource strings, with AddSecondaryInfo
 * optionally appending a second line, and GetDisplayName is a shortcut over it.
 */
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.IO;


namespace FenroNor.PlantProjectCollaboration
{
    public static class VaultFileStatusMethods
    {
        /// <summary>
        /// A null project file yields NoLocalMetadata before the server is consulted. As a side
        /// effect, when signed in, a local checkout record that the server no longer confirms is
        /// cleared through ClearLocalCheckOutStatus.
        /// </summary>
        public static CollaborationDataNodeBase.VaultFileStatus GetVaultFileStatus(DocumentServer documentServer, PnPProjectFile projectFile)
        {
            if (projectFile == null)
            {
                return CollaborationDataNodeBase.VaultFileStatus.NoLocalMetadata;
            }

            // docFile is fetched once and reused below; while signed in, a non-null docFile is by
            // itself what marks the file as under document control.
            DocFile docFile = documentServer.GetDocFile(projectFile);
            // Starts at None and collects bits with |=, but the LifeCycleLocked, Locked, OutOfSync
            // and SpecFileOutsideProject outcomes replace everything gathered so far.
            CollaborationDataNodeBase.VaultFileStatus vaultStatus = CollaborationDataNodeBase.VaultFileStatus.None;
            bool hasUserCheckout = false;
            bool underDocControl = false;
            // When not signed in, membership comes from IsUnderDocumentControl instead of the
            // server record.
            if (documentServer.SignedIn)
            {
                if (docFile != null)
                {
                    underDocControl = true;
                }
            }
            else
            {
                underDocControl = documentServer.IsUnderDocumentControl(projectFile);
            }

            if (underDocControl)
            {
                // Only files under document control read the checkout state. This uses the
                // projectFile overload, whose state is compared with the docFile overload further
                // down.
                hasUserCheckout = documentServer.CheckedOutByMe(projectFile);
            }
            else
            {
                // When not signed in, this bit is later joined by Offline.
                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.NoDocControl;
            }

            // Checked once on the resolved local path; it gates the content comparison and whether
            // a missing head revision counts as NotSameHeadRevision.
            bool localFileExists = File.Exists(documentServer.LocalResolvedFilePath(projectFile));

            // Only a .pspx file outside document control gets this location test, and returning
            // here drops the NoDocControl bit already set.
            if (!underDocControl && projectFile.Name.EndsWith(".pspx"))
            {
                // Example: RelativeFileName "..\Specs\A.pspx" starts with "..", so the file is
                // external and the method returns. "Specs\A.pspx" stays internal. An empty
                // relative name with a UniversalFileName set is external. With both empty, the
                // file is treated as internal.
                bool isInternalFile = true;
                if (!string.IsNullOrEmpty(projectFile.RelativeFileName))
                    isInternalFile = !projectFile.RelativeFileName.StartsWith("..");
                else if (!string.IsNullOrEmpty(projectFile.UniversalFileName))
                    isInternalFile = false;

                if (!isInternalFile)
                    return CollaborationDataNodeBase.VaultFileStatus.SpecFileOutsideProject;

            }

            // A signed-in file with no docFile skips every server check, so its status stays
            // NoDocControl.
            if (documentServer.SignedIn)
            {
                if (docFile != null)
                {
                    if (hasUserCheckout && !documentServer.CheckedOutByMe(docFile))
                    {
                        // user check out was removed by another user... 
                        // user left the state as checked out - we want to be in sync with server.
                        documentServer.ClearLocalCheckOutStatus(projectFile);
                        // Resetting the flag keeps CheckoutByUser from being added at the end and
                        // opens the lock checks below to this file.
                        hasUserCheckout = false;
                    }

                    // Exactly one of the three branches runs. Head-deleted and storage-removed
                    // files skip the checkout, revision and lock checks entirely.
                    if (documentServer.IsHeadRevisionDeleted(docFile))
                    {
                        vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.DeletedByServer;
                    }
                    else if (docFile.StorageDeleted)
                    {
                        vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.FileStorageRemoved;
                    }
                    else
                    {
                        // isSameFile defaults to true, so with head revision data present and no
                        // local file, the result is SameHeadRevision rather than
                        // NotSameHeadRevision.
                        bool isSameHeadRevision = documentServer.HaveHeadRevisionData(projectFile);
                        bool isSameFile = true;
                        if (localFileExists)
                        {
                            isSameFile = documentServer.IsLocalFileTheSame(docFile, documentServer.LocalResolvedFilePath(projectFile));
                        }
                        // A checkout held by the current user adds no bit here; CheckoutByUser is
                        // added after the server block.
                        if (docFile.CheckedOut)
                        {
                            if (!hasUserCheckout)
                                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther;
                        }
                        else
                        {
                            vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.NotCheckout;
                        }

                        // With head data, same content gives SameHeadRevision and different
                        // content gives NotSameHeadRevision. Without head data, an existing local
                        // file gives NotSameHeadRevision, and a missing one sets no revision bit
                        // at all.
                        if (isSameHeadRevision)
                        {
                            if (isSameFile)
                                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.SameHeadRevision;
                            else
                                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.NotSameHeadRevision;
                        }
                        else
                        {
                            if (localFileExists)
                            {
                                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.NotSameHeadRevision;
                            }
                            // The NotCheckout flag is tested. This check runs after the
                            // revision flags are set, so a NotSameHeadRevision set just above can
                            // let it through. IsLocalFileNewer also returns false when the
                            // server copy is checked out.
                            if ((vaultStatus & CollaborationDataNodeBase.VaultFileStatus.NotCheckout) != 0 && IsLocalFileNewer(docFile, projectFile))
                            {
                                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.NewerVersion;
                            }
                        }
                        // Lock checks run only when the user holds no checkout and no bit of the
                        // CheckoutByOtherNotSameVersion mask is set. Lifecycle permission is
                        // tested before IsLocked, and either result replaces the whole value, so
                        // NotCheckout plus SameHeadRevision becomes just LifeCycleLocked.
                        if (!hasUserCheckout && ((vaultStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherNotSameVersion) == 0))
                        {
                            if (!documentServer.HasLifeCycleStatePermissionTo(docFile, LifeCycleAccessPermission.WRITE))
                            {
                                vaultStatus = CollaborationDataNodeBase.VaultFileStatus.LifeCycleLocked;
                            }
                            else if (docFile.IsLocked)
                            {
                                vaultStatus = CollaborationDataNodeBase.VaultFileStatus.Locked;
                            }
                        }
                    }
                }
            }
            else
            {
                // No server checks are made offline; Offline is added to whatever doc-control bit
                // is already present.
                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.Offline;
            }

            // This runs after both branches, so a checkout recorded locally is still reported
            // while offline, unless it was cleared above.
            if (hasUserCheckout)
            {
                vaultStatus |= CollaborationDataNodeBase.VaultFileStatus.CheckoutByUser;
            }

            // The comparison is ordinal, so "A.dwg" against "a.dwg" counts as a mismatch. Because
            // this step runs last, OutOfSync replaces every earlier result, including Locked and
            // LifeCycleLocked, except for deleted storage and the DeletedByServer bit.
            if (docFile != null &&
                !docFile.StorageDeleted &&
                string.CompareOrdinal(docFile.Name, projectFile.Name) != 0 &&
                (vaultStatus & CollaborationDataNodeBase.VaultFileStatus.DeletedByServer) == 0)
            {
                vaultStatus = CollaborationDataNodeBase.VaultFileStatus.OutOfSync;
            }

            return vaultStatus;
        }

        /// <summary>
        /// Only a file not checked out on the server can count as newer. The comparison uses the local
        /// last-write time against the server check-in time, both in local time.
        /// </summary>
        static private bool IsLocalFileNewer(DocFile docFile, PnPProjectFile projectFile)
        {
            if (docFile.CheckedOut)
                return false;

            // A file that does not exist has a last-write time of 1601-01-01 from
            // File.GetLastWriteTime, so a missing local file never counts as newer. The path used
            // is ResolvedFilePath, not the LocalResolvedFilePath used earlier.
            var localFileTime = File.GetLastWriteTime(projectFile.ResolvedFilePath);
            // The test is strict. A check-in at 10:00 with a local write at 10:05 gives a negative
            // CompareTo and returns true; equal times return false.
            return (docFile.CheckedInTime.CompareTo(localFileTime) < 0);

        }

        /// <summary>
        /// "?" fills the checker-name slot of the checkout formats, no secondary line is added, and
        /// the file is assumed to exist.
        /// </summary>
        public static string GetDisplayName(this CollaborationDataNodeBase.VaultFileStatus vaultFileStatus)
        {
            return vaultFileStatus.HumanReadableText("?", false);
        }

        /// <summary>
        /// Returns an empty string when no project is open. The switch compares the whole value
        /// exactly, so any value that matches no case, including an unnamed combination of bits,
        /// gets the default tooltip.
        /// </summary>
        public static string HumanReadableText(this CollaborationDataNodeBase.VaultFileStatus vaultFileStatus, string sCheckedOutBy, bool hasSecondaryInfo, bool bFileExists = true)
        {
            string text = string.Empty;
            PlantProject currentProject = PlantApplication.CurrentProject;
            if (currentProject == null)
            {
                return text;
            }
            // When true, selected branches switch to P360 resource strings; the other branches use
            // the same text for both kinds of project.
            bool flag = CollaborationUtils.IsBim360Project(currentProject);
            string result;
            switch (vaultFileStatus)
            {
                case CollaborationDataNodeBase.VaultFileStatus.NoDocControl:
                    {
                        string primaryInfo = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NO_DOC_CONTROL_TOOLTIP;
                        if (flag)
                        {
                            primaryInfo = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_NO_DOC_CONTROL_TOOLTIP;
                        }
                        result = AddSecondaryInfo(primaryInfo, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NO_DOC_CONTROL_TOOLTIP_SECONDARY, hasSecondaryInfo);
                        break;
                    }
                case CollaborationDataNodeBase.VaultFileStatus.DeletedByServer:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_DELETED_BY_SERVER_TOOLTIP;
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther:
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherSameVersion:
                    // sCheckedOutBy is the only format argument for both checkout-by-other cases.
                    result = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OTHER_CHECKOUT_SAME_VERSION_TOOLTIP, sCheckedOutBy);
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.NotCheckout:
                case CollaborationDataNodeBase.VaultFileStatus.NotCheckoutSameVersion:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NOT_CHECKOUT_SAME_VERSION_TOOLTIP;
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserSameVersion:
                    // When bFileExists is false, the missing-file text follows on a new line.
                    result = bFileExists ? FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_SAME_VERSION_TOOLTIP :
                        $"{FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_SAME_VERSION_TOOLTIP}\n{FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_MISSING_FILE_TOOLTIP}";
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserNotSameVersion:
                    result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_NOT_SAME_VERSION_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_NOT_SAME_VERSION_TOOLTIP_SECONDARY, hasSecondaryInfo);
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherNotSameVersion:
                    result = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OTHER_CHECKOUT_NOT_SAME_VERSION_TOOLTIP, sCheckedOutBy);
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNotSameVersion:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NOT_CHECKOUT_NOT_SAME_VERSION_TOOLTIP;
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.OutOfSync:
                    result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OUTOFSYNC_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_DELETED_BY_SERVER_TOOLTIP_SECONDARY, hasSecondaryInfo);
                    break;
                // Offline, DeletedByServerOffline and OutOfSyncOffline all produce the same
                // offline text.
                case CollaborationDataNodeBase.VaultFileStatus.Offline:
                    if (!flag)
                    {
                        result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OFFLINE_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                        break;
                    }
                    result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_OFFLINE_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.NoDocControlOffline:
                    {
                        string primaryInfo2 = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NO_DOC_CONTROL_TOOLTIP;
                        if (flag)
                        {
                            primaryInfo2 = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_NO_DOC_CONTROL_TOOLTIP;
                        }
                        result = AddSecondaryInfo(primaryInfo2, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NO_DOC_CONTROL_TOOLTIP_SECONDARY, hasSecondaryInfo);
                        break;
                    }
                case CollaborationDataNodeBase.VaultFileStatus.DeletedByServerOffline:
                    if (!flag)
                    {
                        result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OFFLINE_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                        break;
                    }
                    result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_OFFLINE_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserOffline:
                    {
                        string primaryInfo3 = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_OFFLINE_TOOLTIP;
                        if (flag)
                        {
                            primaryInfo3 = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_USER_CHECKOUT_OFFLINE_TOOLTIP;
                        }
                        result = AddSecondaryInfo(primaryInfo3, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                        break;
                    }
                case CollaborationDataNodeBase.VaultFileStatus.OutOfSyncOffline:
                    if (!flag)
                    {
                        result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OFFLINE_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                        break;
                    }
                    result = AddSecondaryInfo(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_OFFLINE_TOOLTIP, FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_OFFLINE_TOOLTIP_SECONDARY, hasSecondaryInfo);
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNewerVersion:
                    // The string is formatted with no arguments, so the resource must not contain
                    // a {0}-style item, or string.Format throws FormatException.
                    result = (flag
                        ? string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_P360_NOT_CHECKOUT_NEWER_VERSION_TOOLTIP, Array.Empty<object>())
                        : string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_NOT_CHECKOUT_NEWER_VERSION_TOOLTIP, Array.Empty<object>()));
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.LifeCycleLocked:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_LIFECYCLE_LOCK;
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.Locked:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_LOCKED;
                    break;
                case CollaborationDataNodeBase.VaultFileStatus.FileStorageRemoved:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_DELETED_VAULT;
                    break;
                // These cases return at once instead of setting result, and several of them return
                // fixed English text rather than resource strings.
                case CollaborationDataNodeBase.VaultFileStatus.CheckoutByUser:
                    return FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_USER_CHECKOUT_SAME_VERSION_TOOLTIP;
                case CollaborationDataNodeBase.VaultFileStatus.SameHeadRevision:
                    return "Same Head Revision";
                case CollaborationDataNodeBase.VaultFileStatus.NotSameHeadRevision:
                    return "Not SameHead Revision";
                case CollaborationDataNodeBase.VaultFileStatus.OutOfSync_t:
                    return "Out Of Sync";
                case CollaborationDataNodeBase.VaultFileStatus.NewerVersion:
                    return "Newer Version";
                case CollaborationDataNodeBase.VaultFileStatus.NoLocalMetadata:
                    return "No Local Metadata";
                // Reached by None and by every value not listed above.
                default:
                    result = FenroNor.PlantToolResources.Resources.PlantToolsResources.IDS_VAULT_DEFAULT_TOOLTIP;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Example: ("A", "B", true) gives "A\nB", while ("A", "B", false) gives "A".
        /// </summary>
        private static string AddSecondaryInfo(string primaryInfo, string secondaryInfo, bool hasSecondaryInfo)
        {
            var text = primaryInfo;
            if (hasSecondaryInfo)
            {
                text = $"{primaryInfo}\n{secondaryInfo}";
            }
            return text;
        }
    }
}
