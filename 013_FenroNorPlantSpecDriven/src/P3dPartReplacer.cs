/*
 * Replaces an existing inline asset's content with another spec part while keeping its object id.
 * Replace reads the spec from the existing part's size properties. It picks a part of that spec by
 * the size record id, working nominal diameter and class name given to the constructor, and builds
 * that part's symbol. It then takes the open ports from a temporary PipeInlineAsset holding the
 * symbol and passes everything to RoutingHelper.SubstituteAsset. Any error is logged and rethrown.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PnP3dPipeRouting;
using System;

using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSpecDriven
{
    internal class P3dPartReplacer
    {
        private readonly Document _doc;
        private readonly ProjectManager _prjMng;
        private readonly SpecDrivenClassLink _specLink;
        private readonly ObjectId _existingP3dPartReplacerObjId;

        private readonly string _sizeRecordId;
        private readonly PlantObjectId _pidPartPlantObjectId;
        private readonly string _p3dPartClassName;
        private readonly NominalDiameter _workNominalDiameter;

        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// The constructor only stores the values; no lookup happens until Replace is called.
        /// </summary>
        public P3dPartReplacer(
            Document doc,
            ProjectManager prjMng,
            SpecDrivenClassLink specLink,
            ObjectId existingP3dPartReplacerObjId,
            string sizeRecordId,
            PlantObjectId pidPartPlantObjectId,
            string p3dPartClassName,
            NominalDiameter workNominalDiameter
            )
        {
            _doc = doc;
            _prjMng = prjMng;
            _specLink = specLink;
            _existingP3dPartReplacerObjId = existingP3dPartReplacerObjId;

            _sizeRecordId = sizeRecordId;
            _pidPartPlantObjectId = pidPartPlantObjectId;
            _p3dPartClassName = p3dPartClassName;
            _workNominalDiameter = workNominalDiameter;

            _workNominalDiameter = workNominalDiameter;
        }

        /// <summary>
        /// newPartObjId starts as ObjectId.Null and is set to the existing part's id just before
        /// substitution, because the part is replaced in place.
        /// </summary>
        public void Replace(out ObjectId newPartObjId)
        {
            newPartObjId = ObjectId.Null;

            try
            {
                // size properties of the existing part
                PartSizeProperties partSizeProperties = null;

                // The document is locked to read the size properties; the substitution below
                // takes its own lock.
                using (_doc.LockDocument())
                {
                    // An open-close transaction is enough for reading; the id must open as a
                    // PipeInlineAsset.
                    using (Transaction tr = _doc.TransactionManager.StartOpenCloseTransaction())
                    {
                        var pipeInlineAsset = tr.GetObject(
                            _existingP3dPartReplacerObjId,
                            OpenMode.ForRead) as PipeInlineAsset;

                        partSizeProperties = pipeInlineAsset.PartSizeProperties;

                        tr.Commit();
                    }
                }

                // Only the spec comes from the existing part; diameter and class come from the
                // constructor, so the replacement can differ in size and type.
                var specName = partSizeProperties.Spec;
                var nd = _workNominalDiameter;
                var className = _p3dPartClassName;

                var newSpecPart = GetSpecPartForReplace(specName, nd, className);

                // This exception is caught below, logged and rethrown like any other.
                if(newSpecPart == null)
                {
                    throw new Exception("Spec part not found");
                }

                SpecPart specPart = newSpecPart;

                using (_doc.LockDocument())
                {
                // The symbol is created in the existing part's database using that part's linear
                // unit.
                ObjectId sym = ContentManager.GetContentManager().GetSymbol(
                    specPart,
                    _existingP3dPartReplacerObjId.Database,
                    partSizeProperties.LinearUnit);

                // The temporary asset exists only to read the open ports of the new symbol and is
                // disposed once the substitution returns.
                using (var inlineAsset = new PipeInlineAsset()
                {
                    SymbolId = sym
                })
                {

                var ports = inlineAsset.GetPorts(PortType.Open);

                // replace the part
                newPartObjId = _existingP3dPartReplacerObjId;

                RoutingHelper.SubstituteAsset(
                    newPartObjId,
                    specPart,
                    ports,
                    sym
                    );
                }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Always filters by SizeRecordId, so FetchSpecPart runs its filtered query; the result
        /// must also match className and the diameter value exactly.
        /// </summary>
        private SpecPart GetSpecPartForReplace(string specName, NominalDiameter nd, string className)
        {
            var propNames = new System.Collections.Specialized.StringCollection();
            var propValues = new System.Collections.Specialized.StringCollection();

            propNames.Add("SizeRecordId");
            propValues.Add(_sizeRecordId);

            return P3dHelpers.FetchSpecPart(specName, nd.Value, className, propNames, propValues);
        }
    }
}
