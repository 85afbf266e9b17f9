// Stand-in for the NetUpdate service: the records it keeps and answers with, under the field names
// NetUpdate's own models serialize and read.
using System;
using System.Collections.Generic;

namespace NetUpdateService
{
    /// <summary>
    /// One row of clients.json and of api/clients/getclients. TIP: 0 server, 1 ClientNetwork, 2 ClientLocal.
    /// The last-request and last-result fields are filled from the kept update records when answering.
    /// </summary>
    public class Client
    {
        public int INCKEYNO { get; set; }
        public string PCADI { get; set; }
        public string IP { get; set; }
        public string SERVIS_ADRES { get; set; }
        public string VERSIYON { get; set; }
        public DateTime? SONGUNCELLEMETARIHI { get; set; }
        public int? SONGUNCELLEMETRAID { get; set; }
        public bool? SONGUNCELLEMEISSUCCESS { get; set; }
        public DateTime? KAYITTARIHI { get; set; }
        public DateTime? DUZELTMETARIHI { get; set; }
        public int TIP { get; set; }
        public bool HARIC { get; set; }
        public int? TRA_INCKEYNO { get; set; }
        public DateTime? REQUESTDATE { get; set; }
        public DateTime? STARTDATE { get; set; }
        public DateTime? COMPLETEDATE { get; set; }
        public bool? ISSUCCESS { get; set; }
        public string OLDVERSION { get; set; }
        public string NEWVERSION { get; set; }
        public int? PACKAGEID { get; set; }
        public bool? SERVIS_GUNCEL { get; set; }
    }

    public class UpdateTra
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

    public class Package
    {
        public int INCKEYNO { get; set; }
        public DateTime KAYITTARIHI { get; set; }
    }

    public class PackageFile
    {
        public int INCKEYNO { get; set; }
        public int MAS_INCKEYNO { get; set; }
        public string FILENAME { get; set; }
        public double FILESIZE { get; set; }
    }

    public class PublishPackage
    {
        public Package Package { get; set; }
        public List<PackageFile> Files { get; set; }
    }

    public class ServerLastUpdateInfo
    {
        public UpdateTra UpdateTra { get; set; }
        public List<PackageFile> UpdatePackageTraList { get; set; }
    }

    public class UpdateHistory
    {
        public int Inckeyno { get; set; }
        public string PcName { get; set; }
        public string IP { get; set; }
        public string Version { get; set; }
        public DateTime RequestDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? CompleteDate { get; set; }
        public string OldVersion { get; set; }
        public string NewVersion { get; set; }
        public bool? IsSuccess { get; set; }
        public int PackageID { get; set; }
    }

    public class SendUpdateItem
    {
        public int inckey { get; set; }
        public string ip { get; set; }
    }

    public class HaricRequest
    {
        public int INCKEYNO { get; set; }
        public bool HaricValue { get; set; }
    }

    /// <summary>UpdateStatus: 3 FilesUpdating, 6 DoneWithSuccess, 7 DoneWithError, 8 Idle (the client agent's numbers).</summary>
    public class UpdateStatusInfo
    {
        public int UpdateStatus { get; set; }
        public string FriendlyMessage { get; set; }
        public double Progress { get; set; }
    }

    public class ErrorResponse
    {
        public string Message { get; set; }
        public string ExceptionMessage { get; set; }
        public string ExceptionType { get; set; }
        public string StackTrace { get; set; }
    }
}
