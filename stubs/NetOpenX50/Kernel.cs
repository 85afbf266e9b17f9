// Stand-in for the ERP's COM library NetOpenX50 (Kernel, Sirket, NetRS), which is not available here.
// A company is opened only with the host's trusted key; the objects it hands out post into ErpDatabase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetOpenX50
{
    public class Kernel
    {
        public string HashCode { get; set; }

        public Sirket yeniSirketWithToken(TVTTipi vtTipi, string dbName, string dbUser, string dbPassword, string erpUser, string erpPassword, string ssoToken, int branch, bool trusted)
        {
            if (HashCode != ErpClient.TrustedUpkey)
                throw new UnauthorizedAccessException("Güvenilir anahtar geçersiz.");
            if (string.IsNullOrEmpty(erpUser) || string.IsNullOrEmpty(ssoToken))
                throw new UnauthorizedAccessException("Kullanıcı veya oturum anahtarı boş.");
            return new Sirket { DatabaseName = dbName, UserName = erpUser, Branch = branch };
        }

        public NetRS yeniNetRS(Sirket sirket) => new NetRS(sirket);
        public Dekomas yeniDekomas(Sirket sirket) => new Dekomas(sirket);
        public BankaHavaleEftVirman yeniBankaHavaleEftVirman(Sirket sirket, TBankaHavaleEftTip tip, int cariBorclu, string netHesKodu) => new BankaHavaleEftVirman(sirket, tip, cariBorclu, netHesKodu);
        public DekCekSen yeniCSDekont(Sirket sirket, TDekCSTip tip) => new DekCekSen(sirket, tip);
        public Kasa yeniKasa(Sirket sirket) => new Kasa(sirket);
        public FisAna yeniFis(Sirket sirket) => new FisAna(sirket);

        public void FreeDorlevelLibrary() { }
    }

    public class Sirket
    {
        public string DatabaseName { get; internal set; }
        public string UserName { get; internal set; }
        public int Branch { get; internal set; }
    }

    public class NetRSField
    {
        readonly object value;
        internal NetRSField(object value) { this.value = value; }
        public string AsString => ErpDatabase.Text(value) ?? "";
        public int AsInteger => value == null ? 0 : Convert.ToInt32(value);
    }

    public class NetRS
    {
        readonly Sirket sirket;
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        int index;

        internal NetRS(Sirket sirket) { this.sirket = sirket; }

        public void Ac(string sql)
        {
            rows = ErpDatabase.Execute(sql) ?? throw new InvalidOperationException("Ac yalnızca SELECT çalıştırır.");
            index = 0;
        }

        public void Calistir(string sql) => ErpDatabase.Execute(sql);

        public bool EOF => index >= rows.Count;

        public void SonrakiK() => index++;

        public NetRSField FieldByName(string name)
        {
            if (EOF || !rows[index].TryGetValue(name, out var value))
                throw new InvalidOperationException("Alan bulunamadı: " + name);
            return new NetRSField(value);
        }
    }
}
