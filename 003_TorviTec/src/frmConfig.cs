/*
 * Builds a fixed-size port settings dialog in code, with one labelled drop-down list per serial
 * setting and OK and Cancel buttons. SetComportSetting copies a SerialPort's current values into
 * the lists, and GetComportSettings copies the selected entries back onto a port. The item types
 * must therefore match what those two methods convert: strings for baud rate and data bits, and
 * enum values for the rest.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

/// <summary>
/// Port settings dialog. SetComportSetting fills it from a port; GetComportSettings copies the
/// chosen values back, which the callers do only after OK.
/// </summary>
public class frmConfig : Form
    {
    private ComboBox cbBaudRate = new ComboBox();
    private ComboBox cbDataBits = new ComboBox();
    private ComboBox cbParity = new ComboBox();
    private ComboBox cbStopBits = new ComboBox();
    private ComboBox cbHandshake = new ComboBox();

    public frmConfig()
        {
        Text = "Port Settings";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MaximizeBox = false;
        MinimizeBox = false;
        ClientSize = new System.Drawing.Size(250, 190);

        // Baud rate and data bits are held as strings and the other lists as enum values, so a
        // port value is selected only when it equals an item. A port with 5 or 6 data bits, or
        // with an unlisted baud rate, has no matching entry.
        cbBaudRate.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
        cbDataBits.Items.AddRange(new object[] { "7", "8" });
        cbParity.Items.AddRange(new object[] { Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space });
        cbStopBits.Items.AddRange(new object[] { StopBits.One, StopBits.OnePointFive, StopBits.Two });
        cbHandshake.Items.AddRange(new object[] { Handshake.None, Handshake.XOnXOff, Handshake.RequestToSend, Handshake.RequestToSendXOnXOff });
        AddRow(0, "Baud rate", "cbBaudRate", cbBaudRate, ComboBoxStyle.DropDownList);
        AddRow(1, "Data bits", "cbDataBits", cbDataBits, ComboBoxStyle.DropDownList);
        AddRow(2, "Parity", "cbParity", cbParity, ComboBoxStyle.DropDownList);
        AddRow(3, "Stop bits", "cbStopBits", cbStopBits, ComboBoxStyle.DropDownList);
        AddRow(4, "Handshake", "cbHandshake", cbHandshake, ComboBoxStyle.DropDownList);

        Button btOK = new Button { Name = "btOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(80, 155) };
        Button btCancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 155) };
        Controls.Add(btOK);
        Controls.Add(btCancel);
        AcceptButton = btOK;
        CancelButton = btCancel;
        }

    public frmConfig(Form owner) : this()
        {
        Owner = owner;
        }

    /// <summary>
    /// Rows are 28 pixels apart, and each box sits 3 pixels above its label so the texts line up.
    /// Row 4 puts the label at y 125 and the box at y 122, just above the buttons at 155.
    /// </summary>
    private void AddRow(int row, string text, string name, ComboBox box, ComboBoxStyle style)
        {
        Controls.Add(new Label { Text = text, Location = new System.Drawing.Point(10, 13 + row * 28), AutoSize = true });
        box.Name = name;
        box.DropDownStyle = style;
        box.Location = new System.Drawing.Point(100, 10 + row * 28);
        box.Width = 140;
        Controls.Add(box);
        }

    public void SetComportSetting(SerialPort port)
        {
        cbBaudRate.Text = port.BaudRate.ToString();
        cbDataBits.SelectedItem = port.DataBits.ToString();
        cbParity.SelectedItem = port.Parity;
        cbStopBits.SelectedItem = port.StopBits;
        cbHandshake.SelectedItem = port.Handshake;
        }

    public void GetComportSettings(ref SerialPort port)
        {
        port.BaudRate = Convert.ToInt32(cbBaudRate.Text);
        port.DataBits = Convert.ToInt32(cbDataBits.SelectedItem);
        // Enum items are unboxed directly, so a list with nothing selected gives a null item and
        // this cast throws before the remaining settings are copied.
        port.Parity = (Parity)cbParity.SelectedItem;
        port.StopBits = (StopBits)cbStopBits.SelectedItem;
        port.Handshake = (Handshake)cbHandshake.SelectedItem;
        }
    }
