/*
 * Replaces the spec part behind an existing inline asset in place, keeping its object id. The
 * constructor only stores the request. Replace reads the current spec and linear unit under a
 * document lock, selects a new spec part by size record id, class name and the given nominal
 * diameter, and builds its symbol. It then takes the nominal port layout from a temporary asset
 * and calls RoutingHelper.SubstituteAsset on the existing id. Any failure is logged and rethrown.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using System;
using System.Collections.Specialized;
using FenroNor.PlantToolLogger;
using FenroNor;
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Holds one replacement request; every field is set once in the constructor and never changed.
    /// </summary>
    internal class P3dPartReplacer
    {
        static ILog Log { get => LogHelper.Log(); }

        private readonly Document _doc;
        private readonly ProjectManager _prjMng;
        private readonly SpecDrivenClassLink _specLink;
        private readonly ObjectId _existingP3dPartReplacerObjId;
        private readonly string _sizeRecordId;
        private readonly PlantObjectId _pidPartPlantObjectId;
        private readonly string _p3dPartClassName;
        private readonly NominalDiameter _workNominalDiameter;

        public P3dPartReplacer(Document doc, ProjectManager prjMng, SpecDrivenClassLink specLink,
            ObjectId existingP3dPartReplacerObjId, string sizeRecordId,
            PlantObjectId pidPartPlantObjectId, string p3dPartClassName, NominalDiameter workNominalDiameter)
        {
            _doc = doc;
            _prjMng = prjMng;
            _specLink = specLink;
            _existingP3dPartReplacerObjId = existingP3dPartReplacerObjId;
            _sizeRecordId = sizeRecordId;
            _pidPartPlantObjectId = pidPartPlantObjectId;
            _p3dPartClassName = p3dPartClassName;
            _workNominalDiameter = workNominalDiameter;
        }

        /// <summary>
        /// On success newPartObjId holds the existing part's id, because substitution changes the
        /// object in place rather than creating a new one.
        /// </summary>
        public void Replace(out ObjectId newPartObjId)
        {
            newPartObjId = ObjectId.Null;
            try
            {
                PartSizeProperties? curPsProps = null;
                // The document is locked while the current properties are read, and again for the
                // substitution below. The spec and linear unit are taken from the existing part.
                using (_doc.LockDocument())
                {
                    using (Transaction tr = _doc.TransactionManager.StartOpenCloseTransaction())
                    {
                        curPsProps = (tr.GetObject(_existingP3dPartReplacerObjId, OpenMode.ForRead)
                            as PipeInlineAsset).PartSizeProperties;
                        tr.Commit();
                    }
                }

                // Only the spec comes from the current part; the diameter is the one given to the
                // constructor, so a replacement can change size.
                string spec = curPsProps.Spec;
                NominalDiameter nd = _workNominalDiameter;
                SpecPart sp = GetSpecPartForReplace(spec, nd, _p3dPartClassName);
                if (sp is null)
                {
                    // Thrown inside the try, so a missing spec part is also logged before it
                    // reaches the caller.
                    throw new Exception("Spec part not found");
                }

                // SpecPart derived from PartSizeProperties so does not matter in this case use
                // PartSizeProperties or SpecPart in call of ContentManager.GetSymbol method
                PartSizeProperties newSymbProps = sp;

                using (_doc.LockDocument())
                {
                    ObjectId symbolId = ContentManager.GetContentManager().GetSymbol(
                        newSymbProps, _existingP3dPartReplacerObjId.Database, curPsProps.LinearUnit);

                    // A temporary asset carrying the new symbol supplies the nominal port layout
                    // that substitution needs. It is never added to the database, so it is disposed here.
                    using (PipeInlineAsset tempInlineAsset = new PipeInlineAsset())
                    {
                        tempInlineAsset.SymbolId = symbolId;
                        PortCollection portCollection = tempInlineAsset.GetPorts(PortType.Nominal);

                        newPartObjId = _existingP3dPartReplacerObjId;
                        RoutingHelper.SubstituteAsset(newPartObjId, newSymbProps, portCollection, symbolId);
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
        /// Filters by the stored size record id; FetchSpecPart then also requires the exact class
        /// name and diameter, and returns null when nothing matches.
        /// </summary>
        private SpecPart? GetSpecPartForReplace(string specName, NominalDiameter nd, string className)
        {
            StringCollection scNames = new StringCollection();
            StringCollection scValues = new StringCollection();
            scNames.Add("SizeRecordId");
            scValues.Add(_sizeRecordId);

            return P3dHelpers.FetchSpecPart(specName, nd.Value, className, scNames, scValues);
        }
    }
}
