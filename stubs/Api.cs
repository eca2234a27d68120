// A stand-in for the CAD program's and steel add-on's APIs, not their code: what the plug-in and host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DatabaseAccess;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AdvanceSteel.Runtime
{
    public class CommandClassAttribute : Attribute
    {
        public readonly Type Type;
        public CommandClassAttribute(Type type) { Type = type; }
    }
    public class ExtensionApplicationAttribute : Attribute
    {
        public readonly Type Type;
        public ExtensionApplicationAttribute(Type type) { Type = type; }
    }
    public class CommandMethodAttribute : Attribute
    {
        public readonly string GlobalName;
        /// <summary>
        /// Only the global name is kept; the group, local name and flags are dropped here, unlike
        /// the real attribute, which carries them, so UsePickSet changes nothing in this stub.
        /// </summary>
        public CommandMethodAttribute(string group, string globalName, string localName, CommandFlags flags) { GlobalName = globalName; }
    }
    [Flags]
    public enum CommandFlags { Modal, UsePickSet, Redraw }
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public static class DocumentManager
    {
        static bool locked;
        // A lock that a command leaves behind fails the next command.
        public static void LockCurrentDocument() => locked = locked ? throw new InvalidOperationException("The document is still locked.") : true;
        public static void UnlockCurrentDocument() => locked = false;
    }
}
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Point3d
    {
        public double x, y, z;
        public Point3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
    }
}
namespace Autodesk.AdvanceSteel.DatabaseAccess
{
    public class FilerObject
    {
        public enum eObjectType { kStraightBeam, kPlate }
        readonly eObjectType type;
        public FilerObject(eObjectType type) { this.type = type; }
        public eObjectType Type() => type;
    }
}
namespace Autodesk.AdvanceSteel.Modelling
{
    using Autodesk.AdvanceSteel.Geometry;
    public class StraightBeam : FilerObject
    {
        readonly Point3d start, end;
        public StraightBeam(Point3d start, Point3d end) : base(eObjectType.kStraightBeam) { this.start = start; this.end = end; }
        public Point3d GetPointAtStart() => start;
        public Point3d GetPointAtEnd() => end;
    }
}
namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public struct ObjectId
    {
        internal readonly IntPtr Pointer;
        public ObjectId(IntPtr pointer) { Pointer = pointer; }
    }
}
namespace Autodesk.AdvanceSteel.CADAccess
{
    using LinkId = Autodesk.AdvanceSteel.CADLink.Database.ObjectId;
    public class Transaction
    {
        public void Commit() { }
    }
    public static class TransactionManager
    {
        public static Transaction StartTransaction() => new Transaction();
    }
    public static class DatabaseManager
    {
        // The steel objects, by the id pointer of the drawing entity each stands behind.
        internal static readonly Dictionary<IntPtr, FilerObject> Objects = new Dictionary<IntPtr, FilerObject>();
        // A steel object keeps the link id of the one entity it stands behind.
        public static LinkId GetFilerObjectId(LinkId id, bool openErased) => id;
        public static FilerObject Open(LinkId id) => Objects.TryGetValue(id.Pointer, out FilerObject o) ? o : null;
    }
}
namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public readonly double X, Y, Z;
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public override string ToString() => X + " " + Y + " " + Z;
    }
}
namespace Autodesk.AutoCAD.DatabaseServices
{
    using Autodesk.AutoCAD.Geometry;
    public enum OpenMode { ForRead, ForWrite }
    public enum DwgVersion { Current }
    public struct ObjectId
    {
        internal DBObject Object;
        public IntPtr OldIdPtr => Object.Pointer;
    }
    public class DBObject
    {
        static long count;
        internal readonly IntPtr Pointer = (IntPtr)(++count);
        public ObjectId ObjectId => new ObjectId { Object = this };
    }
    public class Line : DBObject
    {
        readonly Point3d start, end;
        public Line(Point3d start, Point3d end) { this.start = start; this.end = end; }
        public override string ToString() => "line " + start + " " + end;
    }
    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        internal readonly List<Line> Lines = new List<Line>();
        public ObjectId AppendEntity(Line line)
        {
            Lines.Add(line);
            return line.ObjectId;
        }
    }
    public class BlockTable : DBObject
    {
        readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>();
        internal BlockTable(BlockTableRecord modelSpace) { records[BlockTableRecord.ModelSpace] = modelSpace.ObjectId; }
        public ObjectId this[string name] => records[name];
    }
    public class Transaction : IDisposable
    {
        /// <summary>
        /// The open mode is ignored and the object handed back as it is, unlike AutoCAD, which
        /// opens it for reading or for writing.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Object;
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        /// <summary>
        /// Does nothing here; in AutoCAD, Commit makes the transaction's changes stay, and
        /// disposing without it undoes them.
        /// </summary>
        public void Commit() { }
        public void Dispose() { }
    }
    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }
    public class Database : IDisposable
    {
        readonly BlockTableRecord modelSpace = new BlockTableRecord();
        public readonly ObjectId BlockTableId;
        public TransactionManager TransactionManager { get; } = new TransactionManager();
        // The default tables are always built.
        public Database(bool buildDefaultDrawing, bool noDocument) { BlockTableId = new BlockTable(modelSpace).ObjectId; }
        /// <summary>
        /// Writes one text line per appended Line rather than a DWG file, and the version is
        /// ignored.
        /// </summary>
        public void SaveAs(string fileName, DwgVersion version) => File.WriteAllLines(fileName, modelSpace.Lines.ConvertAll(l => l.ToString()));
        public void Dispose() { }
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { Error, OK }
    public class SelectionSet
    {
        internal ObjectId[] Ids = new ObjectId[0];
        public ObjectId[] GetObjectIds() => Ids;
    }
    public class PromptSelectionResult
    {
        public PromptStatus Status;
        public SelectionSet Value;
    }
    public class Editor
    {
        // The objects selected before a command starts, which UsePickSet commands take.
        internal readonly SelectionSet PickSet = new SelectionSet();
        public void WriteMessage(string message) => Console.Write(message);
        /// <summary>
        /// Never prompts: an empty pick set gives Error, unlike AutoCAD, which then asks the user
        /// to select objects.
        /// </summary>
        public PromptSelectionResult GetSelection() => new PromptSelectionResult { Status = PickSet.Ids.Length > 0 ? PromptStatus.OK : PromptStatus.Error, Value = PickSet };
    }
}
namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Editor Editor { get; } = new Editor();
    }
    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; internal set; }
    }
}
namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}
namespace Autodesk.AutoCAD.Windows
{
    public class SaveFileDialog
    {
        public enum SaveFileDialogFlags { NoUrls }
        readonly string prompt;
        public string Filename { get; private set; }
        public SaveFileDialog(string title, string defaultName, string extension, string dialogName, SaveFileDialogFlags flags) { prompt = "\n" + title + " <" + defaultName + ">: "; }
        // Asks on the command line; an empty answer or the end of input cancels.
        public DialogResult ShowDialog()
        {
            Console.Write(prompt);
            Filename = Console.ReadLine();
            return string.IsNullOrEmpty(Filename) ? DialogResult.Cancel : DialogResult.OK;
        }
    }
}
