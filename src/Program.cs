/*
 * Application entry point. The static constructor extends the assembly probing path to the library
 * subfolders before any library type is loaded. Main then applies the command-line switches for
 * configuration and administrator rights, sets product and help constants, and optionally routes
 * errors to e-mail. After login it either runs unattended batch actions through ZpracovaniCmd or
 * opens FrmMain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Belvanor.Podatelna.EmailLibrary;
using Belvanor.TISNet.AppLibrary;
using Belvanor.TISNet.AppLibrary.Predlohy;
using Belvanor.TISNet.AppLibrary.Servis;
using Belvanor.TISNet.CfgLibrary;
using Belvanor.TISNet.WinLibrary;

namespace Belvanor.PodaciDenik.WinApp
{
    static class Program
    {
        static Program()
        {
            // Only the first entry is prefixed with RelativeSearchPath through {0}. The other
            // folders are relative entries separated by semicolons.
            const string privateBinPath =
                @"{0}knihovny\belvanor;" +
                @"knihovny\devexpress;" +
                @"knihovny\chilkat;" +
                @"knihovny\itextsharp;";
            string privatePath = string.Format(privateBinPath, AppDomain.CurrentDomain.RelativeSearchPath);
            MethodInfo setPrivateBinPathMethod =
                typeof(AppDomain).GetMethod("InternalSetPrivateBinPath", BindingFlags.NonPublic | BindingFlags.Instance);
            // The method is looked up by name among the non-public members. If it is not found,
            // the null-conditional call leaves the probing path unchanged.
            setPrivateBinPathMethod?.Invoke(AppDomain.CurrentDomain, new object[] { privatePath });
        }

        /// <summary>
        /// Hlavní vstupní bod aplikace.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Takes the first argument that starts with /cfg in any letter case and has more after
            // it. For example, /cfgTest gives the suffix Test.
            string sKonfigurace = args.FirstOrDefault(
                s => (s.StartsWith("/cfg", StringComparison.InvariantCultureIgnoreCase) && s.Length > 4));

            if (sKonfigurace != null)
            {
                // The suffix becomes a subfolder of the default data folder with a trailing
                // backslash. The folder and the /admin right are applied only if that subfolder
                // exists.
                string dat = TISNetSettingsProvider.SlozkaDatTISNet + sKonfigurace.Substring(4) + @"\";
                if (Directory.Exists(dat))
                {
                    TISNetSettingsProvider.SlozkaDatTISNet = dat;
                    ProgramWin.UzivatelJeSpravce = args.Contains("/admin");
                }
            }

            // /noadmin can only clear the flag, so it overrides /admin.
            ProgramWin.UzivatelJeSpravce = ProgramWin.UzivatelJeSpravce && !args.Contains("/noadmin");

            ProgramWin.PodporaNapovedaPouzeNazevModulu = true;
            ProgramWin.PodporaNapovedaServer = "http://napoveda.produkt.example/";
            ProgramWin.ProduktWeb = "http://www.produkt.example";
            ProgramWin.ProduktKod = "PD";

            TISNetSettingsProvider.JeSqlKonfigurace = true;

            //Určení SMTP serveru odkterého se budou odesílat emaily TIS*NET aplikace
            if (ProgramApp.MajiSeOdesilatChybyEmailem(args))
            {
                EmailySpravcum.NastavitEmailySpravcu(ProgramApp.EmailProSmtp, ProgramApp.EmailyProChyby);
                ProgramApp.OdeslatChybuEmailem += ProgramApp_OdeslatChybuEmailem;
            }

            // If login fails, nothing else runs. If ZpracovaniCmd reports that it handled the
            // batch switches, no window is shown.
            if (ProgramWin.MainWinLogin(args))
            {
                if (!ZpracovaniCmd(args))
                {
                    // The logged-in user id is copied into both the e-mail and the data-box
                    // settings before FrmMain is created.
                    Guid? id = EngineAplikace.IdUzivatele;
                    Podatelna.EmailLibrary.Nastaveni.IdUzivatele = id;
                    Podatelna.DsLibrary.Nastaveni.IdUzivatele = id;
                    using (FrmMain mainWin = new FrmMain())
                    {
                        // Data boxes are shown only when DbID differs from the DbIDBezVlastnika
                        // resource value.
                        mainWin.ZobrazitDatoveSchranky = Podatelna.DsLibrary.Nastaveni.DbID != Podatelna.DsLibrary.Properties.Resources.DbIDBezVlastnika;
                        mainWin.ZobrazitEmaily = Podatelna.EmailLibrary.Nastaveni.JsouNacteniEmailKlienti;
                        Application.Run(mainWin);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the error to EmailySpravcum and returns its bool result to ProgramApp.
        /// </summary>
        static private bool ProgramApp_OdeslatChybuEmailem(ChybaAplikace chyba)
        {
            return EmailySpravcum.OdeslatChybuEmailem(chyba);
        }

        /// <summary>
        /// Returns false, so the window opens, when neither -o nor -p is given or when the stored
        /// function or journal id is empty. Returns true once the batch actions complete.
        /// </summary>
        private static bool ZpracovaniCmd(string[] args)
        {
            bool bFrontaPrijmu = args.Contains("-o");
            bool bPrenosDoSpisovky = args.Contains("-p");
            bool bProlog = args.Contains("-i");
            if (args == null || args.Length == 0 || !(bFrontaPrijmu || bPrenosDoSpisovky))
                return false;

            Guid idFunkceUzivatele = TISNet.WinLibrary.Properties.Settings.Default.FunkceUzivatele;
            if (idFunkceUzivatele == Guid.Empty)
                return false;

            Guid idPodaciDenik = Belvanor.Spisovka.WinLibrary.Properties.Settings.Default.PodaciDenik;
            if (idPodaciDenik == Guid.Empty)
                return false;

            //inicializace 
            Podatelna.DsLibrary.Nastaveni.NacistAdresyDsWebovychSluzebZDatabaze();

            try
            {
                //automaticke akce
                if (bFrontaPrijmu)
                {
                    // With -o, send-and-receive runs for data boxes first and then for e-mail.
                    // When -p is also given, these steps run before the transfer.
                    Podatelna.DsLibrary.Akce.OdeslatAPrijmout.Provest(idFunkceUzivatele, idPodaciDenik);
                    Podatelna.EmailLibrary.Akce.OdeslatAPrijmout.Provest(idFunkceUzivatele, idPodaciDenik);
                }

                if (bPrenosDoSpisovky)
                {
                    // With -p, the transfer runs for data boxes first and then for e-mail, using
                    // only the function id.
                    Podatelna.DsLibrary.Akce.PrenestVseDoSpisovky.Provest(idFunkceUzivatele);
                    Podatelna.EmailLibrary.Akce.PrenestVseDoSpisovky.Provest(idFunkceUzivatele);
                }

                return true;
            }
            catch (Exception ex)
            {
                //zapis zpravy
                if (bProlog)
                    ZpravyServis.ZapsatZpravu(ProgramWin.IdUzivatele.Value, null, null,
                        110, 420,
                        null, "Došlo k chybě při samočinné komunikaci s datovou schránkou.", ex.Message);

                ProgramWin.ZobrazitChybu(ex);
                Environment.Exit(-1);
                return true;
            }
        }
    }
}
