using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Dorlevel.EFatura.Utility
{
    /// <summary>
    /// The zips the services exchange: one XML file each, except the user list.
    /// </summary>
    public static class ZipOperations
    {
        /// <summary>
        /// The content of the zip's first file.
        /// </summary>
        public static byte[] Extract(byte[] zip)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
            using (var entry = archive.Entries.First(e => e.Name.Length > 0).Open())
            using (var content = new MemoryStream())
            {
                entry.CopyTo(content);
                return content.ToArray();
            }
        }

        /// <summary>
        /// Writes zipFile with one entry, named after the zip with the extension ".xml", holding the text.
        /// </summary>
        public static void ZipContent(string xml, string zipFile)
        {
            using (var archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry(Path.GetFileNameWithoutExtension(zipFile) + ".xml").Open(), new UTF8Encoding(false)))
                writer.Write(xml);
        }

        /// <summary>
        /// Extracts every file of the zip into the folder; false when the data is not a zip.
        /// </summary>
        public static bool ExtracttoFile(byte[] zip, string folder)
        {
            try
            {
                using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
                {
                    foreach (var entry in archive.Entries.Where(e => e.Name.Length > 0))
                        entry.ExtractToFile(Path.Combine(folder, entry.Name), true);
                }
                return true;
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }
    }
}
