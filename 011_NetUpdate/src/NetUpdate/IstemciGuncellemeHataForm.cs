/*
 * On Load, GetDetails sends a GET for the record id passed to the constructor to the address from
 * Program. It deserializes the JSON into TBLNETUPDATETRAModel with Json.NET and writes its fields
 * as labelled lines into the read-only text box. Failures come back as a message string, never as
 * an exception.
 */
using System;
using System.Drawing;
using System.Net.Http;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace NetUpdate
{
    /// <summary>
    /// Shows the record of one client update that ended with an error, as the NetUpdate service keeps it.
    /// </summary>
    public class IstemciGuncellemeHataForm : Form
    {
        private readonly int _traId;
        internal readonly TextBox txtDetails = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public IstemciGuncellemeHataForm(int traId)
        {
            _traId = traId;
            Text = "İstemci Güncelleme Hatası";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 220);
            Controls.Add(txtDetails);
            // The handler is async, so the form shows an empty box until the request finishes.
            Load += async (sender, e) => txtDetails.Text = await GetDetails();
        }

        internal async System.Threading.Tasks.Task<string> GetDetails()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // The relative path below is resolved against this base, so the base needs a
                    // trailing slash to keep its last segment.
                    client.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());
                    HttpResponseMessage response = await client.GetAsync("api/updates/getUpdateTra/" + _traId);
                    // A failed status, such as 404, is reported by its number.
                    if (!response.IsSuccessStatusCode)
                        return "Güncelleme kaydı alınamadı: " + (int)response.StatusCode;
                    var tra = JsonConvert.DeserializeObject<TBLNETUPDATETRAModel>(await response.Content.ReadAsStringAsync());
                    return "Güncelleme No: " + tra.INCKEYNO + Environment.NewLine +
                        "Eski Sürüm: " + tra.OLDVERSION + Environment.NewLine +
                        "Yeni Sürüm: " + tra.NEWVERSION + Environment.NewLine +
                        "İstek Zamanı: " + tra.REQUESTDATE + Environment.NewLine +
                        "Başlangıç Zamanı: " + tra.STARTDATE + Environment.NewLine +
                        "Bitiş Zamanı: " + tra.COMPLETEDATE + Environment.NewLine +
                        "Sonuç: " + (tra.ISSUCCESS ? "Başarılı" : "Hatalı");
                }
            }
            catch (Exception ex)
            {
                return "NetUpdate servisine bağlanılamadı: " + ex.Message;
            }
        }
    }
}
