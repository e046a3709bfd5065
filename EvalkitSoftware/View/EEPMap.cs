/*
 * Shows a sensor's EEPROM as a grid with one row per block of each memory line, built from a
 * Memory made of what ReadEEP returned. Edits in the Value column change only that Memory. Set
 * Registers hands the whole Memory to setRegisters, and Burn replaces it with the Memory built
 * from burnEEP's result. After each read, edit and burn the grid is rebuilt from mCurDisplMem, so
 * it shows what the Memory holds rather than what was typed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using MemoryModule;
using SensorModule;

namespace EvalkitSoftware.View
{
    /// <summary>
    /// EEPROM map of a sensor on the XMC2Go kit: shows the blocks read with ReadEEP, lets the user edit them as
    /// EEPROMMap does, writes them to the registers and burns them once programming voltage is applied.
    /// </summary>
    internal class EEPMap : Form
    {
        private readonly TLI4970 mDevice;
        /// <summary>
        /// The one Memory that the grid, the edit handler and both buttons share. ReadMap and a
        /// burn replace it; an edit changes it in place.
        /// </summary>
        private Memory mCurDisplMem;
        internal readonly DataGridView dgvBlocks;
        internal readonly Button bRead, bSetRegisters, bBurn;

        /// <summary>
        /// The device is taken by ref but only copied into mDevice, so a later reassignment of the
        /// caller's variable does not reach this window.
        /// </summary>
        public EEPMap(ref TLI4970 device)
        {
            mDevice = device;
            dgvBlocks = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            dgvBlocks.Columns.Add("Address", "Address");
            dgvBlocks.Columns.Add("Block", "Block");
            dgvBlocks.Columns.Add("Value", "Value");
            // Only Value can be edited; the edit handler finds the block by the name in column 1,
            // which therefore must stay as shown.
            dgvBlocks.Columns[0].ReadOnly = dgvBlocks.Columns[1].ReadOnly = true;
            dgvBlocks.CellEndEdit += dgvBlocks_CellEndEdit;
            bRead = new Button { Text = "Read", AutoSize = true };
            bSetRegisters = new Button { Text = "Set Registers", AutoSize = true };
            bBurn = new Button { Text = "Burn", AutoSize = true };
            bRead.Click += (s, e) => ReadMap();
            bSetRegisters.Click += (s, e) => mDevice.setRegisters(mCurDisplMem);
            bBurn.Click += bBurn_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { bRead, bSetRegisters, bBurn });
            Controls.Add(dgvBlocks);
            Controls.Add(buttons);
            Text = "EEPROM Map";
            ClientSize = new System.Drawing.Size(360, 420);
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
            // The map is read while the window is constructed, before it is shown; any exception
            // from ReadEEP leaves the constructor.
            ReadMap();
        }

        private void ReadMap()
        {
            // The device must actually be a TLI2GoKIT.Sensor; any other TLI4970 makes this cast
            // throw InvalidCastException.
            mCurDisplMem = new Memory(((SensorModule.TLI2GoKIT.Sensor)mDevice).ReadEEP());
            ShowMap();
        }

        private void ShowMap()
        {
            dgvBlocks.Rows.Clear();
            foreach (MemoryLine line in mCurDisplMem.MemoryContent)
                foreach (MemoryBlock block in line.MemLine)
                    dgvBlocks.Rows.Add(line.Address, block.Name, "0x" + block.Value.ToString("X"));
        }

        /// <summary>
        /// A hex (0x...) or decimal value is clamped to the block's size; factory blocks are refused.
        /// </summary>
        private void dgvBlocks_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            MemoryBlock block = mCurDisplMem.FindBlock((string)dgvBlocks.Rows[e.RowIndex].Cells[1].Value);
            string text = Convert.ToString(dgvBlocks.Rows[e.RowIndex].Cells[2].Value).Trim();
            uint value;
            // Example: "0x1F" and "31" both give 31, while "-1" or "abc" fail to parse and leave
            // the stored value unchanged. Decimal text is parsed with the current culture.
            bool parsed = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
                : uint.TryParse(text, out value);
            // A precalibration block is refused whether or not the text parsed, so its stored
            // value is never touched from here.
            if (block.BlockType == MemoryBlock.eBlockType.eBT_FACTORY_PRECAL)
                MessageBox.Show("Cannot write precal area!", "Cannot Set EEPROM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else if (parsed)
                mCurDisplMem.WriteValue(block.Name, Math.Min(value, (uint)Math.Pow(2, block.Length) - 1));
            // The rebuild is posted to run after the handler returns, because DataGridView refuses
            // to clear its rows while it is still ending an edit. The rebuild also puts back the
            // stored value, so a clamp, a refused block or bad text shows at once.
            BeginInvoke(new MethodInvoker(ShowMap));
        }

        private void bBurn_Click(object sender, EventArgs e)
        {
            if (((SensorModule.TLI2GoKIT.Sensor)mDevice).checkProgrammingVoltage())
            {
                // The grid afterwards shows what burnEEP returned, not what was sent to it.
                mCurDisplMem = new Memory(mDevice.burnEEP(mCurDisplMem));
                ShowMap();
            }
            else
            {
                MessageBox.Show("Please apply the programming voltage before burning.", "EEPROM Burn", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
