// Stand-in for the maker's TIS*NET framework (CfgLibrary, AppLibrary with Predlohy and Servis,
// WinLibrary): the data folder and its settings file nastaveni.txt, the signed-in user taken from the
// settings instead of a sign-in service, the message log zpravy.txt and the error report.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Belvanor.TISNet.AppLibrary;
using Belvanor.TISNet.AppLibrary.Predlohy;
using Belvanor.TISNet.CfgLibrary;

namespace Belvanor.TISNet.CfgLibrary
{
    public static class TISNetSettingsProvider
    {
        public static string SlozkaDatTISNet = AppDomain.CurrentDomain.BaseDirectory + @"data\";
        public static bool JeSqlKonfigurace;

        // One line of nastaveni.txt is "Name=Value"; a missing key is null.
        internal static string Nastaveni(string klic)
        {
            string soubor = SlozkaDatTISNet + "nastaveni.txt";
            return File.Exists(soubor)
                ? File.ReadLines(soubor).Where(r => r.StartsWith(klic + "=")).Select(r => r.Substring(klic.Length + 1)).FirstOrDefault()
                : null;
        }
    }
}

namespace Belvanor.TISNet.AppLibrary
{
    public static class EngineAplikace
    {
        public static Guid? IdUzivatele;
    }

    public class ChybaAplikace : Exception
    {
        public ChybaAplikace(Exception ex) : base(ex.Message, ex)
        {
        }
    }
}

namespace Belvanor.TISNet.AppLibrary.Predlohy
{
    public static class ProgramApp
    {
        public static event Func<ChybaAplikace, bool> OdeslatChybuEmailem;

        public static string EmailProSmtp => TISNetSettingsProvider.Nastaveni("EmailProSmtp");
        public static string EmailyProChyby => TISNetSettingsProvider.Nastaveni("EmailyProChyby");

        public static bool MajiSeOdesilatChybyEmailem(string[] args) => args.Contains("/email");

        internal static void OznamitChybu(Exception ex) => OdeslatChybuEmailem?.Invoke(new ChybaAplikace(ex));
    }
}

namespace Belvanor.TISNet.AppLibrary.Servis
{
    public static class ZpravyServis
    {
        public static void ZapsatZpravu(Guid idUzivatele, Guid? idObjektu, Guid? idZaznamu, int modul, int kod,
            Guid? idZpravy, string text, string podrobnosti)
        {
            File.AppendAllText(TISNetSettingsProvider.SlozkaDatTISNet + "zpravy.txt", string.Join("\t",
                DateTime.Now, idUzivatele, modul, kod, text, podrobnosti) + Environment.NewLine);
        }
    }
}

namespace Belvanor.TISNet.WinLibrary
{
    public static class ProgramWin
    {
        public static bool UzivatelJeSpravce;
        public static bool PodporaNapovedaPouzeNazevModulu;
        public static string PodporaNapovedaServer;
        public static string ProduktWeb;
        public static string ProduktKod;

        public static Guid? IdUzivatele => EngineAplikace.IdUzivatele;

        // Sign-in stand-in: the user is the one that the setting IdUzivatele names.
        public static bool MainWinLogin(string[] args)
        {
            string id = TISNetSettingsProvider.Nastaveni("IdUzivatele");
            EngineAplikace.IdUzivatele = id == null ? (Guid?)null : new Guid(id);
            return id != null;
        }

        public static void ZobrazitChybu(Exception ex)
        {
            ProgramApp.OznamitChybu(ex);
            MessageBox.Show(ex.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace Belvanor.TISNet.WinLibrary.Properties
{
    public class Settings
    {
        public static readonly Settings Default = new Settings();

        public Guid FunkceUzivatele
        {
            get
            {
                Guid.TryParse(TISNetSettingsProvider.Nastaveni("FunkceUzivatele"), out Guid id);
                return id;
            }
        }
    }
}
