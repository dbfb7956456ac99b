/*
 * Main window of the application, built on the shared podatelna main form. The constructor creates
 * the designer controls first and then applies rights, because NastaveniFormulare works on groups
 * that InitializeComponent has already set up. On load it opens either the desktop or the
 * documents module, depending on the info control. The Plocha button returns to the desktop only
 * when that is allowed.
 */
using System;
using DevExpress.XtraEditors;
using Belvanor.TISNet.WinLibrary;

namespace Belvanor.PodaciDenik.WinApp
{
    public class FrmMain : Podatelna.WinLibrary.FrmMainPodatelna
    {
        private System.ComponentModel.IContainer components;
        private SimpleButton btnPlocha;

        public FrmMain()
        {
            InitializeComponent();

            NastaveniFormulare();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A count of zero or an empty id clears the ZobrazitPisemnosti flag and opens the
            // desktop instead of the documents module.
            if (uscPodaciDenikInfo.Pocet == 0 || uscPodaciDenikInfo.PodaciDenikId == Guid.Empty)
            {
                ZobrazitPisemnosti = false;
                ZobrazPlochu();
            }
            else
                ZobrazPisemnosti();
        }

        private void btnPlocha_Click(object sender, EventArgs e)
        {
            // Because of short-circuiting, ZavriModulyDesktopPanelu runs only when no windows are
            // open. The desktop is refreshed and shown only if closing the modules succeeds.
            if (!JsouOtevrenaOkna() && ZavriModulyDesktopPanelu())
            {
                ObnovPlochu();
                ZobrazPlochu();
            }
        }

        private void NastaveniFormulare()
        {
            //prava
            ZobrazitAdministraci = ProgramWin.UzivatelJeSpravce;
            ZobrazitAdministraciDs =
                ZobrazitPristupyKUctumDs =
                ZobrazitUctyDs = false;

            // Moves the print group to the last index, so with 5 groups it ends at index 4.
            dostupneAdministrace.Groups.Move(dostupneAdministrace.Groups.IndexOf(administraceTisk), dostupneAdministrace.Groups.Count - 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnPlocha = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.desktopPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dostupneModuly)).BeginInit();
            this.dostupneModuly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menuPanel)).BeginInit();
            this.menuPanel.SuspendLayout();
            this.navBarGroupControlAdministrace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dostupneAdministrace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.desktopTemp)).BeginInit();
            this.SuspendLayout();
            // 
            // administaceDs
            // 
            this.administaceDs.Expanded = false;
            // 
            // administraceEmail
            // 
            this.administraceEmail.Expanded = false;
            // 
            // navBarItemPisemnosti
            // 
            this.navBarItemPisemnosti.Caption = "Podatelna";
            // 
            // navBarItemZasilky
            // 
            this.navBarItemZasilky.Visible = false;
            // 
            // uscPodaciDenikInfo
            // 
            this.uscPodaciDenikInfo.TabIndex = 2;
            // 
            // navBarItemVecneSkupiny
            // 
            this.navBarItemVecneSkupiny.Visible = false;
            // 
            // navBarItemAdresati
            // 
            this.navBarItemAdresati.Visible = false;
            // 
            // dostupneModuly
            // 
            this.dostupneModuly.OptionsNavPane.ExpandedWidth = 116;
            this.dostupneModuly.OptionsNavPane.ShowExpandButton = false;
            this.dostupneModuly.OptionsNavPane.ShowOverflowPanel = false;
            this.dostupneModuly.OptionsNavPane.ShowSplitter = false;
            // 
            // modulyAdministrace
            // 
            this.modulyAdministrace.Caption = "Nastavení";
            // 
            // navBarItemOdbory
            // 
            this.navBarItemOdbory.Visible = false;
            // 
            // navBarItemPlocha
            // 
            this.navBarItemPlocha.Visible = false;
            // 
            // navBarItemPoslaniZpravy
            // 
            this.navBarItemPoslaniZpravy.Visible = false;
            // 
            // uscUzivatelAplikaceSFunkcemi
            // 
            this.uscUzivatelAplikaceSFunkcemi.TabIndex = 1;
            // 
            // navBarItemZpravy
            // 
            this.navBarItemZpravy.Visible = false;
            // 
            // menuPanel
            // 
            this.menuPanel.Controls.Add(this.btnPlocha);
            this.menuPanel.Controls.SetChildIndex(this.btnPlocha, 0);
            this.menuPanel.Controls.SetChildIndex(this.uscUzivatelAplikaceSFunkcemi, 0);
            this.menuPanel.Controls.SetChildIndex(this.uscPodaciDenikInfo, 0);
            // 
            // dostupneAdministrace
            // 
            this.dostupneAdministrace.OptionsNavPane.ExpandedWidth = 98;
            // 
            // btnPlocha
            // 
            this.btnPlocha.Location = new System.Drawing.Point(12, 4);
            this.btnPlocha.Name = "btnPlocha";
            this.btnPlocha.Size = new System.Drawing.Size(75, 23);
            this.btnPlocha.TabIndex = 0;
            this.btnPlocha.Text = "Plocha";
            this.btnPlocha.Click += new System.EventHandler(this.btnPlocha_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(944, 708);
            this.Name = "FrmMain";
            this.Text = "PodacíDeník";
            this.ZobrazitAdresaty = false;
            this.ZobrazitOdbory = false;
            this.ZobrazitPlochu = false;
            this.ZobrazitPodaciDenikInfo = true;
            this.ZobrazitPoslaniZpravy = false;
            this.ZobrazitUzivateleAplikaceSFunkcemi = true;
            this.ZobrazitVecneSkupiny = false;
            this.ZobrazitZasilky = false;
            this.ZobrazitZpravy = false;
            ((System.ComponentModel.ISupportInitialize)(this.desktopPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dostupneModuly)).EndInit();
            this.dostupneModuly.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.menuPanel)).EndInit();
            this.menuPanel.ResumeLayout(false);
            this.navBarGroupControlAdministrace.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dostupneAdministrace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.desktopTemp)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
