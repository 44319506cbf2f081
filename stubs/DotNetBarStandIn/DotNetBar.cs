// Stand-in for the DevComponents.DotNetBar controls that TorviTec's frmMain declares, a library
// that cannot be had here. Each is a thin subclass of the matching Windows Forms control or
// tool-strip item; the types frmMain only declares just exist.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button { }

    public class LabelX : Label { }

    public class PanelEx : Panel { }

    /// <summary>The menu bar.</summary>
    public class Bar : MenuStrip { }

    /// <summary>A menu entry, or a command button in an explorer bar.</summary>
    public class ButtonItem : ToolStripMenuItem { }

    /// <summary>A check box in a menu or explorer bar; a click toggles Checked before the Click handlers run, as they read the new state.</summary>
    public class CheckBoxItem : ToolStripControlHost
    {
        public CheckBoxItem() : base(new CheckBox { AutoSize = true })
        {
            ControlAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Control.Click += (sender, e) => OnClick(e);
            Control.TextChanged += (sender, e) => Control.Size = Control.GetPreferredSize(System.Drawing.Size.Empty);
        }

        public bool Checked
        {
            get { return ((CheckBox)Control).Checked; }
            set { ((CheckBox)Control).Checked = value; }
        }
    }

    public class TextBoxItem : ToolStripTextBox
    {
        protected override void OnBoundsChanged()
        {
            // Mono keeps a hosted box at its own width; it fills the item as on Windows.
            Control.Width = Width;
            base.OnBoundsChanged();
        }
    }

    public class LabelItem : ToolStripLabel { }

    /// <summary>A vertical strip at the left of its container, holding group captions and their items one below the other.</summary>
    public class ExplorerBar : ToolStrip
    {
        public ExplorerBar()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            Dock = DockStyle.Left;
            AutoSize = false;
        }
    }

    /// <summary>The caption of a group in an explorer bar; the group's items follow it.</summary>
    public class ExplorerBarGroupItem : ToolStripLabel
    {
        public ExplorerBarGroupItem()
        {
            Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold);
        }
    }

    public class ClickEventArgs : EventArgs { }

    public class DockSite : Panel { }

    public class DotNetBarManager : Component { }

    public class StyleManager : Component { }

    public class TabControl : Control { }

    public class TabControlPanel : Panel { }

    public class TabItem : Component { }

    namespace Controls
    {
        public class GroupPanel : GroupBox { }
    }

    namespace Layout
    {
        public class LayoutSpacerItem : Component { }
    }
}

namespace DevComponents.Editors
{
    public class ComboItem : Component { }
}
