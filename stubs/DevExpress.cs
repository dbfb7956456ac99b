// Stand-in for the DevExpress controls that src/ uses (XtraEditors, XtraNavBar): plain Windows Forms
// controls with the members that src/ and the Podatelna window stand-in call.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button { }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraNavBar
{
    // The groups stand top-down in the order of Groups.
    public class NavBarControl : FlowLayoutPanel, ISupportInitialize
    {
        public NavBarControl()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoSize = true;
        }

        public NavPaneOptions OptionsNavPane { get; } = new NavPaneOptions();

        public NavBarGroupCollection Groups => (NavBarGroupCollection)Controls;

        protected override ControlCollection CreateControlsInstance() => new NavBarGroupCollection(this);

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class NavPaneOptions
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; }
        public bool ShowOverflowPanel { get; set; }
        public bool ShowSplitter { get; set; }
    }

    public class NavBarGroupCollection : Control.ControlCollection
    {
        public NavBarGroupCollection(Control vlastnik) : base(vlastnik)
        {
        }

        public void Move(int odkud, int kam) => SetChildIndex(this[odkud], kam);
    }

    // Shows its caption above its items or its container.
    public class NavBarGroup : FlowLayoutPanel
    {
        private readonly Label popisek = new Label { AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };

        public NavBarGroup()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoSize = true;
            Controls.Add(popisek);
        }

        public string Caption { set => popisek.Text = value; }

        public bool Expanded { get; set; }
    }

    public class NavBarItem : Button
    {
        public string Caption { set => Text = value; }
    }

    public class NavBarGroupControlContainer : Panel { }
}
