/*
 * Builds a softhsm2 token for the tests in the order the tools need. It writes a config file and
 * an openssl config, points SOFTHSM2_CONF at the config, initialises the token and creates a key
 * and self-signed certificate with openssl. It imports the key, then logs in through Pkcs11Interop
 * to store the certificate as a private object. The slot number is found by the token label,
 * because softhsm picks it. Run executes each tool in the token folder and throws with its output
 * on failure. Dispose deletes the folder and with it the token.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;

namespace EFaturaLibs.Tests
{
    // A softhsm2 token of its own in a temporary folder, holding an RSA key pair (openssl, imported by
    // softhsm2-util) and its certificate (not a CA), which is private: seen only after login, as the
    // signing cards the program reads.
    public sealed class SoftHsmToken : IDisposable
    {
        public const string Library = "/usr/lib/softhsm/libsofthsm2.so";
        public const string Pin = "5678";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "softhsm-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set from the slot softhsm assigned, found by label in the constructor.
        /// </summary>
        public readonly int SlotId;

        public SoftHsmToken()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "tokens"));
            // Tokens are stored as files under this folder only.
            File.WriteAllText(Path.Combine(Folder, "softhsm2.conf"), "directories.tokendir = " + Path.Combine(Folder, "tokens") + "\nobjectstore.backend = file\n");
            // The ext section is applied to the certificate through x509_extensions and marks it
            // as not a CA; the empty dn section is allowed because the subject comes from -subj.
            File.WriteAllText(Path.Combine(Folder, "openssl.cnf"), "[req]\ndistinguished_name = dn\nx509_extensions = ext\n[dn]\n[ext]\nbasicConstraints = CA:FALSE\n");
            // Set for the whole process before any tool runs or the library loads, since both read
            // the config it names.
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", Path.Combine(Folder, "softhsm2.conf"));
            // --free takes the first free slot, which is why the slot is looked up by label below.
            Run("softhsm2-util", "--init-token --free --label EFatura --so-pin 1234 --pin " + Pin);
            // Relative file names resolve in Folder because Run sets the working directory; -nodes
            // leaves the key unencrypted, so the import needs no passphrase.
            Run("openssl", "req -config openssl.cnf -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=EFaturaImza -keyout key.pem -outform DER -out cert.der");
            Run("softhsm2-util", "--import key.pem --token EFatura --label imza --id 01 --pin " + Pin);

            var factories = new Pkcs11InteropFactories();
            using (var library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, Library, AppType.MultiThreaded))
            {
                // First throws if no slot holds a token labelled EFatura.
                var slot = library.GetSlotList(SlotsType.WithTokenPresent).First(s => s.GetTokenInfo().Label == "EFatura");
                SlotId = (int)slot.SlotId;
                using (var session = slot.OpenSession(SessionType.ReadWrite))
                {
                    // Logging in as user is needed to create a private object.
                    session.Login(CKU.CKU_USER, Pin);
                    var f = session.Factories.ObjectAttributeFactory;
                    var certificate = new X509Certificate2(Path.Combine(Folder, "cert.der"));
                    // CKA_TOKEN true stores the certificate on the token, so later sessions and
                    // DeviceProvider see it; CKA_PRIVATE true hides it until login.
                    session.CreateObject(new List<IObjectAttribute>
                    {
                        f.Create(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE), f.Create(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509), f.Create(CKA.CKA_TOKEN, true),
                        f.Create(CKA.CKA_PRIVATE, true), f.Create(CKA.CKA_LABEL, "imza"), f.Create(CKA.CKA_SUBJECT, certificate.SubjectName.RawData),
                        f.Create(CKA.CKA_VALUE, certificate.RawData)
                    });
                    session.Logout();
                }
            }
        }

        private void Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Stdout is drained asynchronously while stderr is read, so the child cannot block
                // on one full pipe while the other is being read.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // Any nonzero exit code stops the constructor, with the command and both outputs
                // in the message.
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(program + " " + arguments + ": " + output.Result + error);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
