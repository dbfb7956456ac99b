// Stand-in for the maker's Podatelna libraries (DsLibrary for data boxes, EmailLibrary for e-mail) and
// the Spisovka settings. A "server" is a folder: its Dorucene\ holds the messages waiting to be
// received and its Odeslane\ what was sent. Messages are files, *.zfo for data boxes, *.eml for e-mail.
using System;
using System.IO;
using System.Net.Mail;
using Belvanor.TISNet.AppLibrary;
using Belvanor.TISNet.CfgLibrary;

namespace Belvanor.Podatelna
{
    internal static class Prenos
    {
        // Sends Odchozi\ to the server, then receives the server's Dorucene\ into the registry.
        internal static void OdeslatAPrijmout(string server, string maska, Guid idPodaciDenik)
        {
            string data = TISNetSettingsProvider.SlozkaDatTISNet;
            server = Path.Combine(data, server);
            if (!Directory.Exists(server))
                throw new DirectoryNotFoundException("Server není dostupný: " + server);
            Presunout(data + @"Odchozi\", server + @"\Odeslane\", maska);
            Presunout(server + @"\Dorucene\", data + @"Podatelna\" + idPodaciDenik + @"\", maska);
        }

        internal static void PrenestDoSpisovky(Guid idFunkceUzivatele, string maska)
        {
            string data = TISNetSettingsProvider.SlozkaDatTISNet;
            if (Directory.Exists(data + @"Podatelna\"))
                foreach (string denik in Directory.GetDirectories(data + @"Podatelna\"))
                    Presunout(denik + @"\", data + @"Spisovka\" + idFunkceUzivatele + @"\", maska);
        }

        private static void Presunout(string odkud, string kam, string maska)
        {
            if (!Directory.Exists(odkud))
                return;
            Directory.CreateDirectory(kam);
            foreach (string soubor in Directory.GetFiles(odkud, maska))
                File.Move(soubor, kam + Path.GetFileName(soubor));
        }
    }
}

namespace Belvanor.Podatelna.DsLibrary
{
    public static class Nastaveni
    {
        public static Guid? IdUzivatele;
        internal static string AdresaDs;

        public static string DbID => TISNetSettingsProvider.Nastaveni("DbID") ?? Properties.Resources.DbIDBezVlastnika;

        public static void NacistAdresyDsWebovychSluzebZDatabaze()
        {
            AdresaDs = TISNetSettingsProvider.Nastaveni("AdresaDs");
        }
    }
}

namespace Belvanor.Podatelna.DsLibrary.Properties
{
    public static class Resources
    {
        public static string DbIDBezVlastnika => "-------";
    }
}

namespace Belvanor.Podatelna.DsLibrary.Akce
{
    public static class OdeslatAPrijmout
    {
        public static void Provest(Guid idFunkceUzivatele, Guid idPodaciDenik)
        {
            Prenos.OdeslatAPrijmout(Path.Combine(Nastaveni.AdresaDs, Nastaveni.DbID), "*.zfo", idPodaciDenik);
        }
    }

    public static class PrenestVseDoSpisovky
    {
        public static void Provest(Guid idFunkceUzivatele)
        {
            Prenos.PrenestDoSpisovky(idFunkceUzivatele, "*.zfo");
        }
    }
}

namespace Belvanor.Podatelna.EmailLibrary
{
    public static class Nastaveni
    {
        public static Guid? IdUzivatele;

        public static bool JsouNacteniEmailKlienti => TISNetSettingsProvider.Nastaveni("EmailKlient") != null;
    }

    public static class EmailySpravcum
    {
        private static string smtp;
        private static string adresy;

        public static void NastavitEmailySpravcu(string smtpServer, string emaily)
        {
            smtp = smtpServer;
            adresy = emaily;
        }

        // Sends the error to the administrators' addresses (comma-separated); false when it could not.
        public static bool OdeslatChybuEmailem(ChybaAplikace chyba)
        {
            try
            {
                using (SmtpClient klient = new SmtpClient(smtp))
                    klient.Send(new MailMessage(adresy.Split(',')[0], adresy, "Chyba: " + chyba.Message, chyba.ToString()));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Belvanor.Podatelna.EmailLibrary.Akce
{
    public static class OdeslatAPrijmout
    {
        public static void Provest(Guid idFunkceUzivatele, Guid idPodaciDenik)
        {
            Prenos.OdeslatAPrijmout(TISNetSettingsProvider.Nastaveni("EmailKlient"), "*.eml", idPodaciDenik);
        }
    }

    public static class PrenestVseDoSpisovky
    {
        public static void Provest(Guid idFunkceUzivatele)
        {
            Prenos.PrenestDoSpisovky(idFunkceUzivatele, "*.eml");
        }
    }
}

namespace Belvanor.Spisovka.WinLibrary.Properties
{
    public class Settings
    {
        public static readonly Settings Default = new Settings();

        public Guid PodaciDenik
        {
            get
            {
                Guid.TryParse(TISNetSettingsProvider.Nastaveni("PodaciDenik"), out Guid id);
                return id;
            }
        }
    }
}
