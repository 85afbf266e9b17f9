/*
 * Root object of the downloaded package index: a root path plus the package entries.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NetUpdate
{
    class JSONFileStructure
    {
        public String FileRootPath { get; set; }
        public List<PackageFile> Files{ get; set; }

    }
}
