/*
 * Builds a small dialog with one millisecond spinner and OK and Cancel buttons; the caller shows
 * it and reads the spinner's Value.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Asks for one number in milliseconds (reply timeout or send timeout); the caller reads
/// spCommandDelay after OK.
/// </summary>
public class frmInput : Form
    {
    /// <summary>
    /// Public so callers reach its Value directly; no property wraps it.
    /// </summary>
    public NumericUpDown spCommandDelay = new NumericUpDown();

    public frmInput()
        {
        Text = "TimeOut - Delay";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MaximizeBox = false;
        MinimizeBox = false;
        ClientSize = new System.Drawing.Size(250, 80);

        Controls.Add(new Label { Text = "ms", Location = new System.Drawing.Point(140, 14), AutoSize = true });
        spCommandDelay.Name = "spCommandDelay";
        // Values are kept within 1 to 60000 ms, so 0 cannot be entered, and the arrows step by
        // 100.
        spCommandDelay.Minimum = 1;
        spCommandDelay.Maximum = 60000;
        spCommandDelay.Increment = 100;
        spCommandDelay.Location = new System.Drawing.Point(10, 10);
        spCommandDelay.Width = 120;
        Controls.Add(spCommandDelay);

        Button btOK = new Button { Name = "btOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(80, 45) };
        Button btCancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 45) };
        Controls.Add(btOK);
        Controls.Add(btCancel);
        AcceptButton = btOK;
        CancelButton = btCancel;
        }
    }
