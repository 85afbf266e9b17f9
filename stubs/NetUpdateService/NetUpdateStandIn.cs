// Stand-in for the NetUpdate service: keeps clients, packages and update records in memory and answers the
// routes NetUpdate calls. It also answers as the client agent (api/ping, api/updates/status) of each client
// whose SERVIS_ADRES points at one of its own ports; such an agent starts a sent update on its first status
// poll and finishes it on the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace NetUpdateService
{
    public class NetUpdateStandIn
    {
        private readonly List<Client> _clients;
        private readonly List<Package> _packages = new List<Package>();
        private readonly List<PackageFile> _packageFiles = new List<PackageFile>();
        private readonly List<UpdateTra> _tras = new List<UpdateTra>();
        private readonly List<string> _compressedPatches = new List<string>();
        private UpdateTra _serverLastUpdate;

        public NetUpdateStandIn(List<Client> clients)
        {
            _clients = clients;
            int next = _clients.Select(c => c.INCKEYNO).DefaultIfEmpty(0).Max();
            foreach (var c in _clients.Where(c => c.INCKEYNO == 0))
                c.INCKEYNO = ++next;
        }

        public IEnumerable<Client> Clients => _clients;

        public Tuple<int, object> Handle(string method, string path, string body, int localPort)
        {
            var parts = path.Trim('/').Split('/');
            int id = 0;
            bool hasId = parts.Length == 4 && int.TryParse(parts[3], out id);
            if (parts.Length > (hasId ? 4 : 3))
                return NotFound(path);
            string route = method.ToUpperInvariant() + " " + string.Join("/", parts.Take(3)).ToLowerInvariant() + (hasId ? "/{id}" : "");

            switch (route)
            {
                case "GET api/updates/serverservicestatus":
                    // Packages are never compressed in the background here, so the service is always Idle (0).
                    return Ok(0);
                case "GET api/clients/getclients":
                    return Ok(_clients.Select(Fill).ToList());
                case "GET api/clients/getclientdetail/{id}":
                    var client = _clients.FirstOrDefault(c => c.INCKEYNO == id);
                    return client != null ? Ok(Fill(client)) : NotFound(path);
                case "GET api/updates/getupdatetra/{id}":
                    var tra = _tras.FirstOrDefault(t => t.INCKEYNO == id);
                    return tra != null ? Ok(tra) : NotFound(path);
                case "POST api/updates/updateharic":
                    var haric = JsonConvert.DeserializeObject<HaricRequest>(body);
                    var excluded = FindClient(haric.INCKEYNO);
                    excluded.HARIC = haric.HaricValue;
                    excluded.DUZELTMETARIHI = DateTime.Now;
                    return Ok(true);
                case "GET api/updates/serverlastupdateinfo":
                    return Ok(new ServerLastUpdateInfo
                    {
                        UpdateTra = _serverLastUpdate,
                        UpdatePackageTraList = _packageFiles.Where(f => _serverLastUpdate != null && f.MAS_INCKEYNO == _serverLastUpdate.PACKAGEID).ToList()
                    });
                case "POST api/updates/sendupdates":
                    return Ok(SendUpdates(JsonConvert.DeserializeObject<List<SendUpdateItem>>(body)));
                case "GET api/updates/getupdatehistories":
                    return Ok(_tras.Select(ToHistory).ToList());
                case "POST api/updates/publishpackage":
                    var publish = JsonConvert.DeserializeObject<PublishPackage>(body);
                    var package = publish.Package ?? new Package { KAYITTARIHI = DateTime.Now };
                    package.INCKEYNO = _packages.Count + 1;
                    _packages.Add(package);
                    foreach (var file in publish.Files ?? new List<PackageFile>())
                    {
                        file.INCKEYNO = _packageFiles.Count + 1;
                        file.MAS_INCKEYNO = package.INCKEYNO;
                        _packageFiles.Add(file);
                    }
                    return Ok(package);
                case "POST api/updates/saveserverlastupdate":
                    return Ok(SaveServerLastUpdate(JsonConvert.DeserializeObject<UpdateTra>(body)));
                case "POST api/updates/compressupdatedpatches":
                    var paths = JsonConvert.DeserializeObject<List<string>>(body);
                    bool allThere = paths != null && paths.Count > 0 && paths.All(p => Directory.Exists(p) || File.Exists(p));
                    if (allThere)
                        _compressedPatches.AddRange(paths.Where(p => !_compressedPatches.Contains(p)));
                    return Ok(allThere);
                case "GET api/ping":
                    return Ok(true);
                case "GET api/updates/status":
                    return Ok(AgentStatus(localPort));
            }
            return NotFound(path);
        }

        private UpdateTra SaveServerLastUpdate(UpdateTra tra)
        {
            var server = _clients.FirstOrDefault(c => c.TIP == 0);
            if (tra.MAS_INCKEYNO == 0 && server != null)
                tra.MAS_INCKEYNO = server.INCKEYNO;
            tra.INCKEYNO = _tras.Count + 1;
            _tras.Add(tra);
            _serverLastUpdate = tra;
            if (server != null && tra.ISSUCCESS && tra.NEWVERSION != null)
                server.VERSIYON = tra.NEWVERSION;
            return tra;
        }

        private bool SendUpdates(List<SendUpdateItem> items)
        {
            var clients = items.Select(i => FindClient(i.inckey)).ToList();
            foreach (var client in clients)
            {
                _tras.Add(new UpdateTra
                {
                    INCKEYNO = _tras.Count + 1,
                    MAS_INCKEYNO = client.INCKEYNO,
                    REQUESTDATE = DateTime.Now,
                    OLDVERSION = client.VERSIYON,
                    NEWVERSION = _serverLastUpdate?.NEWVERSION,
                    PACKAGEID = _serverLastUpdate?.PACKAGEID ?? 0
                });
            }
            return true;
        }

        private UpdateStatusInfo AgentStatus(int localPort)
        {
            var client = _clients.FirstOrDefault(c => IsOwnAddress(c.SERVIS_ADRES, localPort));
            var tra = client == null ? null : LastTra(client);
            if (tra == null)
                return new UpdateStatusInfo { UpdateStatus = 8, FriendlyMessage = "Hazır", Progress = 0 };
            if (!tra.STARTDATE.HasValue)
            {
                tra.STARTDATE = DateTime.Now;
                return new UpdateStatusInfo { UpdateStatus = 3, FriendlyMessage = "Dosyalar güncelleniyor", Progress = 50 };
            }
            if (!tra.COMPLETEDATE.HasValue)
            {
                tra.COMPLETEDATE = DateTime.Now;
                tra.ISSUCCESS = true;
                if (tra.NEWVERSION != null)
                    client.VERSIYON = tra.NEWVERSION;
            }
            return tra.ISSUCCESS
                ? new UpdateStatusInfo { UpdateStatus = 6, FriendlyMessage = "Güncelleme başarıyla tamamlandı", Progress = 100 }
                : new UpdateStatusInfo { UpdateStatus = 7, FriendlyMessage = "Güncelleme işlemi hata ile tamamlanmıştır", Progress = 100 };
        }

        public static bool IsOwnAddress(string address, int port)
        {
            Uri uri;
            return Uri.TryCreate(address, UriKind.Absolute, out uri) && uri.IsLoopback && uri.Port == port;
        }

        private UpdateTra LastTra(Client client)
        {
            return _tras.LastOrDefault(t => t.MAS_INCKEYNO == client.INCKEYNO);
        }

        private Client Fill(Client client)
        {
            var last = LastTra(client);
            if (last != null)
            {
                client.TRA_INCKEYNO = last.INCKEYNO;
                client.REQUESTDATE = last.REQUESTDATE;
                client.STARTDATE = last.STARTDATE;
                client.COMPLETEDATE = last.COMPLETEDATE;
                client.ISSUCCESS = last.COMPLETEDATE.HasValue ? last.ISSUCCESS : (bool?)null;
                client.OLDVERSION = last.OLDVERSION;
                client.NEWVERSION = last.NEWVERSION;
                client.PACKAGEID = last.PACKAGEID;
                client.SERVIS_GUNCEL = last.SERVIS_GUNCEL;
            }
            var done = _tras.LastOrDefault(t => t.MAS_INCKEYNO == client.INCKEYNO && t.COMPLETEDATE.HasValue);
            if (done != null)
            {
                client.SONGUNCELLEMETARIHI = done.COMPLETEDATE;
                client.SONGUNCELLEMETRAID = done.INCKEYNO;
                client.SONGUNCELLEMEISSUCCESS = done.ISSUCCESS;
            }
            return client;
        }

        private UpdateHistory ToHistory(UpdateTra tra)
        {
            var client = _clients.FirstOrDefault(c => c.INCKEYNO == tra.MAS_INCKEYNO);
            return new UpdateHistory
            {
                Inckeyno = tra.INCKEYNO,
                PcName = client?.PCADI,
                IP = client?.IP,
                Version = client?.VERSIYON,
                RequestDate = tra.REQUESTDATE,
                StartDate = tra.STARTDATE,
                CompleteDate = tra.COMPLETEDATE,
                OldVersion = tra.OLDVERSION,
                NewVersion = tra.NEWVERSION,
                IsSuccess = tra.COMPLETEDATE.HasValue ? tra.ISSUCCESS : (bool?)null,
                PackageID = tra.PACKAGEID
            };
        }

        private Client FindClient(int inckeyno)
        {
            var client = _clients.FirstOrDefault(c => c.INCKEYNO == inckeyno);
            if (client == null)
                throw new InvalidOperationException("İstemci bulunamadı: " + inckeyno);
            return client;
        }

        private static Tuple<int, object> Ok(object body) => Tuple.Create(200, body);

        private static Tuple<int, object> NotFound(string path) =>
            Tuple.Create(404, (object)new ErrorResponse { Message = "No HTTP resource was found that matches the request URI '" + path + "'." });
    }
}
