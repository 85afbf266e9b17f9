/*
 * Reports finished update patches to a NetUpdate web service over HTTP, at the address from
 * Program.GetNetUpdateServiceAddress. CompressPatches asks the service to compress the patches
 * that have no .rar archive yet in the shared package folder. SaveLastUpdateInformation records
 * each patch's archive name and size as a package and posts it, then uses the package key the
 * service returns to record the update's old and new versions. The manager holds no instance
 * fields, so every caller can share the one instance from Self. The remaining classes are the JSON
 * shapes sent to and read from the service.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using static NetUpdate.MainForm;

namespace NetUpdate
{
    public class NetUpdateServiceManager
    {
        private static NetUpdateServiceManager sm;
        private static object lockMe = new object();

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner one stops two threads that both saw null from creating two instances.
        /// </summary>
        public static NetUpdateServiceManager Self
        {
            get
            {
                if (sm == null)
                {
                    lock (lockMe)
                    {
                        if (sm == null)
                            sm = new NetUpdateServiceManager();
                    }
                }
                return sm;
            }
        }

        /// <summary>
        /// Works in two steps: the publishPackage call must succeed first, because its reply
        /// carries the INCKEYNO that the second record stores as PACKAGEID. A non-success status at
        /// either step ends the method quietly without throwing.
        /// </summary>
        public async Task SaveLastUpdateInformation(List<DorlevelPatch> PatchList, string DorlevelSetVersionBeforeUpdate, string DorlevelSetVersionAfterUpdate, ToolStripLabel lblInfo)
        {

            // Set before the first await, so it runs on the caller's thread.
            lblInfo.Text = "Güncelleme bilgileri kaydediliyor. Lütfen bekleyiniz.";
            var publishPackage = new PublishPackage
            {
                Package = new TBLNETUPDATEPACKAGEModel
                {
                    KAYITTARIHI = DateTime.Now
                },
                Files = new List<TBLNETUPDATEPACKAGETRAModel>()
            };

            // The package folder is looked up relative to the parent of the program folder.
            string serverDirectoryPath = Path.Combine(Utils.GetDorlevelProgramDizin(), "../");

            // Prefers a .rar archive, then a .zip; if neither exists the patch is still listed
            // under its .zip name with size 0, so every patch in PatchList gets exactly one entry.
            foreach (var patch in PatchList)
            {
                var compressedFile = serverDirectoryPath + "Servis/NetUpdateService/NetUpdatePackage/" + patch.PatchShortPath + ".rar";
                if (File.Exists(compressedFile))
                {
                    FileInfo fileInfo = new FileInfo(compressedFile);
                    publishPackage.Files.Add(new TBLNETUPDATEPACKAGETRAModel
                    {
                        FILENAME = fileInfo.Name,
                        FILESIZE = fileInfo.Length
                    });
                }
                else
                {
                    compressedFile = serverDirectoryPath + "Servis/NetUpdateService/NetUpdatePackage/" + patch.PatchShortPath + ".zip";
                    if (File.Exists(compressedFile))
                    {
                        FileInfo fileInfo = new FileInfo(compressedFile);
                        publishPackage.Files.Add(new TBLNETUPDATEPACKAGETRAModel
                        {
                            FILENAME = fileInfo.Name,
                            FILESIZE = fileInfo.Length
                        });
                    }
                    else
                    {
                        publishPackage.Files.Add(new TBLNETUPDATEPACKAGETRAModel
                        {
                            FILENAME = patch.PatchShortPath + ".zip",
                            FILESIZE = 0
                        });
                    }
                }
            }

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    client.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());

                    HttpContent content = new StringContent(JsonConvert.SerializeObject(publishPackage), Encoding.UTF8, "application/json");

                    HttpResponseMessage publishPackageResponse = await client.PostAsync("api/updates/publishPackage", content);

                    if (publishPackageResponse.IsSuccessStatusCode)
                    {
                        // Only INCKEYNO from the reply is used below.
                        var publishedPackage = JsonConvert.DeserializeObject<TBLNETUPDATEPACKAGEModel>(await publishPackageResponse.Content.ReadAsStringAsync());

                        // All three dates take the current time and ISSUCCESS is always true, so
                        // this records a finished, successful update.
                        var serverLastUpdateInfo = new TBLNETUPDATETRAModel
                        {
                            PACKAGEID = publishedPackage.INCKEYNO,
                            REQUESTDATE = DateTime.Now,
                            STARTDATE = DateTime.Now,
                            COMPLETEDATE = DateTime.Now,
                            ISSUCCESS = true,
                            OLDVERSION = DorlevelSetVersionBeforeUpdate,
                            NEWVERSION = DorlevelSetVersionAfterUpdate,
                            SERVIS_GUNCEL = true
                        };

                        content = new StringContent(JsonConvert.SerializeObject(serverLastUpdateInfo), Encoding.UTF8, "application/json");

                        HttpResponseMessage saveServerLastUpdateResponse = await client.PostAsync("api/updates/saveServerLastUpdate", content);
                        if (saveServerLastUpdateResponse.IsSuccessStatusCode)
                        {
                            // The body is read but discarded.
                            await saveServerLastUpdateResponse.Content.ReadAsStringAsync();
                        }

                    }

                }
                catch (HttpRequestException ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Only a patch without a .rar in the package folder is sent; a .zip alone does not count
        /// here. The request carries each patch's full PatchPath rather than its short path, and
        /// when every patch already has a .rar no request is made.
        /// </summary>
        public async Task CompressPatches(List<DorlevelPatch> PatchList)
        {
            LogMe.Add("Güncellemede kullanılan dosyaların sıkıştırılması için NetUpdateServis bağlantısı kuruluyor.", LogType.Info);

            string serverDirectoryPath = Path.Combine(Utils.GetDorlevelProgramDizin(), "../");

            List<string> newPatchList = new List<string>();
            foreach (var patch in PatchList)
            {
                if (!File.Exists(serverDirectoryPath + "Servis/NetUpdateService/NetUpdatePackage/" + patch.PatchShortPath + ".rar"))
                    newPatchList.Add(patch.PatchPath);
            }

            if (newPatchList.Count > 0)
            {
                using (HttpClient client = new HttpClient())
                {
                    try
                    {
                        client.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());


                        HttpContent content = new StringContent(JsonConvert.SerializeObject(newPatchList), Encoding.UTF8, "application/json");

                        HttpResponseMessage response = await client.PostAsync("api/updates/compressUpdatedPatches", content);
                        if (response.IsSuccessStatusCode)
                        {

                            var compressionInitiatedString =await response.Content.ReadAsStringAsync();
                            bool compressionInitiated = false;
                            // TryParse leaves false for any body that is not a bool text, so an
                            // unexpected reply is logged as not started.
                            bool.TryParse(compressionInitiatedString, out compressionInitiated);
                            if (compressionInitiated)
                            {
                                LogMe.Add("Sıkıştırma işlemi NetUpdateServis de başlatıldı.", LogType.Info);
                            }
                            else
                            {
                                LogMe.Add("Sıkıştırma işlemi NetUpdateServis de başlatılamadı.", LogType.Info);
                            }
                        }
                        else
                        {
                            // Error replies are logged at Info level with the body text appended;
                            // nothing is thrown.
                            var message = await response.Content.ReadAsStringAsync();
                            LogMe.Add("Sıkıştırma işlemi NetUpdateServis de başlatılamadı. " + message,LogType.Info);
                        }

                    }
                    catch (HttpRequestException hex)
                    {
                        throw hex;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Request body for publishPackage: one package header plus one file entry per patch.
    /// </summary>
    public class PublishPackage
    {
        public TBLNETUPDATEPACKAGEModel Package { get; set; }
        public List<TBLNETUPDATEPACKAGETRAModel> Files { get; set; }
    }

    public class TBLNETUPDATEPACKAGEModel
    {
        public int INCKEYNO { get; set; }
        public DateTime KAYITTARIHI { get; set; }
    }

    public class TBLNETUPDATEPACKAGETRAModel
    {
        public int INCKEYNO { get; set; }
        public int MAS_INCKEYNO { get; set; }
        public string FILENAME { get; set; }
        public double FILESIZE { get; set; }
    }

    public class TBLNETUPDATETRAModel
    {
        public int INCKEYNO { get; set; }
        public int MAS_INCKEYNO { get; set; }
        public DateTime REQUESTDATE { get; set; }
        public DateTime? STARTDATE { get; set; }
        public DateTime? COMPLETEDATE { get; set; }
        public bool ISSUCCESS { get; set; }
        public string OLDVERSION { get; set; }
        public string NEWVERSION { get; set; }
        public int PACKAGEID { get; set; }
        public bool SERVIS_GUNCEL { get; set; }
    }

    public class ServerLastUpdateInfo
    {
        public TBLNETUPDATETRAModel UpdateTra { get; set; }
        public List<TBLNETUPDATEPACKAGETRAModel> UpdatePackageTraList { get; set; }

        /// <summary>
        /// Starting with an empty list lets HasAnySetFile run on a new instance without a null
        /// check.
        /// </summary>
        public ServerLastUpdateInfo()
        {
            UpdatePackageTraList = new List<TBLNETUPDATEPACKAGETRAModel>();
        }

        /// <summary>
        /// True when at least one file name yields build number 0; names that give -1 never count,
        /// and an empty list returns false.
        /// </summary>
        internal bool HasAnySetFile()
        {
            return UpdatePackageTraList.Any(x=> GetBuildNumber(x.FILENAME) ==0 );
        }

        /// <summary>
        /// Splits the name without its extension on '_'; exactly four parts give the fourth as the
        /// number, and any other count gives -1. For example "a_b_c_0.zip" gives 0 and "a_b.zip"
        /// gives -1. int.Parse throws if the fourth part is not an integer.
        /// </summary>
        private int GetBuildNumber(string fILENAME)
        {
            var fileName = Path.GetFileNameWithoutExtension(fILENAME);
            var parts = fileName.Split('_');
            if (parts.Length == 4)
            {
                return int.Parse(parts[3]);
            }
            else
            {
                return -1;
            }
            
        }
    }
}
