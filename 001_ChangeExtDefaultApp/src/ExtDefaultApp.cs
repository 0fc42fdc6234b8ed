/*
 * Writes a file association under HKEY_CLASSES_ROOT. Execute first points the extension key's
 * default value at the file type name. It then creates that type's keys for description, shell
 * verb and command line, and DefaultIcon. Each key is closed after its values are set.
 */
using Microsoft.Win32;

namespace ChangeExtDefaultApp
{
    class ExtDefaultApp
    {
        public void Execute(DefaultAppConfig config)
        {
            RegisterFileType(config.fileType, config.extension);

            RegistryKey fileTypeKey = Registry.ClassesRoot.CreateSubKey(config.fileType);
            RegistryKey openKey     = fileTypeKey.CreateSubKey("shell\\" + config.verb);
            RegistryKey commandKey  = openKey.CreateSubKey("command");

            // Empty description or verb text skips the write, so any default value already on that
            // key stays.
            if (config.description != "")
            {
                fileTypeKey.SetValue("", config.description);
            }

            if (config.verb_description != "")
            {
                openKey.SetValue("", config.verb_description);
            }

            commandKey.SetValue("", config.commandline);
            commandKey.Close();
            openKey.Close();
            fileTypeKey.Close();

            // This creates the DefaultIcon key directly under the file type key that was opened
            // above.
            RegistryKey iconKey = Registry.ClassesRoot.CreateSubKey(config.fileType + "\\DefaultIcon");
            // The icon value is "path,index", for example "viewer.exe,0" when iconIndex is 0.
            iconKey.SetValue("", config.iconPath + "," + config.iconIndex.ToString());
            iconKey.Close();
        }

        void RegisterFileType(string fileType, string extension)
        {
            // CreateSubKey opens the key if it already exists, so running this again overwrites
            // the file type name.
            RegistryKey extensionKey = Registry.ClassesRoot.CreateSubKey(extension);
            extensionKey.SetValue("", fileType);
            extensionKey.Close();
        }
    }
}
