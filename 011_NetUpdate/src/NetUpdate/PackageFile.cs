/*
 * One update package entry, read from the index and then filled in by ListFiles with its parsed
 * version, file list, type and disabled flag.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NetUpdate
{
    class PackageFile
    {
        public bool Selected { get; set; } = false;
        public bool Disabled = false;
        private FileTypes _FileType;
        public string FilePath { get; set; }
        public float FileSizeKB { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string FileVersion { get; set; }
        /// <summary>
        /// Indexed by the FileTypes value, so its order must follow the enum's numbering 0, 1, 2.
        /// </summary>
        private string[] FileTypesStr = new[] { "Set", "Patch", "Set+Patch" };
        public string FileTypeStr { get; set; }
        /// <summary>
        /// Setting the type also updates FileTypeStr, keeping the two in step.
        /// </summary>
        public FileTypes FileType { get { return _FileType;}
            set
            {
                _FileType = value;
                FileTypeStr = FileTypesStr[(int)value];
            }
            }
        public Version VersionInfo;
        public List<string> Files;
        public string DocumentURL;
        public string DocumentURLMessage { get; set; }
    }
}
