// Stand-in for the main window of the maker's Podatelna WinLibrary, which FrmMain builds on: the menu
// panel with the registry info and the user, the module navigation, and the desktop panel that shows
// the desktop or the registry's documents (its files in the data folder).
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Belvanor.TISNet.CfgLibrary;
using Belvanor.TISNet.WinLibrary;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;

namespace Belvanor.Podatelna.WinLibrary
{
    public class UscPodaciDenikInfo : Label
    {
        public Guid PodaciDenikId => Spisovka.WinLibrary.Properties.Settings.Default.PodaciDenik;

        internal string Slozka => TISNetSettingsProvider.SlozkaDatTISNet + @"Podatelna\" + PodaciDenikId + @"\";

        public int Pocet => Directory.Exists(Slozka) ? Directory.GetFiles(Slozka).Length : 0;
    }

    public class FrmMainPodatelna : Form
    {
        protected PanelControl menuPanel = new PanelControl { Dock = DockStyle.Top, Height = 40 };
        protected UscPodaciDenikInfo uscPodaciDenikInfo = new UscPodaciDenikInfo { Dock = DockStyle.Right, AutoSize = true };
        protected Label uscUzivatelAplikaceSFunkcemi = new Label { Dock = DockStyle.Right, AutoSize = true };
        protected NavBarControl dostupneModuly = new NavBarControl { Dock = DockStyle.Left, AutoSize = false, Width = 180 };
        protected NavBarItem navBarItemPisemnosti = new NavBarItem { Caption = "Písemnosti" },
            navBarItemZasilky = new NavBarItem { Caption = "Zásilky" },
            navBarItemVecneSkupiny = new NavBarItem { Caption = "Věcné skupiny" },
            navBarItemAdresati = new NavBarItem { Caption = "Adresáti" },
            navBarItemOdbory = new NavBarItem { Caption = "Odbory" },
            navBarItemPlocha = new NavBarItem { Caption = "Plocha" },
            navBarItemPoslaniZpravy = new NavBarItem { Caption = "Poslání zprávy" },
            navBarItemZpravy = new NavBarItem { Caption = "Zprávy" };
        protected NavBarGroup modulyAdministrace = new NavBarGroup { Caption = "Administrace" };
        protected NavBarGroupControlContainer navBarGroupControlAdministrace = new NavBarGroupControlContainer { AutoSize = true };
        protected NavBarControl dostupneAdministrace = new NavBarControl();
        protected NavBarGroup administraceTisk = new NavBarGroup { Caption = "Tisk" },
            administaceDs = new NavBarGroup { Caption = "Datové schránky" }, administraceEmail = new NavBarGroup { Caption = "E-mail" };
        private readonly NavBarItem navBarItemUctyDs = new NavBarItem { Caption = "Účty DS" },
            navBarItemPristupyKUctumDs = new NavBarItem { Caption = "Přístupy k účtům DS" };
        protected PanelControl desktopPanel = new PanelControl { Dock = DockStyle.Fill }, desktopTemp = new PanelControl { Dock = DockStyle.Fill };
        private readonly Label obsahPlochy = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public FrmMainPodatelna()
        {
            NavBarGroup moduly = new NavBarGroup { Caption = "Moduly" };
            moduly.Controls.AddRange(new Control[] { navBarItemPisemnosti, navBarItemZasilky, navBarItemVecneSkupiny,
                navBarItemAdresati, navBarItemOdbory, navBarItemPlocha, navBarItemPoslaniZpravy, navBarItemZpravy });
            administaceDs.Controls.AddRange(new Control[] { navBarItemUctyDs, navBarItemPristupyKUctumDs });
            dostupneAdministrace.Controls.AddRange(new Control[] { administraceTisk, administaceDs, administraceEmail });
            navBarGroupControlAdministrace.Controls.Add(dostupneAdministrace);
            modulyAdministrace.Controls.Add(navBarGroupControlAdministrace);
            dostupneModuly.Controls.AddRange(new Control[] { moduly, modulyAdministrace });
            uscUzivatelAplikaceSFunkcemi.Text = "Uživatel " + ProgramWin.IdUzivatele
                + "\nFunkce " + TISNet.WinLibrary.Properties.Settings.Default.FunkceUzivatele;
            menuPanel.Controls.AddRange(new Control[] { uscUzivatelAplikaceSFunkcemi, uscPodaciDenikInfo });
            desktopTemp.Controls.Add(obsahPlochy);
            Controls.AddRange(new Control[] { desktopPanel, dostupneModuly, menuPanel });
            navBarItemPisemnosti.Click += (s, e) => ZobrazPisemnosti();
            navBarItemPlocha.Click += (s, e) => ZobrazPlochu();
            ObnovPlochu();
        }

        public bool ZobrazitDatoveSchranky { get; set; }
        public bool ZobrazitEmaily { get; set; }
        public bool ZobrazitPisemnosti { set => navBarItemPisemnosti.Visible = value; }
        public bool ZobrazitZasilky { set => navBarItemZasilky.Visible = value; }
        public bool ZobrazitVecneSkupiny { set => navBarItemVecneSkupiny.Visible = value; }
        public bool ZobrazitAdresaty { set => navBarItemAdresati.Visible = value; }
        public bool ZobrazitOdbory { set => navBarItemOdbory.Visible = value; }
        public bool ZobrazitPlochu { set => navBarItemPlocha.Visible = value; }
        public bool ZobrazitPoslaniZpravy { set => navBarItemPoslaniZpravy.Visible = value; }
        public bool ZobrazitZpravy { set => navBarItemZpravy.Visible = value; }
        public bool ZobrazitAdministraci { set => modulyAdministrace.Visible = value; }
        public bool ZobrazitAdministraciDs { set => administaceDs.Visible = value; }
        public bool ZobrazitUctyDs { set => navBarItemUctyDs.Visible = value; }
        public bool ZobrazitPristupyKUctumDs { set => navBarItemPristupyKUctumDs.Visible = value; }
        public bool ZobrazitPodaciDenikInfo { set => uscPodaciDenikInfo.Visible = value; }
        public bool ZobrazitUzivateleAplikaceSFunkcemi { set => uscUzivatelAplikaceSFunkcemi.Visible = value; }

        // Lists the registry's data-box and e-mail messages, each kind only when it is set up.
        public void ZobrazPisemnosti()
        {
            ListBox seznam = new ListBox { Dock = DockStyle.Fill };
            seznam.Items.AddRange(Directory.GetFiles(uscPodaciDenikInfo.Slozka)
                .Where(s => (ZobrazitDatoveSchranky && s.EndsWith(".zfo")) || (ZobrazitEmaily && s.EndsWith(".eml")))
                .Select(Path.GetFileName).ToArray());
            ZavriModulyDesktopPanelu();
            desktopPanel.Controls.Add(seznam);
        }

        public void ZobrazPlochu()
        {
            ZavriModulyDesktopPanelu();
            desktopPanel.Controls.Add(desktopTemp);
        }

        public void ObnovPlochu()
        {
            uscPodaciDenikInfo.Text = "Podací deník " + uscPodaciDenikInfo.PodaciDenikId + "\n" + uscPodaciDenikInfo.Pocet + " písemností";
            obsahPlochy.Text = "Plocha\n\n" + uscPodaciDenikInfo.Text;
        }

        public bool JsouOtevrenaOkna() => OwnedForms.Length > 0;

        public bool ZavriModulyDesktopPanelu()
        {
            desktopPanel.Controls.Clear();
            return true;
        }
    }
}
