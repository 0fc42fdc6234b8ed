/*
 * Reads an extension and a program path from the command line. It fills a DefaultAppConfig with
 * fixed type, verb and description names, then calls ExtDefaultApp.Execute to associate that
 * extension with the program.
 */
using System;
using System.Windows.Forms;

namespace ChangeExtDefaultApp
{
    class Program
    {
        static void ShowArgs(string[] args)
        {
            string tmp = args.Length.ToString() + "\n";
            foreach (var v in args)
            {
                tmp += v + "\n";
            }
            MessageBox.Show(tmp);
        }

        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("ChangeExtDefaultApp [ext] [app_path]");
                return;
            }

            var config = new DefaultAppConfig();

            var ext = args[0];
            var programPath = args[1];

            // For ext "obj", the type key becomes qgv_type_obj and the extension key becomes
            // ".obj".
            var fileType = "qgv_type_" + ext;
            var description = "QtGeoViewer_Geometry";
            var verb = "Open_QtGeoViewer";
            var verb_description = "QtGeoViewerで開く (&Q)";

            config.extension = "." + ext;
            // Quoting both parts keeps paths with spaces intact, and the shell replaces %1 with
            // the opened file's path.
            config.commandline = "\"" + programPath + "\" \"%1\"";
            config.fileType = fileType;
            config.description = description;
            config.verb = verb;
            config.verb_description = verb_description;
            // iconIndex is never set here, so it stays 0 and uses the program's first icon.
            config.iconPath = programPath;

            var extDefApp = new ExtDefaultApp();
            extDefApp.Execute(config);
        }
    }
}
