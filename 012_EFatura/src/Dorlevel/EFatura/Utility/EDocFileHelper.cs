/*
 * A single shared instance clears the EDocFiles folder under the temp path. It deletes the files
 * directly in that folder, leaves subfolders alone, and does nothing when the folder does not
 * exist.
 */
using System.IO;

namespace Dorlevel.EFatura.Utility
{
    /// <summary>
    /// The folder of the e-documents' temporary files.
    /// </summary>
    public class EDocFileHelper
    {
        public static readonly EDocFileHelper Instance = new EDocFileHelper();

        private string TempFolder
        {
            get { return Path.Combine(Path.GetTempPath(), "EDocFiles"); }
        }

        public void DeleteTempFiles()
        {
            if (!Directory.Exists(TempFolder)) return;
            foreach (var file in Directory.GetFiles(TempFolder))
                File.Delete(file);
        }
    }
}
