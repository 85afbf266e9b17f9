/*
 * Static helpers for the ERP and bank side of the process. Most of them open a fresh SqlConnection
 * from AppSettings.DbInfo.Connection, run one parameterized query and turn the rows into a count,
 * a flag or a JSON string. One method opens a lookup dialog through AppHelper and returns the
 * value the user picked. The Excel path works on two lists that run in parallel by row index, slip
 * settings and per-row validation messages. It passes each usable row through
 * GetDataFieldValueDorlevel and turns the result into either a rule definition request or error
 * responses. Apart from the settings read through AppSettings, the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using fenmeLia.Helpers;
using fenmeLia.LogoApp;
using fenmeLia.LogoApp.Models;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.Settings;
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using Newtonsoft.Json.Linq;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Counts how many voucher numbers exist for the given report models. For each model it
        /// runs one query keyed on the model's id and counts every returned row whose FISNO is not
        /// empty. The UNION drops duplicate numbers, so a model can add 0 to 3. Example: four
        /// models, three found in one table each and one found nowhere, gives 3. An exception stops
        /// the loop, is logged, and the count reached so far is returned. An empty list returns 0.
        /// </summary>
        public static int GetTransferReportFicheStatus(List<TransferReportModel> reportModels)
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "GetTransferReportFicheStatus");
            Log.Default("GetTransferReportFicheStatus");

            var countSlip = 0;
            try
            {
                foreach (var reportModel in reportModels)
                {
                    var sql = string.Empty;

                    // TOP 1 applies to each SELECT of the union on its own. The third branch goes
                    // through the number map table to turn the bank-side id into the ERP voucher
                    // number.
                    sql = @" SELECT TOP 1 BELGENO AS FISNO FROM TBLBNKHESTRA WITH(NOLOCK) WHERE YEDEK15=@uniqueId UNION SELECT TOP 1 FISNO FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId UNION SELECT TOP 1 ceksen.FISNO FROM TBLCEKSENDEK AS ceksen WITH(NOLOCK) "+
                            "INNER JOIN ELOGOBANKING_VOUCHERNUMBERMAP AS numMap WITH(NOLOCK) ON ceksen.FISNO = numMap.ErpUniqueId WHERE numMap.BankMWUniqueId=@uniqueId";

                    // A new connection is created and opened for every model inside the loop.
                    using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != ConnectionState.Open)
                            connection.Open();

                        using (var command = new SqlCommand(sql, connection))
                        {
                            command.Parameters.AddWithValue("uniqueId", reportModel.id);

                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // A DBNull value turns into an empty string through ToString,
                                    // so null FISNO rows are not counted.
                                    if (!string.IsNullOrEmpty(reader["FISNO"].ToString()))
                                    {
                                        countSlip++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message, LogStatus.ERROR, "GetTransferReportFicheStatus");
            }

            return countSlip;
        }

        /// <summary>
        /// Returns true only when the HESAPTUTMASEKLI value read for the customer code equals "K".
        /// An unknown code returns no rows and gives false. If several rows match, the last one
        /// read decides. There is no try/catch here, so database exceptions reach the caller.
        /// </summary>
        public static bool IsSpecialAccount(string erpCustomerCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "IsSpecialAccount");
            var sql = $"SELECT HESAPTUTMASEKLI FROM TBLCASABIT (NOLOCK) WHERE CARI_KOD=@erpCustomerCode";
            var retVal = string.Empty;

            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (var command = new SqlCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("erpCustomerCode", erpCustomerCode);
                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        retVal = reader["HESAPTUTMASEKLI"].ToString();
                    }
                }
            }

            return !string.IsNullOrEmpty(retVal) && retVal == "K";
        }

        /// <summary>
        /// Describes a two-column lookup over the DEKSERI view and opens it through AppHelper. It
        /// then parses the JSON reply and returns its result_Data member. Through the dynamic
        /// binding, that token is converted to the returned string. A reply that is not valid JSON
        /// makes JObject.Parse throw.
        /// </summary>
        public static string GetDekontSeriNoFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "GetDekontSeriNoFromLookUp");
            var model = new DorlevelNetLookUp
            {
                LookUpFields =
                {
                    new DorlevelLookUpFields
                    {
                        FieldCaption = "Seri Kodu",
                        FieldName = "SERI_NO",
                        FieldType = (int)LookUpFieldType.Varachar
                    },
                    new DorlevelLookUpFields
                    {
                        FieldCaption = "Aciklama",
                        FieldName = "ACIKLAMA",
                        FieldType = (int)LookUpFieldType.Varachar
                    }
                },
                LookUpCation = "Seri No Rehber",
                ReturnIndex = 1,
                ViewName = "DEKSERI"
            };

            var retValJson = AppHelper.Instance().OpenLookUp(model);
            dynamic serializeObj = JObject.Parse(retValJson);
            return serializeObj.result_Data;
        }

        /// <summary>
        /// Reads CRAPKOD from the parameter table and returns true only when the value read equals
        /// "E". Rows with SUBE_KODU -1 match whatever the configured branch is, alongside rows for
        /// AppSettings.FirmInfo.Branch itself. No row gives false.
        /// </summary>
        public static bool IsShowCurrentReportCode()
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "IsShowCurrentReportCode");
            var sql = string.Empty;
            sql = "SELECT TOP 1 CRAPKOD FROM TBLPARAM (NOLOCK) WHERE SUBE_KODU=-1 OR SUBE_KODU=@branch";
            var returnVal = string.Empty;

            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (var command = new SqlCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("branch", AppSettings.FirmInfo.Branch);
                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        returnVal = reader["CRAPKOD"].ToString();
                    }
                }
            }

            return !string.IsNullOrEmpty(returnVal) && returnVal == "E";
        }

        /// <summary>
        /// Returns a JSON object with iban, bankCode and erpCurrency for the bank account whose
        /// NETHESKODU matches. If no row is found, or if anything throws, the result is an empty
        /// string and the exception is logged.
        /// </summary>
        public static string GetErpBankCardInfo(string netHesCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "GetErpBankCardInfo");
            
            var sql = "SELECT TOP 1 NETBANKAKODU, DOVIZTIPI, IBANNO FROM TBLBNKHESSABIT WHERE NETHESKODU = @code ";
            var returnVal = string.Empty;
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    using (var command = new SqlCommand(sql, connection))
                    {
                        command.Parameters.AddWithValue("code", netHesCode);
                        var reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // erpCurrency is found by converting DOVIZTIPI to a short and finding
                            // the matching key in Constant.DorlevelCurrencyTypes. First throws
                            // when no key matches, and Convert.ToInt16 throws on a null column;
                            // either case ends in the catch and the method returns an empty
                            // string.
                            var erpBankInfo = new {
                                iban = reader["IBANNO"].ToString(),
                                bankCode = reader["NETBANKAKODU"].ToString(),
                                erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Key == Convert.ToInt16(reader["DOVIZTIPI"]) ).Value
                            };

                            returnVal = Newtonsoft.Json.JsonConvert.SerializeObject(erpBankInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "GetErpBankCardInfo");
            }
            
            return returnVal;
        }

        /// <summary>
        /// Returns a JSON object with iban and description for a customer. The netHesCode argument
        /// is matched against CARI_KOD. Because of the INNER JOIN, a customer with no bank record
        /// returns no rows and the result is an empty string. With several bank rows, each one
        /// overwrites returnVal, so the JSON comes from the last row read. Errors are logged and
        /// also give an empty string.
        /// </summary>
        public static string GetErpCustomerCardInfo(string netHesCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "GetErpCustomerCardInfo"); 
            var sql = string.Empty;
            sql = "SELECT CARI_KOD, CARI_ISIM, bankaSabit.IBANNO AS IBANNO FROM TBLCASABIT sabit WITH(NOLOCK) INNER JOIN TBLCABNKSABIT bankaSabit WITH(NOLOCK) ON sabit.CARI_KOD = bankaSabit.CARIKODU WHERE sabit.CARI_KOD=@code";
            var returnVal = string.Empty;

            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    using (var command = new SqlCommand(sql, connection))
                    {
                        command.Parameters.AddWithValue("code", netHesCode);
                        var reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            var erpBankInfo = new
                            {
                                iban = reader["IBANNO"].ToString(),
                                description = reader["CARI_ISIM"].ToString()
                            };

                            returnVal = Newtonsoft.Json.JsonConvert.SerializeObject(erpBankInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "GetErpCustomerCardInfo");
            }

            return returnVal;
        }
       
        /// <summary>
        /// Turns Excel rows into rule definition responses. slipSettings[i] and
        /// requiredFieldMessages[i] describe the same row, so the message list must have at least
        /// as many entries as the settings list. A null or empty settings list returns an empty
        /// list. Each row adds one success response, one error response per server error, or
        /// nothing.
        /// </summary>
        public static List<RuleDefinitionsResponseDorlevel> GetRuleDefinitionsCheckFromExcelSheetDorlevel(List<ExcelColumnHeader> columnHeaders, List<SlipSettings> slipSettings, string idmToken, string tenantId, List<string[]> requiredFieldMessages)
        {
            Log.Write("Method çağrıldı.", LogStatus.RUN, "GetRuleDefinitionsCheckFromExcelSheetDorlevel");
            // The full settings list is logged as JSON before any processing starts.
            Log.Write(Newtonsoft.Json.JsonConvert.SerializeObject(slipSettings), LogStatus.INFO, "GetRuleDefinitionsCheckFromExcelSheetDorlevel");

            var ruleDefinitionsList = new List<RuleDefinitionsResponseDorlevel>();
            // This instance is replaced by each call to GetDataFieldValueDorlevel; only the latest
            // row's result is read.
            var _serverInfo = new ExcelResponseServerInfo();
            if (slipSettings != null && slipSettings.Count > 0)
            {
                for (var i = 0; i < slipSettings.Count; i++)
                {
                    var slipSetting = slipSettings[i];
                    var messagePerLine = requiredFieldMessages[i];

                    var isValid = true;
                    // The row is skipped once any message contains one of the three blocking
                    // texts. An empty message array leaves isValid true. The else branch changes
                    // nothing, because the loop breaks on the first blocking message.
                    foreach (var message in messagePerLine)
                    {
                        if ((message.Contains("Fiş Türü bilgisi geçersizdir") || message.Contains("Banka bilgisi geçersizdir")) || message.Contains("Bankanın banka entegrasyonu aktif değildir"))
                        {
                            isValid = false;
                            break;
                        }
                        else
                        {
                            isValid = true;
                        }
                    }

                    if (isValid)
                    {
                        // The row index is passed along so GetDataFieldValueDorlevel can relate its
                        // findings to this row.
                        _serverInfo = GetDataFieldValueDorlevel(columnHeaders, slipSetting, i);
                        // A success entry needs both conditions: no errors from the field lookup
                        // and no messages at all for the row. So a row with only non-blocking
                        // messages and no lookup errors adds nothing to the result.
                        if (_serverInfo.ErrorMessages.Count == 0 && messagePerLine.Length == 0)
                        {
                            var ruleDefinitions = new List<RuleDefinitionsRequestDorlevel>();
                            // Each gated field is copied only for the voucher types listed in its
                            // condition and is otherwise "" or false. Code fields come from
                            // _serverInfo.SlipSettings; description and flag fields come from
                            // slipSetting. Example: a BANK_TO_BANK row keeps SafeDepositCard,
                            // AccountingReferenceCode, PlasiyerCode, ProjectCode,
                            // CustomerOrBankDescription and PerDiemDescription. It gets empty
                            // ErpCustomerCode, ErpBankCode, ReceiptSerialNo, CreditCardNo,
                            // AccountingCode and both CariReportCode fields. When RowKey is null
                            // it becomes i + 2, so the first slip gets 2.
                            var ruleDefinition = new RuleDefinitionsRequestDorlevel
                            {
                                Id = slipSetting.Id,
                                BankCode = slipSetting.BankCode,
                                BankAccountCode = slipSetting.BankAccountCode,
                                BankProcessTypeCode = slipSetting.BankProcessTypeCode,
                                BankDescription = slipSetting.BankDescription,
                                TransactionVoucherType = slipSetting.TransactionVoucherType,
                                ErpCustomerCode = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD)
                                    ? _serverInfo.SlipSettings.ErpCustomerCode
                                    : "",
                                ErpBankCode = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.EXPENSE || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD)
                                    ? _serverInfo.SlipSettings.ErpBankCode
                                    : "",
                                ReceiptSerialNo = (slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.BILLCOLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.BILLPAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD)
                                    ? _serverInfo.SlipSettings.ReceiptSerialNo
                                    : "",
                                CreditCardNo = slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD
                                    ? _serverInfo.SlipSettings.CreditCardNo
                                    : "",
                                SafeDepositCard = slipSetting.TransactionVoucherType == (int)VoucherType.BANK_TO_BANK
                                    ? _serverInfo.SlipSettings.SafeDepositCard
                                    : "",
                                AccountingReferenceCode = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.EXPENSE || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD || slipSetting.TransactionVoucherType == (int)VoucherType.BANK_TO_BANK || slipSetting.TransactionVoucherType == (int)VoucherType.PROVISIONSPENDING)
                                    ? _serverInfo.SlipSettings.AccountingReferenceCode
                                    : "",
                                AccountingCode = (slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD || slipSetting.TransactionVoucherType == (int)VoucherType.PROVISIONSPENDING)
                                    ? _serverInfo.SlipSettings.AccountingCode
                                    : "",
                                PlasiyerCode = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.EXPENSE || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD || slipSetting.TransactionVoucherType == (int)VoucherType.BANK_TO_BANK)
                                    ? _serverInfo.SlipSettings.PlasiyerCode
                                    : "",
                                ProjectCode = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.EXPENSE || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD || slipSetting.TransactionVoucherType == (int)VoucherType.BANK_TO_BANK || slipSetting.TransactionVoucherType == (int)VoucherType.PROVISIONSPENDING)
                                    ? _serverInfo.SlipSettings.ProjectCode
                                    : "",
                                Description = slipSetting.Description,
                                IsPlasiyerCodeFromCurrentAccount = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD)
                                    ? slipSetting.IsPlasiyerCodeFromCurrentAccount
                                    : false,
                                IsPassDescriptionFromBank = slipSetting.IsPassDescriptionFromBank,
                                IsCheckBillControlEnable = (slipSetting.TransactionVoucherType == (int)VoucherType.BILLCOLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.BILLPAYMENT)
                                    ? slipSetting.IsCheckBillControlEnable
                                    : false,
                                IsFromExcel = slipSetting.IsFromExcel,
                                DetailOrGeneral = slipSetting.DetailOrGeneral,
                                RowKey = slipSetting.RowKey ?? (i + 2),
                                CustomerOrBankDescription = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.EXPENSE || slipSetting.TransactionVoucherType == (int)VoucherType.BANK_TO_BANK)
                                    ? slipSetting.CustomerOrBankDescription
                                    : "",
                                PerDiemDescription = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.EXPENSE || slipSetting.TransactionVoucherType == (int)VoucherType.BANK_TO_BANK)
                                    ? slipSetting.PerDiemDescription
                                    : "",
                                CurrencyType = slipSetting.CurrencyType,
                                DebitOrCredit =  slipSetting.DebitOrCredit,
                                CariReportCodeOne =(slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD)? slipSetting.CariReportCodeOne : "",
                                CariReportCodeTwo = (slipSetting.TransactionVoucherType == (int)VoucherType.COLLECTION || slipSetting.TransactionVoucherType == (int)VoucherType.PAYMENT || slipSetting.TransactionVoucherType == (int)VoucherType.CREDITCARD)? slipSetting.CariReportCodeTwo : "",
                                IdmToken = idmToken,
                                TenantId = tenantId
                            };

                            // Each success response wraps a list that holds exactly this one
                            // definition.
                            ruleDefinitions.Add(ruleDefinition);

                            ruleDefinitionsList.Add(new RuleDefinitionsResponseDorlevel()
                            {
                                RuleDefinitions = ruleDefinitions,
                                ErrorMessage = "",
                                SuccessMessage = "Basarili"
                            });
                        }
                        else
                        {
                            // When there are no lookup errors but the row had messages, this
                            // branch adds nothing.
                            if (_serverInfo.ErrorMessages.Count > 0)
                            {
                                foreach (var errorMessage in _serverInfo.ErrorMessages)
                                {

                                    // One response per error, each with null RuleDefinitions. A
                                    // single row can therefore add several entries.
                                    ruleDefinitionsList.Add(new RuleDefinitionsResponseDorlevel()
                                    {
                                        RuleDefinitions = null,
                                        ErrorMessage = errorMessage,
                                        SuccessMessage = "Hatali"
                                    });
                                }

                            }
                        }
                    }
                }
            }

            // The returned list need not line up with slipSettings by index. Only success entries
            // carry the row, through RowKey.
            return ruleDefinitionsList;
        }
    }
}
