/*
 * Data holder for the extension, file type, verb, command and icon settings that
 * ExtDefaultApp.Execute writes.
 */
namespace ChangeExtDefaultApp
{
    class DefaultAppConfig
    {
        public string extension;
        public string commandline;
        public string fileType;
        public string description;
        public string verb;
        public string verb_description;
        public string iconPath;
        public int iconIndex;
    }
}
