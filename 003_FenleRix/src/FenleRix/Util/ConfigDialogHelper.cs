using Calbelia;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace FenleRix.Util
{
    /// <summary>
    /// Texts for the main app's dialogs that can be changed without a new build: DialogStrings.json
    /// beside the program, shaped { "&lt;culture&gt;": { "&lt;key&gt;": "&lt;text&gt;" } }. Without
    /// the file the dialogs keep their built-in texts.
    /// </summary>
    public static class ConfigDialogHelper
    {
        private const string LocalizationFileName = "DialogStrings.json";

        private static JObject _strings;

        public static bool LoadLocalization()
        {
            string path = Path.Combine(SpecialFolder.GetFolderPath(SpecialFolder.SpecialFolderId.CurrentAppLocation), LocalizationFileName);
            try
            {
                _strings = JObject.Parse(File.ReadAllText(path));
                return true;
            }
            catch (Exception e)
            {
                Logger.Instance.LogInfo(String.Format("ConfigDialogHelper: no configurable strings from {0}: {1}", path, e.Message));
                return false;
            }
        }

        /// <summary>
        /// string.Empty when the culture's set lacks the key.
        /// </summary>
        public static string GetString(string key, string cultureCode)
        {
            if (_strings == null || cultureCode == null)
                return string.Empty;
            JToken text = _strings.SelectToken(String.Format("['{0}']['{1}']", cultureCode, key));
            return (text != null) ? (string)text : string.Empty;
        }
    }
}
