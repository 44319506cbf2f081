/*
 * Configures the connected pen from the main form. It picks the connection type, composes tag info
 * as a series of block writes, selects the active reader bands, and writes an NFC URI record. The
 * sending handlers build a text command, log it through InfoAddEx or InfoAdd2, and pass it to
 * SendFString_COM; most then report OK or ERROR. Handlers that send disable their own button and
 * re-enable it in a finally block. They also set state shared with the rest of the form, such as
 * InfoCommand, MultiPenCommand, NFCText and myNFCTag, before sending.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace TorviTec
{
	public partial class frmMain : Form
	{
		/// <summary>
		/// Refills the port list for the chosen transport and then restores the stored port value.
		/// An index other than 0 or 1 leaves the list untouched.
		/// </summary>
		private void cbConnection_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbConnection.SelectedIndex == 1)
			{
				FillComportComboBoxUSB();
				SetPortValue(spComportValue);
				return;
			}
			if (cbConnection.SelectedIndex == 0)
			{
				FillComportComboBoxBluetooth();
				SetPortValue(spComportValue);
			}
		}

		/// <summary>
		/// Each SendX helper writes one fixed code byte into the given block with a "cw
		/// &lt;block&gt;,&lt;code&gt;" command. It echoes the command to the log and returns the
		/// send result, so callers can chain the helpers with &amp;&amp;.
		/// </summary>
		private bool SendUID(string Block)
		{
			InfoAdd2("> cw " + Block + ",80");
			return SendFString_COM("cw " + Block + ",80", true, 100, true);
		}

		private bool SendTime(string Block)
		{
			InfoAdd2("> cw " + Block + ",82");
			return SendFString_COM("cw " + Block + ",82", true, 100, true);
		}

		private bool SendDate(string Block)
		{
			InfoAdd2("> cw " + Block + ",83");
			return SendFString_COM("cw " + Block + ",83", true, 100, true);
		}

		private bool SendTyp(string Block)
		{
			InfoAdd2("> cw " + Block + ",81");
			return SendFString_COM("cw " + Block + ",81", true, 100, true);
		}

		private bool SendStrich(string Block)
		{
			InfoAdd2("> cw " + Block + ",2D");
			return SendFString_COM("cw " + Block + ",2D", true, 100, true);
		}

		private bool SendENTER(string Block)
		{
			InfoAdd2("> cw " + Block + ",0D");
			return SendFString_COM("cw " + Block + ",0D", true, 100, true);
		}

		private bool SendEnde(string Block)
		{
			InfoAdd2("> cw " + Block + ",00");
			return SendFString_COM("cw " + Block + ",00", true, 100, true);
		}

		/// <summary>
		/// Builds the tag layout from the Date, Time and Type checkboxes. The eight if-blocks cover
		/// all eight combinations exactly once, so only one sequence runs per click.
		/// </summary>
		private void btSetTagInfo_Click(object sender, EventArgs e)
		{
			InfoCommand = 2;
			InfoAddEx(btSetTagInfo.Text, InfoCommand);
			try
			{
				btSetTagInfo.Enabled = false;
				InfoAddEx("Wait...", 2);
				// Blocks are numbered from 31 upward, with a separator after each selected field,
				// then UID, ENTER and the end marker. Because && short-circuits, writing stops at
				// the first failed send and ERROR is logged.
				if (!cbDate.Checked && !cbTime.Checked && !cbType.Checked)
				{
					if (SendUID("31") && SendENTER("32") && SendEnde("33"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				// All three fields selected takes the longest sequence, blocks 31 to 39.
				if (cbDate.Checked && cbTime.Checked && cbType.Checked)
				{
					if (SendDate("31") && SendStrich("32") && SendTime("33") && SendStrich("34") && SendTyp("35") && SendStrich("36") && SendUID("37") && SendENTER("38") && SendEnde("39"))
					{
						InfoAddEx(btSetTagInfo.Text + " OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				if (!cbDate.Checked && cbTime.Checked && cbType.Checked)
				{
					if (SendTime("31") && SendStrich("32") && SendTyp("33") && SendStrich("34") && SendUID("35") && SendENTER("36") && SendEnde("37"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				// For example, Date and Type gives Date 31, sep 32, Type 33, sep 34, UID 35, ENTER
				// 36, end 37.
				if (cbDate.Checked && !cbTime.Checked && cbType.Checked)
				{
					if (SendDate("31") && SendStrich("32") && SendTyp("33") && SendStrich("34") && SendUID("35") && SendENTER("36") && SendEnde("37"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				if (cbDate.Checked && cbTime.Checked && !cbType.Checked)
				{
					if (SendDate("31") && SendStrich("32") && SendTime("33") && SendStrich("34") && SendUID("35") && SendENTER("36") && SendEnde("37"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				if (!cbDate.Checked && !cbTime.Checked && cbType.Checked)
				{
					if (SendTyp("31") && SendStrich("32") && SendUID("33") && SendENTER("34") && SendEnde("35"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				if (cbDate.Checked && !cbTime.Checked && !cbType.Checked)
				{
					if (SendDate("31") && SendStrich("32") && SendUID("33") && SendENTER("34") && SendEnde("35"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
					}
					else
					{
						InfoAddEx("ERROR", 2);
					}
				}
				if (!cbDate.Checked && cbTime.Checked && !cbType.Checked)
				{
					// This early return still passes through the finally block, so the button is
					// re-enabled.
					if (SendTime("31") && SendStrich("32") && SendUID("33") && SendENTER("34") && SendEnde("35"))
					{
						InfoAddEx(btSetTagInfo.Text + " = OK", InfoCommand);
						return;
					}
					InfoAddEx("ERROR", 2);
				}
			}
			finally
			{
				btSetTagInfo.Enabled = true;
			}
		}

		/// <summary>
		/// Keeps the UID box checked; every sequence above sends the UID, so it cannot be
		/// deselected.
		/// </summary>
		private void cbUID_Click(object sender, EventArgs e)
		{
			if (!cbUID.Checked)
			{
				cbUID.Checked = true;
			}
		}

		private void CopyItem_Click(object sender, EventArgs e)
		{
			if (InfoBox.SelectedItem != null)
			{
				Clipboard.SetText(InfoBox.SelectedItem.ToString(), TextDataFormat.Text);
			}
		}

		private void InfoMultiPenItem_Click(object sender, EventArgs e)
		{
			MessageBox.Show("Sample Devices Ltd\r\nwww.vendor.example\r\n(c)2017 / (13.04.2017 1427)\r\nDRADELOR MultiPen 1.5");
		}

		/// <summary>
		/// Logs each stored block as key, hex value and its ASCII decoding. ToDictionary only wraps
		/// each pair as a key with the value true.
		/// </summary>
		private void btNFCBlocks_Click(object sender, EventArgs e)
		{
			foreach (KeyValuePair<KeyValuePair<string, string>, bool> keyValuePair in myNFCTag.BlockData.ToDictionary((KeyValuePair<string, string> item) => item, (KeyValuePair<string, string> item) => true))
			{
				InfoAddEx(keyValuePair.Key.Key + " " + keyValuePair.Key.Value + " " + myNFCTag.HexToASCII(keyValuePair.Key.Value), 1);
			}
		}

		/// <summary>
		/// Logs Composite after each flag assignment, so the effect of each assignment on the
		/// combined value can be read off step by step.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			SampleUnion sampleUnion = default(SampleUnion);
			sampleUnion.Flag1 = false;
			InfoAddEx(sampleUnion.Composite.ToString(), 1);
			sampleUnion.Flag2 = false;
			InfoAddEx(sampleUnion.Composite.ToString(), 1);
			sampleUnion.Flag3 = false;
			InfoAddEx(sampleUnion.Composite.ToString(), 1);
			sampleUnion.Flag4 = true;
			InfoAddEx(sampleUnion.Composite.ToString(), 1);
		}

		/// <summary>
		/// Encodes the checked bands as a two-digit bit mask: LF adds 1, HF adds 2 and UHF adds 4.
		/// For example, LF and UHF checked gives 1 + 4 = 5, returned as "05". It also refreshes the
		/// button text from the checkbox Tags and shows the code in the group header.
		/// </summary>
		private string CheckReaderBits()
		{
			string result = "00";
			if (!cbReaderLF.Checked && !cbReaderHF.Checked && !cbReaderUHF.Checked)
			{
				result = "00";
			}
			if (cbReaderLF.Checked && !cbReaderHF.Checked && !cbReaderUHF.Checked)
			{
				result = "01";
			}
			if (!cbReaderLF.Checked && cbReaderHF.Checked && !cbReaderUHF.Checked)
			{
				result = "02";
			}
			if (cbReaderLF.Checked && cbReaderHF.Checked && !cbReaderUHF.Checked)
			{
				result = "03";
			}
			if (!cbReaderLF.Checked && !cbReaderHF.Checked && cbReaderUHF.Checked)
			{
				result = "04";
			}
			if (cbReaderLF.Checked && !cbReaderHF.Checked && cbReaderUHF.Checked)
			{
				result = "05";
			}
			if (!cbReaderLF.Checked && cbReaderHF.Checked && cbReaderUHF.Checked)
			{
				result = "06";
			}
			if (cbReaderLF.Checked && cbReaderHF.Checked && cbReaderUHF.Checked)
			{
				result = "07";
			}
			btActiveReader.Text = string.Concat(new object[] { "Set Reader ", cbReaderLF.Tag, " ", cbReaderHF.Tag, " ", cbReaderUHF.Tag });
			exBarGroupActiveReader.Text = "Active Reader[" + result + "]";
			return result;
		}

		/// <summary>
		/// Inverse of CheckReaderBits: decodes the mask into checkbox states and checks the set
		/// button whenever any band is on. Any string outside "00" to "07" changes nothing.
		/// </summary>
		private void SetReaderCheckBits(string value)
		{
			switch (value)
			{
			case "00":
				cbReaderLF.Checked = false;
				cbReaderHF.Checked = false;
				cbReaderUHF.Checked = false;
				btActiveReader.Checked = false;
				break;
			case "01":
				cbReaderLF.Checked = true;
				cbReaderHF.Checked = false;
				cbReaderUHF.Checked = false;
				btActiveReader.Checked = true;
				break;
			case "02":
				cbReaderLF.Checked = false;
				cbReaderHF.Checked = true;
				cbReaderUHF.Checked = false;
				btActiveReader.Checked = true;
				break;
			case "03":
				cbReaderLF.Checked = true;
				cbReaderHF.Checked = true;
				cbReaderUHF.Checked = false;
				btActiveReader.Checked = true;
				break;
			case "04":
				cbReaderLF.Checked = false;
				cbReaderHF.Checked = false;
				cbReaderUHF.Checked = true;
				btActiveReader.Checked = true;
				break;
			case "05":
				cbReaderLF.Checked = true;
				cbReaderHF.Checked = false;
				cbReaderUHF.Checked = true;
				btActiveReader.Checked = true;
				break;
			case "06":
				cbReaderLF.Checked = false;
				cbReaderHF.Checked = true;
				cbReaderUHF.Checked = true;
				btActiveReader.Checked = true;
				break;
			case "07":
				cbReaderLF.Checked = true;
				cbReaderHF.Checked = true;
				cbReaderUHF.Checked = true;
				btActiveReader.Checked = true;
				break;
			}
		}

		/// <summary>
		/// Uses the same mask as SetReaderCheckBits but sets Enabled rather than Checked, so only
		/// the bands in the mask can be toggled. "00" also disables the set button.
		/// </summary>
		private void SetReaderBits(string value)
		{
			switch (value)
			{
			case "00":
				cbReaderLF.Enabled = false;
				cbReaderHF.Enabled = false;
				cbReaderUHF.Enabled = false;
				btActiveReader.Enabled = false;
				break;
			case "01":
				cbReaderLF.Enabled = true;
				cbReaderHF.Enabled = false;
				cbReaderUHF.Enabled = false;
				btActiveReader.Enabled = true;
				break;
			case "02":
				cbReaderLF.Enabled = false;
				cbReaderHF.Enabled = true;
				cbReaderUHF.Enabled = false;
				btActiveReader.Enabled = true;
				break;
			case "03":
				cbReaderLF.Enabled = true;
				cbReaderHF.Enabled = true;
				cbReaderUHF.Enabled = false;
				btActiveReader.Enabled = true;
				break;
			case "04":
				cbReaderLF.Enabled = false;
				cbReaderHF.Enabled = false;
				cbReaderUHF.Enabled = true;
				btActiveReader.Enabled = true;
				break;
			case "05":
				cbReaderLF.Enabled = true;
				cbReaderHF.Enabled = false;
				cbReaderUHF.Enabled = true;
				btActiveReader.Enabled = true;
				break;
			case "06":
				cbReaderLF.Enabled = false;
				cbReaderHF.Enabled = true;
				cbReaderUHF.Enabled = true;
				btActiveReader.Enabled = true;
				break;
			case "07":
				cbReaderLF.Enabled = true;
				cbReaderHF.Enabled = true;
				cbReaderUHF.Enabled = true;
				btActiveReader.Enabled = true;
				break;
			}
		}

		/// <summary>
		/// The Tag holds the band label only while the box is checked. CheckReaderBits reads the
		/// Tag to build the button caption, so the Tag must be set before that call.
		/// </summary>
		private void cbReaderLF_Click(object sender, EventArgs e)
		{
			cbReaderLF.Tag = "";
			if (cbReaderLF.Checked)
			{
				cbReaderLF.Tag = "LF";
			}
			CheckReaderBits();
		}

		private void cbReaderHF_Click(object sender, EventArgs e)
		{
			cbReaderHF.Tag = "";
			if (cbReaderHF.Checked)
			{
				cbReaderHF.Tag = "HF";
			}
			CheckReaderBits();
		}

		private void cbReaderUHF_Click(object sender, EventArgs e)
		{
			cbReaderUHF.Tag = "";
			if (cbReaderUHF.Checked)
			{
				cbReaderUHF.Tag = "UHF";
			}
			CheckReaderBits();
		}

		private void btActiveReader_Click(object sender, EventArgs e)
		{
			bool flag = false;
			string value = CheckReaderBits();
			InfoCommand = 2;
			MultiPenCommand = "cw 03";
			InfoAddEx(btActiveReader.Text, InfoCommand);
			InfoAddEx("Wait...", 2);
			try
			{
				btActiveReader.Enabled = false;
				flag = SendFString_COM("cw 09," + value, false, 0, true);
			}
			finally
			{
				if (flag)
				{
					InfoAddEx(btActiveReader.Text + " = OK", InfoCommand);
				}
				else
				{
					InfoAddEx("ERROR", 2);
				}
				btActiveReader.Enabled = true;
			}
		}

		/// <summary>
		/// Disables every reader control before querying, then sends "cr 08" for hardware, waits
		/// one second, and sends "cr 09" for the configuration. Nothing in this handler re-enables
		/// the reader controls.
		/// </summary>
		private void btCheckReaderConfig_Click(object sender, EventArgs e)
		{
			bool flag = false;
			InfoCommand = 2;
			SetReaderBits("00");
			InfoAddEx(btCheckReaderConfig.Text, InfoCommand);
			InfoAddEx("Wait...", 2);
			try
			{
				btCheckReaderConfig.Enabled = false;
				MultiPenCommand = "cr 08";
				InfoAddEx("Check Hardware...", 2);
				flag = SendFString_COM("cr 08", false, 0, true);
				Delay(1000);
				InfoAddEx("Check Config...", 2);
				MultiPenCommand = "cr 09";
				// flag is reassigned here, so the OK or ERROR line reflects only the "cr 09" send.
				flag = SendFString_COM("cr 09", false, 0, true);
			}
			finally
			{
				if (flag)
				{
					InfoAddEx(btCheckReaderConfig.Text + " = OK", InfoCommand);
				}
				else
				{
					InfoAddEx("ERROR", 2);
				}
				btCheckReaderConfig.Enabled = true;
			}
		}

		/// <summary>
		/// Shows the input dialog with the four URI prefixes, keyed "01" to "04", and pre-fills it
		/// with the last entered text.
		/// </summary>
		private void btWriteNFC_Click(object sender, EventArgs e)
		{
			bool flag = false;
			frmInputNFC frmInputNFC = new frmInputNFC(this);
			frmInputNFC.cbURL.Items.Clear();
			frmInputNFC.cbURL.DisplayMember = "Text";
			frmInputNFC.cbURL.ValueMember = "Value";
			frmInputNFC.cbURL.Items.Add(new MyItem(myNFCTag.GetURI("01"), "01"));
			frmInputNFC.cbURL.Items.Add(new MyItem(myNFCTag.GetURI("02"), "02"));
			frmInputNFC.cbURL.Items.Add(new MyItem(myNFCTag.GetURI("03"), "03"));
			frmInputNFC.cbURL.Items.Add(new MyItem(myNFCTag.GetURI("04"), "04"));
			frmInputNFC.SetNFCText(NFCText);
			if (frmInputNFC.ShowDialog(this) == DialogResult.OK)
			{
				// On OK, stores the message, the prefix text and its key on myNFCTag. NFCText
				// keeps prefix plus text so the next dialog starts from it.
				MyItem myItem = (MyItem)frmInputNFC.cbURL.SelectedItem;
				myNFCTag.WriteNDEF_Message = frmInputNFC.txtURL.Text;
				myNFCTag.WriteURI_Code = myItem.Name;
				myNFCTag.WriteURI_Key = myItem.Value;
				NFCText = myNFCTag.WriteURI_Code + frmInputNFC.txtURL.Text;
				flag = true;
			}
			if (frmInputNFC != null)
			{
				frmInputNFC.Dispose();
				frmInputNFC = null;
			}
			if (flag)
			{
				try
				{
					// Resets the tag data, turns off sound and continuous mode, and locks the
					// buttons before sending "td". Over Bluetooth it waits one second before
					// TagString is read.
					myNFCTag.Clear();
					IsSound = false;
					EnableButtonEx(false);
					cbConti.Checked = false;
					SetCursor(1);
					MultiPenCommand = "nfc1";
					SendFString_COM("td", false, 0, true);
					if (IsBluetooth)
					{
						Delay(1000);
					}
					// An empty TagString ends the handler without a message. Otherwise the write
					// command "tr 00 10" is sent only when the reply contains "[TAG]" and IsNFCTag
					// accepts it.
					if (!string.IsNullOrEmpty(TagString))
					{
						if (TagString.Contains("[TAG]"))
						{
							if (IsNFCTag(TagString))
							{
								MultiPenCommand = "nfc3";
								InfoAddEx("Write NdefMessage...", 1);
								SendFString_COM("tr 00 10", false, 0, true);
								return;
							}
							InfoAddEx("No NFC Tag found", 1);
							return;
						}
						else
						{
							InfoAddEx("No NFC Tag found", 1);
						}
					}
				}
				finally
				{
					// Runs on every path, including the early returns, so buttons are always
					// re-enabled and the cursor is reset.
					EnableButtonEx(true);
					SetCursor(0);
				}
			}
		}

		private void btClearConfigList_Click(object sender, EventArgs e)
		{
			InfoBox2.Items.Clear();
		}

		/// <summary>
		/// Sets the block "05" and sixteen zero digits in shared fields and starts NFCWriteTimer.
		/// It sends nothing itself.
		/// </summary>
		private void btTestWrite_Click(object sender, EventArgs e)
		{
			tmpNFCBlock = "05";
			tmpNFCCommand = "0000000000000000";
			NFCWriteTimer.Enabled = true;
		}

		/// <summary>
		/// Disposes the designer component container when disposing is true, then lets the base
		/// Form release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
