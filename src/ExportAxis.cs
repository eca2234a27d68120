/*
 * Exports straight beams from the current selection as plain lines into a new drawing.
 * ExportAsLines locks the active document and opens an Advance Steel transaction around the whole
 * run. GetLines asks for a selection, opens each picked object through the Advance Steel database
 * and turns each straight beam into an unattached line between its start and end points.
 * ExportToDwg then asks for a file name, adds those lines to the model space of a new side
 * database and saves it. Errors are caught and written to the command line rather than ending the
 * command.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Runtime;
using Autodesk.AdvanceSteel.DatabaseAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

using ASTransaction = Autodesk.AdvanceSteel.CADAccess.Transaction;
using ACTransaction = Autodesk.AutoCAD.DatabaseServices.Transaction;
using DBObject = Autodesk.AutoCAD.DatabaseServices.DBObject;
using AcPoint3d = Autodesk.AutoCAD.Geometry.Point3d;
using AsPoint3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using AcDbObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using AsLinkObjectId = Autodesk.AdvanceSteel.CADLink.Database.ObjectId;

using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AutoCAD.EditorInput;

[assembly: CommandClass(typeof(AsExportAxis.ExportAxis))]
[assembly: ExtensionApplication(typeof(AsExportAxis.Plugin))]
namespace AsExportAxis
{
    public class ExportAxis
    {
        /// <summary>
        /// UsePickSet lets objects picked before the command starts be taken up by the GetSelection
        /// call in GetLines.
        /// </summary>
        [CommandMethod("XEN_GROUP", "XEN_EXPORTASLINES", "XEN_EXPORTASLINES", CommandFlags.Modal | CommandFlags.UsePickSet | CommandFlags.Redraw)]
        public void ExportAsLines()
        { 
            Autodesk.AutoCAD.ApplicationServices.Document document = Application.DocumentManager.MdiActiveDocument;
            Editor editor = document.Editor;
            // The lock is held until the unlock after the commit below.
            DocumentManager.LockCurrentDocument();
            ASTransaction transaction = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction();
            try
            {
                // GetLines returns an empty list, not null, when the selection is cancelled or
                // holds no straight beams, so that case prints the message.
                List<Line> lines = GetLines();
                if (lines != null && lines.Count > 0)
                    ExportToDwg(lines);
                else
                    editor.WriteMessage("\nNo lines created!");
            }
            catch (Exception e)
            {
                editor.WriteMessage(e.Message);
            }
            // Commit and unlock come after the catch, so a caught exception still leads to both.
            transaction.Commit();
            DocumentManager.UnlockCurrentDocument();
        }
        private List<Line> GetLines()
        {
            // These lines belong to no database yet; ExportToDwg adds them to the output drawing.
            List<Line> lines = new List<Line>();
            StraightBeam beam = null;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult result = editor.GetSelection();
            if (result.Status == PromptStatus.OK)
            {
                SelectionSet set = result.Value;
                AcDbObjectId[] entities = set.GetObjectIds();

                try
                {
                    foreach (AcDbObjectId o in entities)
                    {
                        // The AutoCAD id is carried into an Advance Steel link id by its raw
                        // pointer and then mapped to a filer object id.
                        var AcAsObjectId = new AsLinkObjectId(o.OldIdPtr);
                        var AsObjectId = DatabaseManager.GetFilerObjectId(AcAsObjectId, false);
                        var fiOb = DatabaseManager.Open(AsObjectId);
                        // Objects that open to null are skipped, and so is every type except a
                        // straight beam.
                        if (fiOb != null)
                        {
                            if (fiOb.Type() == FilerObject.eObjectType.kStraightBeam)
                            {
                                beam = fiOb as StraightBeam;
                                AsPoint3d pStart = beam.GetPointAtStart();
                                AsPoint3d pEnd = beam.GetPointAtEnd();

                                // Coordinates are copied one by one between the two point types,
                                // so a beam from (0,0,0) to (5000,0,3000) becomes a line with
                                // those same ends.
                                Line line = new Line(new AcPoint3d(pStart.x, pStart.y, pStart.z), new AcPoint3d(pEnd.x, pEnd.y, pEnd.z));
                                lines.Add(line);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception ends the loop, but lines built before it stay in the list and
                    // are still exported.
                    editor.WriteMessage(e.Message);
                }
            }

            // Printed even when the selection was cancelled, showing a count of 0.
            editor.WriteMessage("\nCount lines: " + lines.Count);

            return lines;
        }
        private void ExportToDwg(List<Line> lines)
        {
            var saveFileDialog = new Autodesk.AutoCAD.Windows.SaveFileDialog(
                "Export Beams As Lines",
                "Drawing1.dwg",
                "dwg",
                "Saving file",
                Autodesk.AutoCAD.Windows.SaveFileDialog.SaveFileDialogFlags.NoUrls
            );
            // If the dialog is not confirmed, nothing is written and the lines are never added to
            // any database.
            var result = saveFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
                editor.WriteMessage("\nSaving lines to:" + saveFileDialog.Filename);

                // A new database with default tables, so model space exists; it is disposed after
                // saving.
                using (Database outDb = new Database(true, true))
                {
                    using (ACTransaction trans = outDb.TransactionManager.StartTransaction())
                    {
                        BlockTable outBt = trans.GetObject(outDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord outBtr = trans.GetObject(outBt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        foreach (Line line in lines)
                        {
                            outBtr.AppendEntity(line);
                            // After this the line is owned by the output database.
                            trans.AddNewlyCreatedDBObject(line, true);
                        }

                        // Committed before SaveAs so that the added lines are in the saved file.
                        trans.Commit();
                    }
                    outDb.SaveAs(saveFileDialog.Filename, DwgVersion.Current);
                }
            }
        }
    }
    /// <summary>
    /// Registered as the extension application; loading and unloading do nothing.
    /// </summary>
    public sealed class Plugin : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
        }

        void IExtensionApplication.Terminate()
        {
        }
    }
}
