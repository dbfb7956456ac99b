/*
 * Tests run the program's entry point and its FrmMain window against throwaway data folders. Data
 * builds each folder under the exe's data\ and points TISNetSettingsProvider.SlozkaDatTISNet at
 * it, so every test sees only its own files. Spustit invokes Main in-process and closes any window
 * on the first idle moment, while Okno builds FrmMain directly and Pole reads its non-public
 * fields by reflection. The transfer tests check where message files end up, and the window tests
 * check what FrmMain lists and shows. Tests run one at a time because they share static state such
 * as the data folder and ProgramWin.UzivatelJeSpravce.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvanor.PodaciDenik.WinApp;
using Belvanor.TISNet.CfgLibrary;
using Belvanor.TISNet.WinLibrary;
using DevExpress.XtraNavBar;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belvanor.PodaciDenik.Testy
{
    public class Testy
    {
        // The sample settings: the user 3f2a6c1e…, the data box pdx7k2m, the servers isds and posta.
        static readonly string Nastaveni = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "nastaveni.txt"));
        /// <summary>
        /// Denik is a registry folder relative to a data folder, and the tests expect received
        /// messages to land there; Funkce is the Spisovka subfolder the tests expect. Both end
        /// without or with "/" so file names can be appended by concatenation.
        /// </summary>
        const string Funkce = "7b9e2d40-1c6f-4a3e-8f52-9d0c3e6a1b28", Denik = "Podatelna/c4d81f36-5a27-4b9e-a0d3-6e1f8b2c7a95/";

        // Makes a data folder under the exe's data\ with the settings and empty files, and selects it.
        static string Data(string nastaveni, params string[] soubory)
        {
            // Each call gets a new folder, "T" plus a dashless GUID, so leftovers from earlier
            // tests never show up; the trailing "/" lets later paths be joined by plain
            // concatenation.
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "T" + Guid.NewGuid().ToString("N")) + "/";
            // Every listed file is created empty, and nastaveni.txt is always added and filled
            // with the settings text.
            foreach (string soubor in soubory.Concat(new[] { "nastaveni.txt" }))
            {
                // This creates the parent folders of nested paths such as
                // "isds/pdx7k2m/Dorucene/c.zfo".
                Directory.CreateDirectory(Path.GetDirectoryName(data + soubor));
                File.WriteAllText(data + soubor, soubor == "nastaveni.txt" ? nastaveni : "");
            }
            // Every settings lookup and file path in the stubs now resolves against this folder,
            // though Main may still change it (KonfiguraceASpravce checks that).
            TISNetSettingsProvider.SlozkaDatTISNet = data;
            return data;
        }

        // Runs Main; true when a window opened (it is closed at once).
        static bool Spustit(params string[] args)
        {
            // The field is static, so it is reset here in case an earlier test left it true.
            ProgramWin.UzivatelJeSpravce = false;
            bool okno = false;
            // Idle fires once Main has shown a window and entered its message loop, and closing
            // every open form lets that loop end so Invoke returns. If Main shows no form, okno
            // stays false.
            EventHandler zavrit = (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => { okno = true; f.Close(); });
            Application.Idle += zavrit;
            // EntryPoint is the static Main of the assembly that holds FrmMain, so the target is
            // null and args is passed as its single string[] argument.
            typeof(FrmMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
            Application.Idle -= zavrit;
            return okno;
        }

        /// <summary>
        /// Protected fields of the base window are found this way, but private ones declared only
        /// on a base class are not. A wrong name makes GetField return null, and GetValue then
        /// throws.
        /// </summary>
        static T Pole<T>(Form okno, string nazev) => (T)okno.GetType().GetField(nazev, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(okno);

        static FrmMain Okno(bool ds = true, bool email = true)
        {
            // Showing the form raises Load, so whatever FrmMain sets up on loading has run before
            // a test inspects it.
            FrmMain okno = new FrmMain { ZobrazitDatoveSchranky = ds, ZobrazitEmaily = email };
            okno.Show();
            return okno;
        }

        /// <summary>
        /// Single fails the test unless desktopPanel holds exactly one ListBox; the list's items
        /// are the shown file names.
        /// </summary>
        static object[] Seznam(FrmMain okno) => Pole<Control>(okno, "desktopPanel").Controls.OfType<ListBox>().Single().Items.Cast<object>().ToArray();

        [Fact]
        public void OdeslatAPrijmout()
        {
            // With the sample settings, "-o" is expected to move a.zfo and b.eml from Odchozi into
            // the Odeslane folders of the isds/pdx7k2m and posta servers, to receive both servers'
            // Dorucene files into the registry folder, and to open no window.
            string d = Data(Nastaveni, "Odchozi/a.zfo", "Odchozi/b.eml", "isds/pdx7k2m/Dorucene/c.zfo", "posta/Dorucene/d.eml");
            Assert.False(Spustit("-o"));
            foreach (string soubor in new[] { "isds/pdx7k2m/Odeslane/a.zfo", "posta/Odeslane/b.eml", Denik + "c.zfo", Denik + "d.eml" })
                Assert.True(File.Exists(d + soubor), soubor);
        }

        [Fact]
        public void PrenosDoSpisovkyVcetnePrijatychVTomtoBehu()
        {
            // e.eml sits in another registry folder, "jiny". All three files are expected in
            // Spisovka, which shows that "-p" sweeps every registry folder, including messages
            // received by "-o" in the same run.
            string d = Data(Nastaveni, "isds/pdx7k2m/Dorucene/c.zfo", "posta/Dorucene/d.eml", "Podatelna/jiny/e.eml");
            Assert.False(Spustit("-o", "-p"));
            Assert.Equal(new[] { "c.zfo", "d.eml", "e.eml" }, Directory.GetFiles(d + "Spisovka/" + Funkce).Select(Path.GetFileName).OrderBy(s => s));
        }

        [Theory]
        [InlineData("IdUzivatele=", false)]
        [InlineData("FunkceUzivatele=", true)]
        [InlineData("PodaciDenik=", true)]
        public void BezNastaveniSeNicNeprenese(string klic, bool okno)
        {
            // Turning "Key=" into "X=" removes that setting, so its lookup gives null. Without
            // IdUzivatele, sign-in fails and no window is expected; without FunkceUzivatele or
            // PodaciDenik, a window still opens. In every case a.zfo must stay in Odchozi.
            string d = Data(Nastaveni.Replace(klic, "X="), "Odchozi/a.zfo", "isds/pdx7k2m/Dorucene/c.zfo");
            Assert.Equal(okno, Spustit("-o", "-p"));
            Assert.True(File.Exists(d + "Odchozi/a.zfo"));
        }

        [Theory]
        [InlineData("/cfgSpravce /admin", @"Spravce\", true)]
        [InlineData("/cfgSpravce /admin /noadmin", @"Spravce\", false)]
        [InlineData("/cfgSpravce", @"Spravce\", false)]
        [InlineData("/cfgNeni /admin", "", false)]
        public void KonfiguraceASpravce(string args, string slozka, bool spravce)
        {
            // The empty file Spravce/x only makes the Spravce subfolder exist. Because the
            // settings are empty, no window is expected, and "/cfgNeni", which names no folder,
            // must leave the data folder unchanged.
            string d = Data("", @"Spravce/x");
            // The case strings are split on spaces into separate arguments. Administrator rights
            // are expected only with /admin and without /noadmin.
            Assert.False(Spustit(args.Split(' ')));
            Assert.Equal(d + slozka, TISNetSettingsProvider.SlozkaDatTISNet);
            Assert.Equal(spravce, ProgramWin.UzivatelJeSpravce);
        }

        // The error is logged (-i), then e-mailed (/email) to a mail server of the test's own.
        [Fact(Timeout = 30000)]
        public async Task ChybaSeZapiseDoZpravAOdesleEmailem()
        {
            string d = Data(Nastaveni), prijato = "", radek;
            bool data = false;
            // This listener on loopback port 25 acts as the mail server that the child process
            // connects to.
            TcpListener server = new TcpListener(IPAddress.Loopback, 25);
            server.Start();
            // The exe runs as a separate process under mono, with /cfg plus this test's folder
            // name, so it logs and mails from this test's data.
            using (Process exe = Process.Start(new ProcessStartInfo("mono", "PodaciDenik.exe -o -i /email /cfg" + Path.GetFileName(d.TrimEnd('/')))
                { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false }))
            using (TcpClient klient = await server.AcceptTcpClientAsync())
            {
                StreamReader cteni = new StreamReader(klient.GetStream());
                StreamWriter zapis = new StreamWriter(klient.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                // After the 220 greeting, each command line is recorded and answered 250, except
                // DATA, which gets 354 and switches into data mode. In data mode, body lines get
                // no reply until the lone "." line, which gets 250 and ends data mode because "."
                // is not "DATA". QUIT ends the loop without a reply and is not recorded.
                for (zapis.WriteLine("220 test"); (radek = cteni.ReadLine()) != "QUIT"; prijato += radek + "\n")
                    if (!data || radek == ".")
                        zapis.WriteLine((data = radek == "DATA") ? "354 data" : "250 ok");
                server.Stop();
                exe.Kill();
            }
            // The message must be addressed to the administrator address from the sample settings.
            Assert.Contains("RCPT TO:<spravce@localhost>", prijato);
            // The log line is tab-separated and must contain the time, the sample user, module
            // 110, code 420, the message text, and details mentioning isds.
            Assert.Matches("^[^\t]+\t3f2a6c1e-8d4b-4e7a-9c15-2b7e0d9a4f61\t110\t420\tDošlo k chybě při samočinné komunikaci s datovou schránkou.\t.*isds.*$",
                File.ReadAllLines(d + "zpravy.txt").Single());
        }

        [Fact]
        public void PisemnostiJenNastavenychDruhu()
        {
            // Three files lie in the registry folder, and the window opens with e-mail turned off.
            Data(Nastaveni, Denik + "a.zfo", Denik + "b.eml", Denik + "c.zfo");
            using (FrmMain okno = Okno(email: false))
            {
                Assert.Equal(new[] { "a.zfo", "c.zfo" }, Seznam(okno).OrderBy(s => s));
                // Only the .zfo files are listed, but the count shows 3, because the info label
                // counts every file in the registry folder whatever its kind.
                Assert.Contains("\n3 písemností", Pole<Control>(okno, "uscPodaciDenikInfo").Text);
            }
            using (FrmMain okno = Okno(ds: false))
                Assert.Equal(new[] { "b.eml" }, Seznam(okno));
        }

        [Theory]
        [InlineData("DbID=")]
        [InlineData("PodaciDenik=")]
        public void PrazdnyDenikOteviraPlochu(string klic)
        {
            // Without DbID or PodaciDenik, the window is expected to open on the desktop, with
            // Písemnosti hidden.
            Data(Nastaveni.Replace(klic, "X="));
            using (FrmMain okno = Okno())
            {
                Assert.Same(Pole<Control>(okno, "desktopTemp"), Pole<Control>(okno, "desktopPanel").Controls[0]);
                Assert.False(Pole<NavBarItem>(okno, "navBarItemPisemnosti").Visible);
            }
        }

        [Fact]
        public void PlochaSeObnoviJenBezOtevrenychOken()
        {
            string d = Data(Nastaveni, Denik + "a.zfo");
            using (FrmMain okno = Okno())
            {
                // This file is added after the window opened, so the count of 2 proves that the
                // desktop button recounts the files.
                File.WriteAllText(d + Denik + "b.zfo", "");
                Button plocha = Pole<Button>(okno, "btnPlocha");
                plocha.PerformClick();
                Assert.Contains("\n2 písemností", Pole<Control>(okno, "desktopTemp").Controls[0].Text);
                Pole<NavBarItem>(okno, "navBarItemPisemnosti").PerformClick();
                // An owned form makes OwnedForms non-empty, and the second click must then leave
                // the document list in place, not replace it with the desktop.
                new Form { Owner = okno }.Show();
                plocha.PerformClick();
                Assert.Equal(2, Seznam(okno).Length);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NavigaceANastaveniProSpravce(bool spravce)
        {
            Data(Nastaveni, Denik + "a.zfo");
            // The flag is set directly, because Okno does not go through Spustit, which would
            // reset it.
            ProgramWin.UzivatelJeSpravce = spravce;
            using (FrmMain okno = Okno())
            {
                NavBarItem pisemnosti = Pole<NavBarItem>(okno, "navBarItemPisemnosti");
                Assert.Equal(new[] { pisemnosti }, pisemnosti.Parent.Controls.OfType<NavBarItem>().Where(p => p.Visible));
                // The panel is cleared first, so Seznam sees only the list that the click creates.
                Pole<Control>(okno, "desktopPanel").Controls.Clear();
                pisemnosti.PerformClick();
                Assert.Single(Seznam(okno));
                Assert.Equal(spravce, Pole<Control>(okno, "modulyAdministrace").Visible);
                NavBarGroupCollection skupiny = Pole<NavBarControl>(okno, "dostupneAdministrace").Groups;
                // Tisk is expected last among the administration groups, although it was added
                // first.
                Assert.Equal(skupiny.Count - 1, skupiny.IndexOf(Pole<NavBarGroup>(okno, "administraceTisk")));
                Assert.False(Pole<NavBarGroup>(okno, "administaceDs").Visible);
            }
        }
    }
}
