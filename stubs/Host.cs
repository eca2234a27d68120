// A stand-in for the CAD program: it loads a plain-text drawing and the plug-in, and runs typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DatabaseAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using AsPoint3d = Autodesk.AdvanceSteel.Geometry.Point3d;

public static class Host
{
    public static void Main(string[] args)
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        var document = new Document();
        Application.DocumentManager.MdiActiveDocument = document;

        // One object a line: "beam x1 y1 z1 x2 y2 z2", "plate", or any other line for a plain entity.
        var pickSet = new List<ObjectId>();
        // The drawing is read as plain text, not as a DWG database, and every line, blank ones
        // included, becomes one preselected entity.
        foreach (string line in File.ReadAllLines(args[1]))
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string kind = words.FirstOrDefault();
            var entity = new DBObject();
            pickSet.Add(entity.ObjectId);
            if (kind == "beam")
            {
                double[] c = words.Skip(1).Select(double.Parse).ToArray();
                DatabaseManager.Objects[entity.Pointer] = new StraightBeam(new AsPoint3d(c[0], c[1], c[2]), new AsPoint3d(c[3], c[4], c[5]));
            }
            else if (kind == "plate")
                DatabaseManager.Objects[entity.Pointer] = new FilerObject(FilerObject.eObjectType.kPlate);
        }
        // Everything is preselected, so UsePickSet commands take the whole drawing.
        document.Editor.PickSet.Ids = pickSet.ToArray();

        Assembly plugin = Assembly.LoadFrom(args[0]);
        var application = (IExtensionApplication)Activator.CreateInstance(plugin.GetCustomAttribute<ExtensionApplicationAttribute>().Type);
        application.Initialize();
        var commands = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        foreach (CommandClassAttribute commandClass in plugin.GetCustomAttributes<CommandClassAttribute>())
        {
            object instance = Activator.CreateInstance(commandClass.Type);
            foreach (MethodInfo method in commandClass.Type.GetMethods())
            {
                CommandMethodAttribute command = method.GetCustomAttribute<CommandMethodAttribute>();
                if (command != null)
                    commands[command.GlobalName] = () => method.Invoke(instance, null);
            }
        }
        while (true)
        {
            Console.Write("\nCommand: ");
            string name = Console.ReadLine();
            if (name == null)
                break;
            if (commands.TryGetValue(name.Trim(), out Action run))
                run();
            else
                Console.Write("\nUnknown command \"" + name + "\".");
        }
        application.Terminate();
    }
}
