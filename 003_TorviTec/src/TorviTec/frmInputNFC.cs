using System;
using System.Windows.Forms;

namespace TorviTec
{
    /// <summary>
    /// Asks for the URI to write to the NFC tag: its prefix (cbURL, filled by the caller with
    /// MyItem entries) and the rest (txtURL).
    /// </summary>
    public class frmInputNFC : Form
    {
        public ComboBox cbURL = new ComboBox();
        public TextBox txtURL = new TextBox();

        public frmInputNFC(frmMain owner)
        {
            this.Owner = owner;
            this.Text = "Write NFC";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(420, 80);

            this.cbURL.Name = "cbURL";
            this.cbURL.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbURL.Location = new System.Drawing.Point(10, 10);
            this.cbURL.Width = 110;
            this.txtURL.Name = "txtURL";
            this.txtURL.Location = new System.Drawing.Point(125, 10);
            this.txtURL.Width = 285;
            this.Controls.Add(this.cbURL);
            this.Controls.Add(this.txtURL);

            Button btOK = new Button { Name = "btOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(250, 45) };
            Button btCancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(335, 45) };
            this.Controls.Add(btOK);
            this.Controls.Add(btCancel);
            this.AcceptButton = btOK;
            this.CancelButton = btCancel;
        }

        /// <summary>
        /// Selects the longest prefix that the text starts with and puts the rest in txtURL; text
        /// with no known prefix keeps the first prefix and goes whole into txtURL.
        /// </summary>
        public void SetNFCText(string text)
        {
            int best = -1;
            for (int i = 0; i < this.cbURL.Items.Count; i++)
            {
                string prefix = ((MyItem)this.cbURL.Items[i]).Name;
                if (text.StartsWith(prefix) && (best < 0 || prefix.Length > ((MyItem)this.cbURL.Items[best]).Name.Length))
                {
                    best = i;
                }
            }
            this.cbURL.SelectedIndex = best >= 0 ? best : 0;
            this.txtURL.Text = best >= 0 ? text.Substring(((MyItem)this.cbURL.Items[best]).Name.Length) : text;
        }
    }

    /// <summary>
    /// A combo entry shown by its name and carrying a value.
    /// </summary>
    public class MyItem
    {
        public MyItem(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// Four flags over the bytes of one value: Composite reads them together.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct SampleUnion
    {
        [System.Runtime.InteropServices.FieldOffset(0)]
        public bool Flag1;
        [System.Runtime.InteropServices.FieldOffset(1)]
        public bool Flag2;
        [System.Runtime.InteropServices.FieldOffset(2)]
        public bool Flag3;
        [System.Runtime.InteropServices.FieldOffset(3)]
        public bool Flag4;
        [System.Runtime.InteropServices.FieldOffset(0)]
        public int Composite;
    }
}
