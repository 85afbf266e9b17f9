/*
 * Loads a PKCS#11 library for each request, copies slot and token data into the DeviceInfo types,
 * and unloads the library again. Every public method goes through Run, which turns load, PIN and
 * other failures into a result with ResultCode Error instead of throwing. ReadDevice keeps only
 * initialized tokens. ReadSlot logs in only when it has a password, and reads certificates and key
 * labels through Find before logging out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using EFaturaContracts.Result;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;

namespace EFaturaContracts
{
    /// <summary>
    /// Lists the slots of a PKCS#11 library that hold an initialized token and, once logged in with the
    /// PIN, the certificates and keys on a slot's token.
    /// </summary>
    public static class DeviceProvider
    {
        /// <summary>
        /// These factories are shared. Run passes them to LoadPkcs11Library on every call, and no
        /// library object stays loaded between calls.
        /// </summary>
        private static readonly Pkcs11InteropFactories Factories = new Pkcs11InteropFactories();

        /// <summary>
        /// settings is a Base64 serialized NSignatureSettings; its slot is read with its password.
        /// </summary>
        public static GetDeviceInfoResult GetDeviceInfo(string settings)
        {
            try
            {
                // Base64 and deserialization failures are caught by this method's own catch,
                // before Run is reached. Run's catches cover only the library work.
                var signatureSettings = Helpers.ByteArrayToObject<NSignatureSettings>(Convert.FromBase64String(settings));
                return Run(signatureSettings.LibraryPath, library => new GetDeviceInfoResult
                {
                    DeviceInfo = ReadDevice(library, signatureSettings.Password, signatureSettings.SlotId)
                });
            }
            catch (Exception ex)
            {
                return new GetDeviceInfoResult { ResultCode = ResultCodes.Error, ResultMessage = ex.Message };
            }
        }

        /// <summary>
        /// Without a password only the slots are listed; their certificates and keys are read after login.
        /// </summary>
        public static GetDeviceInfoResult GetDeviceInfoByPassword(string libraryPath, string password = null)
        {
            // A null loginSlotId makes ReadDevice give the same password to every initialized
            // slot, so each of them is logged into with it.
            return Run(libraryPath, library => new GetDeviceInfoResult { DeviceInfo = ReadDevice(library, password, null) });
        }

        public static GetSlotInfoResult GetslotInfo(string libraryPath, string password, int slotId)
        {
            return Run(libraryPath, library =>
            {
                // The library's slot id is cast to int before comparing. Only slots with a token
                // present are searched, so a slot without a token gives the not-found result.
                var slot = library.GetSlotList(SlotsType.WithTokenPresent).FirstOrDefault(s => (int)s.SlotId == slotId);
                if (slot == null)
                    return new GetSlotInfoResult { ResultCode = ResultCodes.Error, ResultMessage = string.Format("{0} numaralı slot bulunamadı.", slotId) };
                return new GetSlotInfoResult { Slot = ReadSlot(slot, password) };
            });
        }

        private static T Run<T>(string libraryPath, Func<IPkcs11Library, T> read) where T : BaseResult, new()
        {
            try
            {
                // The using unloads the library as soon as read returns. read must therefore
                // finish all token work and return plain data, never live slot or session objects.
                using (var library = Factories.Pkcs11LibraryFactory.LoadPkcs11Library(Factories, libraryPath, AppType.MultiThreaded))
                    return read(library);
            }
            catch (Pkcs11Exception ex) when (ex.RV == CKR.CKR_PIN_INCORRECT)
            {
                // A wrong PIN raised by session.Login gets its own message. Any other failure,
                // such as a library file that cannot be loaded, returns the exception's message.
                return new T { ResultCode = ResultCodes.Error, ResultMessage = "Şifre hatalı." };
            }
            catch (Exception ex)
            {
                return new T { ResultCode = ResultCodes.Error, ResultMessage = ex.Message };
            }
        }

        private static DeviceInfo ReadDevice(IPkcs11Library library, string password, int? loginSlotId)
        {
            var info = library.GetInfo();
            return new DeviceInfo
            {
                Library = new LibraryInfo { Description = info.LibraryDescription, Manufacturer = info.ManufacturerId },
                Slots = library.GetSlotList(SlotsType.WithTokenPresent).Where(s => s.GetTokenInfo().TokenFlags.TokenInitialized)
                    .Select(s => ReadSlot(s, loginSlotId == null || loginSlotId == (int)s.SlotId ? password : null)).ToList()
            };
        }

        private static NSlot ReadSlot(ISlot slot, string password)
        {
            var nslot = new NSlot
            {
                SlotId = (int)slot.SlotId, TokenLabel = slot.GetTokenInfo().Label, SignerCertificates = new List<NCertificate>(),
                SignerPrivateKeys = new List<NPrivateKey>(), SignerPublicKeys = new List<NPublicKey>()
            };
            // A null or empty password returns only the id and label. The three lists are empty
            // rather than null, so callers can enumerate them.
            if (string.IsNullOrEmpty(password))
                return nslot;
            using (var session = slot.OpenSession(SessionType.ReadOnly))
            {
                // Login sits outside the try. If it fails, Logout is not called, but the using
                // still closes the session.
                session.Login(CKU.CKU_USER, password);
                try
                {
                    // new X509Certificate2 parses the CKA_VALUE bytes. An unparsable value throws;
                    // the finally logs out first, and Run then turns the exception into an error
                    // result.
                    nslot.SignerCertificates = Find(session, CKO.CKO_CERTIFICATE, CKA.CKA_VALUE)
                        .Select(o => new NCertificate { HandleId = o.Key, SignerCertificate = new X509Certificate2(o.Value.GetValueAsByteArray()) }).ToList();
                    nslot.SignerPrivateKeys = Find(session, CKO.CKO_PRIVATE_KEY, CKA.CKA_LABEL)
                        .Select(o => new NPrivateKey { HandleId = o.Key, Label = o.Value.GetValueAsString() }).ToList();
                    nslot.SignerPublicKeys = Find(session, CKO.CKO_PUBLIC_KEY, CKA.CKA_LABEL)
                        .Select(o => new NPublicKey { HandleId = o.Key, Label = o.Value.GetValueAsString() }).ToList();
                    return nslot;
                }
                finally
                {
                    session.Logout();
                }
            }
        }

        private static IEnumerable<KeyValuePair<int, IObjectAttribute>> Find(ISession session, CKO objectClass, CKA attribute)
        {
            // The template matches only CKA_CLASS, so every object of that class on the token is
            // returned. Each handle is paired with the one requested attribute, e.g. certificate
            // handle 5 with its CKA_VALUE.
            var template = new List<IObjectAttribute> { session.Factories.ObjectAttributeFactory.Create(CKA.CKA_CLASS, objectClass) };
            // ToList runs the attribute reads now, while the session is still logged in. Deferred
            // enumeration would run them after the Logout in ReadSlot.
            return session.FindAllObjects(template)
                .Select(h => new KeyValuePair<int, IObjectAttribute>((int)h.ObjectId, session.GetAttributeValue(h, new List<CKA> { attribute })[0]))
                .ToList();
        }
    }
}
