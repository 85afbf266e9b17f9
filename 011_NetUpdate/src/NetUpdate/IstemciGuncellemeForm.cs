/*
 * Shows the clients known to a central update service in a filterable grid, lets the user tick
 * clients and push an update to them, and then follows each pushed update until it ends. The
 * client list comes from the central service at load, and a 5-second timer then polls every client
 * not yet marked complete. Each poll pings the client's own service, reads its progress and
 * refreshes its record from the central service. Three lists hold the same Client objects: all
 * clients, clients with a sent update, and clients whose update is finished. Membership is checked
 * by reference, so a refreshed record is swapped into every list it appears in. Each grid row
 * mirrors one Client, and its hidden last column holds the object itself so handlers can map rows
 * back to clients.
 */
using Zuby.ADGV;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NetUpdate
{
    public partial class IstemciGuncellemeForm : Form
    {
        /// <summary>
        /// Builds the designer controls and then installs the Turkish labels through a static call
        /// on the grid type.
        /// </summary>
        public IstemciGuncellemeForm()
        {
            InitializeComponent();
            AdvancedDataGridView.SetTranslations(IstemciGuncellemeForm.Translations);   
        }

        /// <summary>
        /// Labels for the grid's sort and filter menus and its custom filter dialog, keyed by the
        /// name of each TranslationKey value as text. The filter description entry keeps the {0}
        /// and {1} placeholders of a format string.
        /// </summary>
        public static Dictionary<string, string> Translations = new Dictionary<string, string>() { {
            AdvancedDataGridView.TranslationKey.ADGVSortDateTimeASC.ToString(),
            "Eskiden Yeniye Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortDateTimeDESC.ToString(),
            "Yeniden Eskiye Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortBoolASC.ToString(),
            "Yanlış/Doğru Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortBoolDESC.ToString(),
            "Doğru/Yanlış Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortNumASC.ToString(),
            "Büyükten Küçüğe Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortNumDESC.ToString(),
            "Küçükten Büyüğe Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortTextASC.ToString(),
            "A'dan Z'ye Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVSortTextDESC.ToString(),
            "Z'den A'ya Sırala"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVAddCustomFilter.ToString(),
            "Özel Bir Filtre Ekle"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVCustomFilter.ToString(),
            "Özel Filtre"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVClearFilter.ToString(),
            "Filtreyi Temizle"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVClearSort.ToString(),
            "Sıralamayı Temizle"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVButtonFilter.ToString(),
            "Filtre"
        }, {
             AdvancedDataGridView.TranslationKey.ADGVButtonUndofilter.ToString(),
            "İptal"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVNodeSelectAll.ToString(),
            "(Tümünü Seç)"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVNodeSelectEmpty.ToString(),
            "(Boşluklar)"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVNodeSelectTrue.ToString(),
            "Doğru"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVNodeSelectFalse.ToString(),
            "Yanlış"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVFilterChecklistDisable.ToString(),
            "Filtre etkin değil"
        }, {
            AdvancedDataGridView.TranslationKey.ADGVEquals.ToString(),
            "eşit"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVDoesNotEqual.ToString(),
                "eşit değil"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVEarlierThan.ToString(),
                "daha önce"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVEarlierThanOrEqualTo.ToString(),
                "daha önce veya eşit"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVLaterThan.ToString(),
                "daha sonra"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVLaterThanOrEqualTo.ToString(),
                "daha sonra veya eşit"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVBetween.ToString(),
                "arasında"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVGreaterThan.ToString(),
                "daha büyük"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVGreaterThanOrEqualTo.ToString(),
                "büyük eşit"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVLessThan.ToString(),
                "daha küçük"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVLessThanOrEqualTo.ToString(),
                "küçük eşit"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVBeginsWith.ToString(),
                "ile başlayan"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVDoesNotBeginWith.ToString(),
                "ile başlamayan"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVEndsWith.ToString(),
                "ile biten"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVDoesNotEndWith.ToString(),
                "ile bitmeyen"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVContains.ToString(),
                "içerir"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVDoesNotContain.ToString(),
                "içermez"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVInvalidValue.ToString(),
                "Geçersiz Değer"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVFilterStringDescription.ToString(),
                "Şu değeri göster {0} \"{1}\""
        }, {
                AdvancedDataGridView.TranslationKey.ADGVFormTitle.ToString(),
                "Özel Filtre"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVLabelColumnNameText.ToString(),
                "Şu değeri göster"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVLabelAnd.ToString(),
                "Ve"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVButtonOk.ToString(),
                "Tamam"
        }, {
                AdvancedDataGridView.TranslationKey.ADGVButtonCancel.ToString(),
                "İptal"
        } };

        /// <summary>
        /// Kind of a client record. The Server entry is the reference: its VERSIYON decides which
        /// clients count as up to date in the caption, Select All never ticks it, and the exclude
        /// and include items are disabled for it. Only ClientNetwork clients go through the package
        /// check before a push.
        /// </summary>
        public enum LoadedType
        {
            Server = 0,
            ClientNetwork = 1,
            ClientLocal = 2
        }

        /// <summary>
        /// Reply of the central service's server status call. The explicit numbers matter because
        /// JSON numbers are mapped onto enum values by number.
        /// </summary>
        public enum NetUpdateServerServiceStatus
        {
            Idle = 0,
            CompressingFiles = 1
        }

        /// <summary>
        /// Progress stage reported by a client's own service and matched by number when read from
        /// JSON. DoneWithSuccess ends polling for that client once the central transaction is read,
        /// and DoneWithError is also set locally when an offline client's pending update is judged
        /// finished with an error.
        /// </summary>
        public enum NetUpdateStatus
        {
            Logout = 0,
            FilesDownloading = 1,
            FilesExtracting = 2,
            FilesUpdating = 3,
            FilesRegistration = 4,
            TempFilesCleaning = 5,
            DoneWithSuccess = 6,
            DoneWithError = 7,
            Idle = 8,
            ShortcutsUpdating = 9,
        }

        /// <summary>
        /// Body of a client service's update status reply; its three values are copied straight
        /// onto the Client row.
        /// </summary>
        public class UpdateStatusInfo
        {
            public NetUpdateStatus UpdateStatus { get; set; }
            public string FriendlyMessage { get; set; }
            public double Progress { get; set; }
        }

        /// <summary>
        /// Body the central service returns with a 500 status; only ExceptionMessage is shown to
        /// the user.
        /// </summary>
        public class ErrorResponse
        {
            public string Message { get; set; }
            public string ExceptionMessage { get; set; }
            public string ExceptionType { get; set; }
            public string StackTrace { get; set; }
        }

        /// <summary>
        /// One client record as sent by the central service, extended with fields this form keeps
        /// for display. Properties carrying a GridColInfo attribute with Visible set become grid
        /// columns in the order TypeDescriptor lists them, and the attribute title is the column
        /// name the handlers look up.
        /// </summary>
        public class Client
        {
            /// <summary>
            /// Records start as Idle with the ready text; records read from JSON pass through this
            /// constructor too before their own fields are set.
            /// </summary>
            public Client()
            {
                UpdateStatus = NetUpdateStatus.Idle;
                GUNCELLEMEDURUMU = "Hazır";
            }

            /// <summary>
            /// Backing field for the checkbox; in the shown code it is written only through SECIM,
            /// so the exclusion rule always applies.
            /// </summary>
            private bool fSecim;
            [GridColInfo("Seçim", typeof(bool), true, 60, false)]
            public bool SECIM
            {
                get => fSecim;
                // An excluded client can never be ticked: any value is stored as false while HARIC
                // is true. Clearing HARIC later does not bring back an earlier tick.
                set
                {
                    if (HARIC)
                        fSecim = false;
                    else
                        fSecim = value;
                }
            }
            /// <summary>
            /// Key of the client in the central service; used to match records across the three
            /// lists and the grid rows, and sent in the detail, exclusion and send calls.
            /// </summary>
            public int INCKEYNO { get; set; }
            [GridColInfo("Bilgisayar Adı", typeof(string), true, 120, true)]
            public string PCADI { get; set; }
            [GridColInfo("IP Adresi", typeof(string), true, 100, true)]
            public string IP { get; set; }
            /// <summary>
            /// Base address of the client's own service, used for its ping and status calls.
            /// </summary>
            public string SERVIS_ADRES { get; set; }
            [GridColInfo("Sürüm", typeof(string), true, 75, true)]
            public string VERSIYON { get; set; }
            [GridColInfo("Son İşlem Zamanı", typeof(DateTime), true, 125, true)]
            public DateTime? SONGUNCELLEMETARIHI { get; set; }
            /// <summary>
            /// Transaction number of the client's last recorded update; the failure form opens with
            /// it, and the offline check compares it with the pending transaction.
            /// </summary>
            public int? SONGUNCELLEMETRAID { get; set; }            
            public bool? SONGUNCELLEMEISSUCCESS { get; set; }
            [GridColInfo("Son İşlem Sonucu", typeof(string), true, 210, true)]
            public string SONGUNCELLEMEDURUMU
            {
                // Turns the nullable result into text: no value gives an empty cell, false gives
                // "Hatalı" and true gives "Başarılı".
                get
                {
                    if (!SONGUNCELLEMEISSUCCESS.HasValue)
                        return "";

                    return !SONGUNCELLEMEISSUCCESS.Value ? ("Hatalı") : "Başarılı";
                }
            }
            public DateTime? KAYITTARIHI { get; set; }
            public DateTime? DUZELTMETARIHI { get; set; }
            [GridColInfo("Tip", typeof(string), true, 75, true)]
            public LoadedType TIP { get; set; }
            /// <summary>
            /// Excluded from updates: the row is greyed, ticking and cell editing are blocked, and
            /// the context menu offers the include item instead.
            /// </summary>
            public bool HARIC { get; set; }
            /// <summary>
            /// "Evet" or "Hayır" after each poll, depending on whether the client's ping returned
            /// true.
            /// </summary>
            [GridColInfo("Online", typeof(string), true, 60, true)]
            public string ONLINE { get; set; }
            // Net Update Info
            public int? TRA_INCKEYNO { get; set; }
            /// <summary>
            /// Together with STARTDATE and COMPLETEDATE this gives the stage: a request date
            /// without a completion date means pending, and a start date as well means running.
            /// </summary>
            [GridColInfo("Gönderim Zamanı", typeof(DateTime), true, 125, true)]
            public DateTime? REQUESTDATE { get; set; }
            [GridColInfo("Başlangıç Zamanı", typeof(DateTime), true, 125, true)]
            public DateTime? STARTDATE { get; set; }
            public DateTime? COMPLETEDATE { get; set; }
            /// <summary>
            /// A completion date with this set to true marks a successful finish, which moves the
            /// client to the completed list.
            /// </summary>
            public bool? ISSUCCESS { get; set; }
            public string OLDVERSION { get; set; }
            public string NEWVERSION { get; set; }
            public int? PACKAGEID { get; set; }
            public bool? SERVIS_GUNCEL { get; set; }
            private string fGUNCELLEMEDURUMU;
            [GridColInfo("Güncelleme Durumu", typeof(string), true, 210, true)]
            public string GUNCELLEMEDURUMU
            {
                // While a request exists but has not started, a fixed waiting text replaces the
                // stored text, so a client shows it as soon as a send sets REQUESTDATE.
                get
                {
                    if (REQUESTDATE.HasValue && !STARTDATE.HasValue)
                        return "Güncelleme gönderildi ve başlaması bekleniyor";
                    return fGUNCELLEMEDURUMU;
                }
                set => fGUNCELLEMEDURUMU = value;
            }
            [GridColInfo("Güncelleme Yüzdesi", typeof(double), true, 130, true)]
            public double GUNCELLEMEYUZDESI { get; set; }
            /// <summary>
            /// Last stage read from the client's service; here it is only compared with
            /// DoneWithSuccess.
            /// </summary>
            public NetUpdateStatus UpdateStatus { get; set; }
        }

        /// <summary>
        /// Every row shown, server included. It becomes null when the load fails, and then the grid
        /// stays empty and no polling starts.
        /// </summary>
        List<Client> _clientsList = new List<Client>();
        /// <summary>
        /// Clients whose update was sent, either in this session or found pending at load; a ticked
        /// client already here is not sent again.
        /// </summary>
        List<Client> _updatingClients = new List<Client>();
        /// <summary>
        /// Clients whose update is finished. The poll skips them, so their rows, the Online column
        /// included, keep their last values.
        /// </summary>
        List<Client> _completedClients = new List<Client>();

        /// <summary>
        /// The grid's data source. Each row's "_data" column holds its Client object; the load
        /// hides it as the grid's last column.
        /// </summary>
        DataTable _clientsGridDT;

        private async void btnGuncelle_Click(object sender, EventArgs e)
        {
            // Nothing is sent while the central service is compressing files or cannot be reached;
            // that check shows its own message.
            if (!await CheckServerNetUpdateServiceStatus())
                return;

            // The timer is stopped during the push so polls do not run against lists while they
            // are being changed. It is started again once the push ends, whether or not it
            // succeeded.
            checkClientsStatusTimer.Stop();

            try
            {
                // Failures from the push arrive here as exceptions whose message is shown,
                // including the select-clients case raised when every ticked client was filtered
                // out.
                await SeciliClientlariGuncelle();

                checkClientsStatusTimer.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                checkClientsStatusTimer.Start();
            }
        }

        /// <summary>
        /// Returns true only when the central service answers with a success code and a status
        /// other than CompressingFiles. A non-success code gives false with no message, and a
        /// failed request shows an unreachable message and gives false.
        /// </summary>
        private async Task<bool> CheckServerNetUpdateServiceStatus()
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());

                    HttpResponseMessage response = await httpClient.GetAsync("api/updates/serverServiceStatus");
                    if (response.IsSuccessStatusCode)
                    {
                        var responseBody = await response.Content.ReadAsStringAsync();

                        // The body is read as a JSON enum value.
                        var status = (NetUpdateServerServiceStatus)JsonConvert.DeserializeObject(responseBody, typeof(NetUpdateServerServiceStatus));

                        if (status == NetUpdateServerServiceStatus.CompressingFiles)
                        {
                            MessageBox.Show("Güncelleme dosyalarının yedeklenmesi devam etmektedir. Lütfen bir süre sonra tekrar deneyiniz.");
                            return false;
                        }

                        return true;
                    }

                    return false;
                }
            }
            catch(Exception)
            {
                MessageBox.Show("Dorlevel Update Servisine erişilemedi.");
                return false;
            }
            
        }

        /// <summary>
        /// Starts a status poll for every client not in the completed list and returns without
        /// waiting for them. Each poll resumes on the UI thread after its requests, so several can
        /// be in flight at once, and a tick can start a client's poll while an earlier one is still
        /// running.
        /// </summary>
        private async Task UpdateClientsStatus()
        {
            // Completion is checked by reference, so the client's current object must be the one
            // in _completedClients; GetUpdateStatus keeps that true by swapping refreshed records
            // into every list.
            List<Client> notCompletedClients = _clientsList.Where(x => !_completedClients.Contains(x)).ToList();
            foreach (Client cntClient in notCompletedClients)
            {
                GetUpdateStatus(cntClient);
            }
        }

        private async void IstemciGuncellemeForm_Load(object sender, EventArgs e)
        {
            // If the list is null, because of an error code or a failed request, the grid setup,
            // the first poll and the timer are skipped and only the caption is set.
            List<Client> clientList = await GetClients();
            _clientsList = clientList;

            if (_clientsList != null)
            {
                _clientsGridDT = _clientsList.ToDataTable();

                clientsGridView.DataSource = _clientsGridDT;
                // Hides the "_data" column that carries each row's Client object.
                clientsGridView.Columns[clientsGridView.ColumnCount - 1].Visible = false;

                // The first poll runs at once instead of waiting 5 seconds for the first tick; it
                // is not awaited.
                UpdateClientsStatus();

                checkClientsStatusTimer.Start();

                clientsGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                clientsGridView.WidthToDataGridView<Client>();
            }

            RefreshFormCaption();
        }

        /// <summary>
        /// Counts non-server clients whose VERSIYON equals the first Server entry's. For 10 clients
        /// of which 7 match, the caption reads "İstemci Güncelleme [Güncel İstemci: 7/10]". Without
        /// a server entry or without a list, the plain title is shown.
        /// </summary>
        private void RefreshFormCaption()
        {
            if (_clientsList != null)
            {
                int allClients = _clientsList.Count(x => x.TIP != LoadedType.Server);

                Client serverMas = _clientsList.FirstOrDefault(x => x.TIP == LoadedType.Server);
                if (serverMas != null)
                {
                    int guncelIstemciler = _clientsList.Count(x => x.TIP != LoadedType.Server && x.VERSIYON == serverMas.VERSIYON);

                    Text = "İstemci Güncelleme [" + string.Format("Güncel İstemci: {0}/{1}]", guncelIstemciler, allClients);
                }
                else
                {
                    Text = "İstemci Güncelleme";
                }
            }
            else
            {
                Text = "İstemci Güncelleme";
            }
        }

        /// <summary>
        /// Excludes the selected client: sets the flag, clears its tick, redraws the row and then
        /// tells the central service. The row changes before the post, so it shows the new state
        /// whatever the service replies.
        /// </summary>
        private void toolStripGuncelHaric_Click(object sender, EventArgs e)
        {
            Client selectedClient = GetSelectedClient();
            if (selectedClient == null)
                return;
            selectedClient.HARIC = true;

            selectedClient.SECIM = false;
            RefreshGridData(selectedClient);

            PostHaricTut(selectedClient, true);
        }

        /// <summary>
        /// Includes the selected client again; its tick stays cleared until the user sets it.
        /// </summary>
        private void toolStripGuncelDahil_Click(object sender, EventArgs e)
        {
            Client selectedClient = GetSelectedClient();
            if (selectedClient == null)
                return;
            selectedClient.HARIC = false;
            RefreshGridData(selectedClient);

            PostHaricTut(selectedClient, false);
        }

        /// <summary>
        /// Async void: a failure cannot reach a caller, so it is shown to the user here.
        /// </summary>
        private async void PostHaricTut(Client selectedClient, bool HaricValue)
        {
            HttpClient client = new HttpClient();

            // Body sent to the service: the client's key and the new exclusion value.
            var prm1 = new
            {
                INCKEYNO = selectedClient.INCKEYNO,
                HaricValue = HaricValue,
            };

            try
            {
                var json = JsonConvert.SerializeObject(prm1);
                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    // The address is the service base with the path appended as text, not resolved
                    // through a BaseAddress.
                    var url = Program.GetNetUpdateServiceAddress() + "/api/updates/updateHaric";

                    var result = await client.PostAsync(url, content);

                    string responseStr = await result.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Ticks every client that is neither excluded nor the server, rewriting each row. The grid
        /// is disabled during the loop and enabled after it.
        /// </summary>
        private void toolStripMenuTumunuSec_Click(object sender, EventArgs e)
        {
            clientsGridView.Enabled = false;

            foreach (Client client in _clientsList)
            {
                if (!client.HARIC)
                {
                    if (client.TIP != LoadedType.Server)
                    {
                        client.SECIM = true;
                        RefreshGridData(client);
                    }
                }
            }

            clientsGridView.Enabled = true;
        }

        /// <summary>
        /// Clears every tick, the server row included.
        /// </summary>
        private void toolStripMenuTumunuKaldir_Click(object sender, EventArgs e)
        {
            clientsGridView.Enabled = false;
            foreach (Client client in _clientsList)
            {
                client.SECIM = false;
                RefreshGridData(client);
            }

            clientsGridView.Enabled = true;
        }

        /// <summary>
        /// Fetches all clients from the central service. It returns null on an error code, or on a
        /// failed request after showing a message. Clients with a request but no completion come
        /// back ticked and are added to _updatingClients, so they are polled as pending and are not
        /// sent again.
        /// </summary>
        private async Task<List<Client>> GetClients()
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());

                    HttpResponseMessage response = await httpClient.GetAsync("api/clients/getclients");
                    if (response.IsSuccessStatusCode)
                    {
                        var responseBody = await response.Content.ReadAsStringAsync();

                        var respList = (List<Client>)JsonConvert.DeserializeObject(responseBody, typeof(List<Client>));

                        // Ticked means requested and not completed. This runs after
                        // deserialization has set HARIC, so the SECIM setter keeps excluded
                        // clients unticked.
                        respList.ForEach(x => x.SECIM = x.REQUESTDATE != null && x.COMPLETEDATE == null);
                        _updatingClients.AddRange(respList.Where(c => c.SECIM));

                        return respList;
                    }

                    return null;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Dorlevel Update Servisine erişilemedi.");
                return null;
            }
            
        }

        /// <summary>
        /// Refreshes one client in four steps: ping its own service, read its progress if an update
        /// is pending, reload its record from the central service, and decide whether the update
        /// has ended. Every error is swallowed, so a failed poll ends silently and the next tick
        /// tries again.
        /// </summary>
        private async void GetUpdateStatus(Client client)
        {
            try
            {
                UpdateStatusInfo usi = null;
                bool pingSuccess = false;
                // These flags and the transaction number are taken before the record is refreshed,
                // so the later steps judge by the state the client had when the poll began, even
                // after client points to the new object.
                bool hasNotCompletedUpdate = client.REQUESTDATE.HasValue && !client.COMPLETEDATE.HasValue;
                bool hasStartedAndNotCompletedUpdate = hasNotCompletedUpdate && client.STARTDATE != null;
                int? tmpClientTraInckeyno = client.TRA_INCKEYNO;

                // Update Statü Alma
                try
                {
                    // Ping with a 3-second timeout. The reply body must parse as true; any other
                    // body, an error code or a failed request leaves pingSuccess false and the
                    // client counted offline.
                    using (HttpClient httpUpdateClient = new HttpClient())
                    {
                        httpUpdateClient.BaseAddress = new Uri(client.SERVIS_ADRES);
                        httpUpdateClient.Timeout = TimeSpan.FromSeconds(3);

                        HttpResponseMessage response = await httpUpdateClient.GetAsync("api/ping");
                        if (response.IsSuccessStatusCode)
                        {
                            var responseBody = await response.Content.ReadAsStringAsync();

                            bool.TryParse(responseBody, out pingSuccess);

                            // Progress is only asked for when the client answers and has a pending
                            // update.
                            if (pingSuccess && hasNotCompletedUpdate)
                            {
                                response = await httpUpdateClient.GetAsync("api/updates/status");
                                if (response.IsSuccessStatusCode)
                                {
                                    responseBody = await response.Content.ReadAsStringAsync();

                                    usi = (UpdateStatusInfo)JsonConvert.DeserializeObject(responseBody, typeof(UpdateStatusInfo));
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }

                

                // Net Update sunucusundan istemcinin son bilgisi alınıyor.
                if (hasNotCompletedUpdate)
                {
                    // The central record is reloaded only for pending updates, with a 5-second
                    // timeout; other clients only get their Online value refreshed.
                    using (HttpClient httpNetUpdateClient = new HttpClient())
                    {
                        httpNetUpdateClient.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());

                        httpNetUpdateClient.Timeout = TimeSpan.FromSeconds(5);
                        
                        HttpResponseMessage response = await httpNetUpdateClient.GetAsync("api/clients/getClientDetail/" + client.INCKEYNO.ToString());
                        if (response.IsSuccessStatusCode)
                        {
                            var responseBody = await response.Content.ReadAsStringAsync();

                            var updatedClient = (Client)JsonConvert.DeserializeObject(responseBody, typeof(Client));
                            // The tick is carried over onto the fetched copy and still passes
                            // through the exclusion rule.
                            updatedClient.SECIM = client.SECIM;

                            // The fetched record replaces the old object in all three lists, so
                            // reference checks elsewhere keep finding it; from here on client
                            // means the new object.
                            RefreshClientOnList(_updatingClients, client, updatedClient);
                            RefreshClientOnList(_clientsList, client, updatedClient);
                            RefreshClientOnList(_completedClients, client, updatedClient);

                            client = updatedClient;

                            // The row still holds the old object, so it is found by INCKEYNO and
                            // its "_data" cell is pointed at the new one.
                            _clientsGridDT.AsEnumerable().SingleOrDefault(r => r.Field<Client>("_data").INCKEYNO == client.INCKEYNO).SetField("_data", client);
                        }

                        // Progress from the client's service overrides the central record's text
                        // and percent. On DoneWithSuccess the request and start dates are read
                        // back from the transaction saved at the start, and the client is marked
                        // complete, which ends its polling.
                        if (usi != null)
                        {
                            client.UpdateStatus = usi.UpdateStatus;
                            client.GUNCELLEMEDURUMU = usi.FriendlyMessage;
                            client.GUNCELLEMEYUZDESI = usi.Progress;

                            if (client.UpdateStatus == NetUpdateStatus.DoneWithSuccess)
                            {
                                response = await httpNetUpdateClient.GetAsync("api/updates/getUpdateTra/" + tmpClientTraInckeyno.ToString());
                                if (response.IsSuccessStatusCode)
                                {
                                    var responseBody = await response.Content.ReadAsStringAsync();
                                    var traModel = (TBLNETUPDATETRAModel)JsonConvert.DeserializeObject(responseBody, typeof(TBLNETUPDATETRAModel));

                                    client.REQUESTDATE = traModel.REQUESTDATE;
                                    client.STARTDATE = traModel.STARTDATE;

                                    if (!_completedClients.Contains(client))
                                        _completedClients.Add(client);
                                }
                            }
                        }
                        // Update, Istemcide bittiği halde Update sunucusu güncellenmediği vaka (Örnek USBden kurup sırf veri tabı update edenler için)
                        // Update tamamlandığında USB den istemciye güncellenen Update Sunucu'ya gitmiyor doğal olarak programda hata var ama önlem alındı
                        else if (!pingSuccess && hasStartedAndNotCompletedUpdate)
                        {
                            // Reached when no progress was read, the client did not answer, and
                            // its update had started without completing. If the record is not
                            // marked successful, a transaction number exists, and the client's
                            // last recorded transaction is that same one, the update is taken as
                            // finished with an error at 100 percent and marked complete.
                            if (!client.ISSUCCESS.GetValueOrDefault(false) && tmpClientTraInckeyno.HasValue)
                            {
                                if (client.SONGUNCELLEMETRAID == tmpClientTraInckeyno)
                                {
                                    response = await httpNetUpdateClient.GetAsync("api/updates/getUpdateTra/" + tmpClientTraInckeyno.ToString());
                                    if (response.IsSuccessStatusCode)
                                    {
                                        var responseBody = await response.Content.ReadAsStringAsync();

                                        var traModel = (TBLNETUPDATETRAModel)JsonConvert.DeserializeObject(responseBody, typeof(TBLNETUPDATETRAModel));

                                        client.REQUESTDATE = traModel.REQUESTDATE;
                                        client.STARTDATE = traModel.STARTDATE;
                                        client.UpdateStatus = NetUpdateStatus.DoneWithError;
                                        client.GUNCELLEMEDURUMU = "Güncelleme işlemi hata ile tamamlanmıştır";
                                        client.GUNCELLEMEYUZDESI = 100;

                                        if (!_completedClients.Contains(client))
                                            _completedClients.Add(client);
                                    }
                                }
                            }
                        }

                        // Goncelleme işleminin bittiğine dair flag
                        if (client.COMPLETEDATE.HasValue)
                        {
                            // A completion date with success also marks the client complete, which
                            // covers updates that finished without progress being read.
                            if (client.ISSUCCESS.GetValueOrDefault(false))
                            {
                                if (!_completedClients.Contains(client))
                                    _completedClients.Add(client);
                            }
                        }
                    }
                }

                // Online is set for every polled client, pending or not, and RefreshGridData then
                // shows it.
                client.ONLINE = pingSuccess ? "Evet" : "Hayır";

                RefreshGridData(client);
                RefreshFormCaption();
                RefreshUpdatingStatus();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Puts updatedClient into the slot of the first entry with the same INCKEYNO; a list
        /// without that key is left unchanged.
        /// </summary>
        private void RefreshClientOnList(List<Client> clientList, Client client, Client updatedClient)
        {
            Client clnt = clientList.FirstOrDefault(x => x.INCKEYNO == client.INCKEYNO);

            if (clnt != null)
            {
                int clientIndex = clientList.IndexOf(clnt);

                if (clientIndex > -1)
                {
                    clientList[clientIndex] = updatedClient;
                }
            }
        }

        /// <summary>
        /// Writes the text to the status label, followed in brackets by the current time in the
        /// culture's short date and long time patterns.
        /// </summary>
        private void SetUpdatingStatus(string status)
        {
            var dateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            lblStatus.Text = status + " [" + DateTime.Now.ToString(dateFormat) + "]";
        }

        /// <summary>
        /// Copies the client's visible property values into its row. All columns are unlocked first
        /// and the attribute read-only flags put back at the end, because a DataTable refuses
        /// writes to a read-only column. The row is found by reference, so a client that is not the
        /// row's "_data" value is not written.
        /// </summary>
        private void RefreshGridData(Client client)
        {
            ChangeColumnsReadOnly(false);
            DataRow crRow = _clientsGridDT.AsEnumerable().SingleOrDefault(r => r.Field<Client>("_data") == client);

            var properties = TypeDescriptor.GetProperties(typeof(Client));
            List<int> visibleColumnIndexes = new List<int>();

            //Burada visible kontrolü yaptık index ataması yapabilmek için
            for (int j = 0; j < properties.Count; j++)
            {
                foreach (Attribute attribute in properties[j].Attributes)
                {
                    GridColInfo gridColumnInfo = attribute as GridColInfo;
                    if (gridColumnInfo != null && gridColumnInfo.Visible)
                    {
                        visibleColumnIndexes.Add(j);
                    }
                }
            }

            if (crRow != null)
            {
                for (int i = 0; i < visibleColumnIndexes.Count; i++)
                {
                    object val = properties[visibleColumnIndexes[i]].GetValue(client);
                    // Null values are written as DBNull, the DataTable's empty value.
                    if (val != null)
                        crRow[i] = val;
                    else
                        crRow[i] = DBNull.Value;
                }
                crRow[visibleColumnIndexes.Count] = client; // add the main obj (_data) to the last index
            }
            ChangeColumnsReadOnly(true);
        }

        /// <summary>
        /// Returns the Client in the "_data" cell of the first selected row, or null when nothing
        /// is selected.
        /// </summary>
        private Client GetSelectedClient()
        {
            if (clientsGridView.SelectedRows.Count > 0)
            {
                return (Client)clientsGridView.SelectedRows[0].Cells["_data"].Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Shows only the item that fits: include for an excluded client, exclude otherwise. With
        /// no row selected the items keep their last visibility.
        /// </summary>
        private void contextMenuStripRightClick_Opening(object sender, CancelEventArgs e)
        {
            Client selectedClient = GetSelectedClient();

            if (selectedClient != null)
            {
                toolStripGuncelDahil.Visible = selectedClient.HARIC;
                toolStripGuncelHaric.Visible = !selectedClient.HARIC;
            }
        }

        /// <summary>
        /// Opens the history form modelessly. With a row selected it is given that client's PC
        /// name; otherwise no name is set.
        /// </summary>
        private void toolStripMenuItemguncellemeGecmisi_Click(object sender, EventArgs e)
        {
            GuncellemeGecmisiForm frm = new GuncellemeGecmisiForm();

            Client selectedClient = GetSelectedClient();

            if (selectedClient!=null)
            {
                frm.ClientPcName = selectedClient.PCADI;
            }


            frm.Show();
        }

        /// <summary>
        /// Sends an update to every ticked client not already in _updatingClients. If any
        /// ClientNetwork client is among them, the central service is first asked for its last
        /// update info; when that has no set file, those clients are dropped with a message, and if
        /// none remain the call throws. A failed info request also throws, before any list has been
        /// changed.
        /// </summary>
        private async Task SeciliClientlariGuncelle()
        {
            // Membership in _updatingClients is checked by reference.
            List<Client> selectedAndNotInUpdatingList = _clientsList.Where(c => c.SECIM && !_updatingClients.Contains(c)).ToList();
            if (selectedAndNotInUpdatingList != null && selectedAndNotInUpdatingList.Count>0)
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    List<Client> selectedNotInUpdatingAndClientNetworkList = selectedAndNotInUpdatingList.Where(x => x.TIP == LoadedType.ClientNetwork).ToList();
                    if (selectedNotInUpdatingAndClientNetworkList != null && selectedNotInUpdatingAndClientNetworkList.Count > 0)
                    {
                        try
                        {
                            var url = Program.GetNetUpdateServiceAddress() + "/api/updates/serverLastUpdateInfo";
                            HttpResponseMessage result = await httpClient.GetAsync(url);
                            if (result.IsSuccessStatusCode)
                            {
                                var responseBody = await result.Content.ReadAsStringAsync();

                                var serverLastUpdateInfo = (ServerLastUpdateInfo)JsonConvert.DeserializeObject(responseBody, typeof(ServerLastUpdateInfo));

                                if (!serverLastUpdateInfo.HasAnySetFile())
                                {
                                    foreach (var clnt in selectedNotInUpdatingAndClientNetworkList)
                                    {
                                        selectedAndNotInUpdatingList.Remove(clnt);
                                    }

                                    MessageBox.Show("ClientNetwork tipindeki istemcilere ana sürüme ait güncelleme paketleri gönderilebilir. Patch için güncelleme paketleri tek başına gönderilemez.");

                                    // The same prompt as for an empty selection, but it reaches
                                    // the user through the caller's catch.
                                    if (selectedAndNotInUpdatingList.Count == 0)
                                        throw new Exception("Lütfen güncelleme yapmak istediğiniz istemcileri seçiniz.");
                                }
                            }
                            else
                            {
                                // A 500 reply carries an ErrorResponse whose ExceptionMessage
                                // becomes the thrown message; any other code uses the raw body.
                                if (result.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                                {
                                    var str = await result.Content.ReadAsStringAsync();
                                    var errorModel = (ErrorResponse)JsonConvert.DeserializeObject(str, typeof(ErrorResponse));

                                    throw new Exception(errorModel.ExceptionMessage);
                                }
                                else
                                {
                                    throw new Exception(await result.Content.ReadAsStringAsync());
                                }
                            }
                        }
                        catch (HttpRequestException ex)
                        {
                            throw ex;
                        }
                    }

                    // Clients are marked as updating before the send request. If the send fails
                    // they are taken out of the list again, so a later press retries them.
                    _updatingClients.AddRange(selectedAndNotInUpdatingList);

                    // The send body is a JSON array of objects holding each client's key as inckey
                    // and its IP as ip.
                    var list = selectedAndNotInUpdatingList.Select(c => new { inckey = c.INCKEYNO, ip = c.IP }).ToList();

                    // The label is refreshed before sending, so it already counts the new clients;
                    // on failure it is refreshed again after they are removed.
                    RefreshUpdatingStatus();

                    var json = JsonConvert.SerializeObject(list);
                    var url2 = Program.GetNetUpdateServiceAddress() + "/api/updates/sendUpdates";

                    try
                    {
                        HttpResponseMessage result = await httpClient.PostAsync(url2, new StringContent(json, Encoding.UTF8, "application/json"));
                        if (result.IsSuccessStatusCode)
                        {
                            var str = await result.Content.ReadAsStringAsync();

                            // On success each sent client gets the local current time as its
                            // request date and cleared start and completion dates. Its status
                            // column then reads as waiting to start, and the poll treats it as
                            // pending.
                            foreach (var clnt in selectedAndNotInUpdatingList)
                            {
                                clnt.REQUESTDATE = DateTime.Now;
                                clnt.STARTDATE = null;
                                clnt.COMPLETEDATE = null;
                                RefreshGridData(clnt);
                            }
                        }
                        else
                        {
                            if (result.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                            {
                                var str = await result.Content.ReadAsStringAsync();
                                var errorModel = (ErrorResponse)JsonConvert.DeserializeObject(str, typeof(ErrorResponse));

                                throw new Exception(errorModel.ExceptionMessage);
                            }
                            else
                            {
                                throw new Exception(await result.Content.ReadAsStringAsync());
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Removal matches by INCKEYNO rather than by reference.
                        _updatingClients.RemoveAll(c => selectedAndNotInUpdatingList.Any(s => s.INCKEYNO == c.INCKEYNO));
                        RefreshUpdatingStatus();
                        throw;
                    }
                }
            }
            else
            {
                MessageBox.Show("Lütfen güncelleme yapmak istediğiniz istemcileri seçiniz.");
            }
        }

        /// <summary>
        /// Sets the status label from _updatingClients. Started counts requested clients with a
        /// start date, less all completed clients; waiting counts requested clients without a
        /// completion date. With 5 updating clients, 3 of them started and 1 completed, it shows "2
        /// istemci güncelleniyor". With none started and some waiting, it reports that started
        /// updates finished when any are complete, or that some have not started. If both counts
        /// are zero, the label is left as it was; with no updating clients it asks for a selection.
        /// </summary>
        private void RefreshUpdatingStatus()
        {
            if (_updatingClients.Count>0)
            {
                int waitingClientsCount = _updatingClients.Count(x => x.REQUESTDATE != null && x.COMPLETEDATE == null);
                int startedClientsCount = _updatingClients.Count(x => x.REQUESTDATE != null && x.STARTDATE != null) - _completedClients.Count;
                if (startedClientsCount > 0)
                {
                    SetUpdatingStatus(startedClientsCount.ToString() + " istemci güncelleniyor");
                }
                else
                {
                    if (waitingClientsCount > 0)
                    {
                        if (_completedClients.Count > 0)
                            SetUpdatingStatus("Başlayan güncellemeler tamamlandı");
                        else
                            SetUpdatingStatus("Henüz başlamamış güncellemeler mevcut");
                    }
                }
            }
            else
            {
                SetUpdatingStatus("Lütfen güncellemek istediğiniz istemcileri seçiniz");
            }
        }

        /// <summary>
        /// Fires every 5 seconds, as set in the designer, from load onward; it is stopped only
        /// while a push is running.
        /// </summary>
        private void checkClientsStatusTimer_Tick(object sender, EventArgs e)
        {
            UpdateClientsStatus();
        }

        /// <summary>
        /// On every cell paint, excluded rows are greyed and others set to white, so a change to
        /// HARIC shows once the row is redrawn. In the last-result column a failed result is drawn
        /// red and underlined, marking the cells that open the error form on click.
        /// </summary>
        private void clientsGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            object dataCell = clientsGridView.Rows[e.RowIndex].Cells["_data"].Value;
            if (dataCell != null)
            {
                Client crClnt = (Client)dataCell;

                // Eğer istemci hariç tutulmuşsa
                if (crClnt.HARIC)
                {
                    clientsGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Gray;
                }
                else
                {
                    clientsGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                }

                if (clientsGridView.Columns[e.ColumnIndex].Name == "Son İşlem Sonucu")
                {
                    if (crClnt.SONGUNCELLEMEISSUCCESS == false)
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Underline);
                    }
                }
            }
        }

        /// <summary>
        /// A right-click on a data row selects that row alone, so the menu handlers act on it
        /// through GetSelectedClient. Exclude and include are disabled for the server row. On a
        /// header cell the selection is cleared and the menu is still attached.
        /// </summary>
        private void clientsGridView_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            int rowIndex = e.RowIndex;
            clientsGridView.ClearSelection();

            if (e.RowIndex != -1)
            {
                clientsGridView.Rows[rowIndex].Selected = true;

                Client client = GetSelectedClient();
                if (client.TIP == LoadedType.Server)
                {
                    toolStripGuncelHaric.Enabled = false;
                    toolStripGuncelDahil.Enabled = false;
                }
                else
                {
                    toolStripGuncelHaric.Enabled = true;
                    toolStripGuncelDahil.Enabled = true;
                }
            }

            e.ContextMenuStrip = contextMenuStripRightClick;
        }

        /// <summary>
        /// bağlı datatablenin kolonlarını readonly olma durumuna göre ayarlayan fonksiyon
        /// </summary>
        /// <param name="pFromAttribute">true olduğunda attributeden çekilen değerlere göre,false olduğunda sınıf tipi göz önüne alınmadan 
        /// tümünün aynı yazılacağı durum</param>
        /// <param name="pReadOnly">pFromAttribute false olduğunda,tablonun kolonlarına atanacak readonly değeri
        /// pFromAttribute true olduğunda göz ardı edilir</param>
        private void ChangeColumnsReadOnly(bool pFromAttribute, bool pReadOnly = false)
        {
            // The attribute mode only touches columns whose property has a visible GridColInfo,
            // found by title; the "_data" column keeps whatever value the unlock mode last set.
            if (pFromAttribute)
            {
                var properties = TypeDescriptor.GetProperties(typeof(Client));

                for (int i = 0; i < properties.Count; i++)
                {

                    foreach (Attribute attribute in properties[i].Attributes)
                    {
                        GridColInfo gridColumnInfo = attribute as GridColInfo;
                        if (gridColumnInfo != null && gridColumnInfo.Visible)
                        {
                            _clientsGridDT.Columns[gridColumnInfo.Title].ReadOnly = gridColumnInfo.ReadOnly;
                        }
                    }
                }
            }
            else
            {
                foreach (DataColumn column in _clientsGridDT.Columns)
                {
                    column.ReadOnly = pReadOnly;
                }
            }
        }

        /// <summary>
        /// Blocks editing while the selected row's client is excluded, so its tick cannot be
        /// changed from the grid. The check uses the selected row, not the row of the edited cell.
        /// </summary>
        private void clientsGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // tekli seçili veri alınıyor
            Client selected = GetSelectedClient();

            if (selected != null)
            {
                if (selected.HARIC)
                {
                    // hücre editleme eventı cancel ediliyor
                    clientsGridView.CancelEdit();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// After any cell change, copies the row's "Seçim" value into the Client; for an excluded
        /// client the setter stores false whatever the cell shows.
        /// </summary>
        private void clientsGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            object cellValue = clientsGridView.Rows[e.RowIndex].Cells["Seçim"].Value;
            object cellDataValue = clientsGridView.Rows[e.RowIndex].Cells["_data"].Value;
            if (cellDataValue != null && cellValue != null)
            {
                Client crClnt = (Client)cellDataValue;
                crClnt.SECIM = (bool)cellValue;
            }
        }

        private void clientsGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Rowdaki checbox gibi hücrelerin hemen değişimsel tetiklenmesi için
            clientsGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);

            // EndCurrentEdit then pushes the committed value from the binding into the DataTable
            // row.
            BindingContext[clientsGridView.DataSource].EndCurrentEdit();
        }

        /// <summary>
        /// Only the last-result column on a data row reacts. A missing result counts as success, so
        /// the error form opens only for a recorded failure, with the last transaction number or 0.
        /// </summary>
        private void clientsGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (clientsGridView.Columns[e.ColumnIndex].Name == "Son İşlem Sonucu" && e.RowIndex >= 0)
            {
                object dataCell = clientsGridView.Rows[e.RowIndex].Cells["_data"].Value;
                if (dataCell != null)
                {
                    Client crClnt = (Client)dataCell;
                    var succeeded = crClnt.SONGUNCELLEMEISSUCCESS.GetValueOrDefault(true);
                    if (!succeeded)
                    {
                        var issueForm = new IstemciGuncellemeHataForm(crClnt.SONGUNCELLEMETRAID.GetValueOrDefault(0));
                        issueForm.Show();
                    }
                }
            }
        }
    }
}
