/*
 * Shows a device's EEPROM as a bit grid beside a tree of its lines and named blocks, and lets the
 * user edit, save, load, burn, lock or push the contents into the device's RAM. Edits go to
 * mCurDisplMem, a Memory built from the device's EEPROM, and reach the device only through Burn or
 * Set in RAM. Picking a tree node runs tvEEPROM_AfterSelect, which highlights the matching cells
 * and fills the hex and decimal boxes. Leaving or pressing Enter in a box sends the parsed value
 * through SetData to the selected line or block, rebuilds the grid and selects the node again.
 * Read, Lock and Burn re-read the device and rebuild mCurDisplMem from it, which discards unburned
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EvalkitSoftware.Properties;
using SensorModule;
using HelperLibrary;
using MemoryModule;

namespace EvalkitSoftware.View
{
    internal partial class EEPROMMap : Form
    {
        // headline for EEPROM address
        private const string cAddressText = "Address ";

        // text filter for EEPROM configuration
        private const string cEEPROMConfigFileFilter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";

        // highlights for sensor configuration screen
        private Color cCellBackGround = Color.White;
        /// <summary>
        /// Background for the cells of the selected line or block; every other cell is reset to
        /// cCellBackGround.
        /// </summary>
        private Color cCellHighLight = Color.FromArgb(200, 216, 230); // lightblue

        // root node of current eeprom
        private TreeNode mCurRootNode;

        // memory class of the actual eeprom to display the configuration
        private Memory mCurDisplMem;

        /// <summary>
        /// The device shared with the caller; all reads, burns, locks and SICI writes in this form
        /// go through it.
        /// </summary>
        private TLI4970 mDevice;

        /// <summary>
        /// Nothing is read or shown if the device has no EEPROM object; mCurDisplMem then stays
        /// null and the text box handlers do nothing.
        /// </summary>
        public EEPROMMap(ref TLI4970 device)
        {
            InitializeComponent();
            SetToolTip();
            mDevice = device;
            Icon = Resources.EvalkitIcon; // select EvalKit Icon
            if (mDevice.EEPROM != null)
            {
                mDevice.ReadEEPROM();
                // A new Memory built from the device's EEPROM, so edits change this object and not
                // mDevice.EEPROM.
                mCurDisplMem = new Memory(mDevice.EEPROM);
                PopulateTreeView();

                bLock.Enabled = mDevice.EEPROM != null;
                bBurn.Enabled = mDevice.EEPROM != null;
            }
        }

        private void SetToolTip()
        {
            ttEEPMap.SetToolTip(tbHex, "Value of the EEPROM field in hexadecimal.");
            ttEEPMap.SetToolTip(tbDec, "Value of the EEPROM field in decimal.");
            ttEEPMap.SetToolTip(bBurn, "Burn changes.");
            ttEEPMap.SetToolTip(bLock, "Lock the EEPROM.");
            ttEEPMap.SetToolTip(bSave, "Save currently displayed EEPROM to a text file.");
            ttEEPMap.SetToolTip(bLoad, "Load an EEPROM from a text file. Parity bits are calculated automatically during import.");
            ttEEPMap.SetToolTip(bClose, "Close window without burning changes.");
            ttEEPMap.SetToolTip(dgvEEPROM, "List of EEPROM fields.");
            ttEEPMap.SetToolTip(tvEEPROM, "Content of the EEPROM. Selected EEPROM fields are highlighted.");
        }

        /// <summary>
        /// Splits a line value into one "0"/"1" string per grid column, least significant bit in
        /// the last column. With 16 columns and MemLine = 5 (binary 101), Line[15] = "1", Line[14]
        /// = "0", Line[13] = "1" and the rest "0", so each bit sits under the column headed by its
        /// bit number. Bits above the column count are dropped.
        /// </summary>
        private void WriteLineToGridView(uint MemLine)
        {
            int ColCountTmp = dgvEEPROM.ColumnCount;
            String[] Line = new String[ColCountTmp];
            uint Num;
            for (int i = 0; i < ColCountTmp; i++)
            {
                Num = MemLine % 2;
                Line[ColCountTmp - 1 - i] = Num.ToString();
                MemLine = MemLine >> 1;
            }
            dgvEEPROM.Rows.Add(Line);
        }

        /// <summary>
        /// Builds a root node named after the device, one "Address N" child per memory line and one
        /// grandchild per block name. Lines are added in MemoryContent order, the same order
        /// LoadMemoryContentToGridView adds rows, so a line node's Index equals its grid row.
        /// </summary>
        private void PopulateTreeView()
        {
            if (mDevice == null)
            {
                return;
            }

            if (mCurDisplMem != null)
            {
                TreeNode fullTreeNode = new TreeNode(mDevice.ToString());
                TreeNode treeNode;
                foreach (MemoryLine memLine in mCurDisplMem.MemoryContent)
                {
                    treeNode = new TreeNode(cAddressText + memLine.Address.ToString());

                    foreach (MemoryBlock memBlock in memLine.MemLine)
                    {
                        treeNode.Nodes.Add(memBlock.Name);
                    }

                    fullTreeNode.Nodes.Add(treeNode);
                }
                tvEEPROM.Nodes.Add(fullTreeNode);
                mCurRootNode = fullTreeNode;
            }

            LoadMemoryContentToGridView();
        }

        /// <summary>
        /// Rows are recreated, so any cell highlight is lost; callers that need it back run
        /// tvEEPROM_AfterSelect afterwards.
        /// </summary>
        private void LoadMemoryContentToGridView()
        {
            dgvEEPROM.Rows.Clear();
            foreach (MemoryLine memLine in mCurDisplMem.MemoryContent)
            {
                WriteLineToGridView(mCurDisplMem.GetMemoryLine(memLine.Address));
            }
            // Expanding inside an update repaints the tree instead of scrolling it, which can hang
            // a window on its own GUI thread under Mono.
            tvEEPROM.BeginUpdate();
            mCurRootNode.Expand();
            tvEEPROM.EndUpdate();
        }

        /// <summary>
        /// A node that the user expands or collapses is likewise moved inside an update. Mono raises
        /// AfterExpand and AfterCollapse before it moves the rows, so the update ends once the click
        /// or key that started it has been handled.
        /// </summary>
        private void tvEEPROM_BeforeExpandCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // BeginInvoke needs a window handle. Before the tree has one, no update is opened, so
            // no queued EndUpdate is left to balance.
            if (tvEEPROM.IsHandleCreated)
            {
                tvEEPROM.BeginUpdate();
                BeginInvoke((Action)tvEEPROM.EndUpdate);
            }
        }

        /// <summary>
        /// Walks up Parent links; a root node returns itself.
        /// </summary>
        private TreeNode GetRoot(TreeNode node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }

        /// <summary>
        /// Colours cellCount cells from cellOffset in row rowIndex and resets all other cells. For
        /// example (2, 4, 8) highlights cells 4 to 11 of row 2. (0, 0, 0) matches no cell and just
        /// clears every highlight. Out-of-range arguments, including any call on an empty grid,
        /// return before anything is recoloured.
        /// </summary>
        private void HighlightCells(uint rowIndex, uint cellOffset, uint cellCount)
        {
            if (rowIndex >= dgvEEPROM.RowCount || (cellOffset + cellCount) > dgvEEPROM.ColumnCount)
            {
                return;
            }

            for (int row = 0; row < dgvEEPROM.RowCount; row++)
            {
                for (int cell = 0; cell < dgvEEPROM.Rows[row].Cells.Count; cell++)
                {
                    if (row == rowIndex && cell >= cellOffset && cell < (cellOffset + cellCount))
                    {
                        dgvEEPROM.Rows[row].Cells[cell].Style.BackColor = cCellHighLight;
                    }
                    else
                    {
                        dgvEEPROM.Rows[row].Cells[cell].Style.BackColor = cCellBackGround;
                    }
                }
            }
        }

        /// <summary>
        /// Largest value that fits in Bits bits: 4 gives 15, 16 gives 65535, 0 gives 0. The double
        /// is exact up to 32 bits, so the cast keeps 2^32 - 1 for 32.
        /// </summary>
        private uint GetMaximumValueOfMemoryBlock(uint Bits)
        {
            double MaxValue = Math.Pow(2, Bits) - 1;
            return (uint)MaxValue;
        }

        /// <summary>
        /// Data is passed by ref so the caller sees the clamped value: a 3-bit block given 10
        /// stores 7 and returns 7. If no block has that name, nothing is written and Data is
        /// unchanged.
        /// </summary>
        private void SetBlock(ref uint Data, string BlockName)
        {
            MemoryBlock mb = mCurDisplMem.FindBlock(BlockName);

            if (mb != null)
            {
                if (mb.BlockType == MemoryBlock.eBlockType.eBT_FACTORY_PRECAL)
                {
                    // Factory precal blocks are refused before any clamping or writing.
                    throw new LoggedException("Cannot write precal area!");
                }
                // restrict data to maximum value of the memory block
                uint maxVal = this.GetMaximumValueOfMemoryBlock(mb.Length);
                if (Data > maxVal)
                {
                    Data = maxVal;
                }

                mCurDisplMem.WriteValue(BlockName, Data);
            }
        }

        /// <summary>
        /// Throws if any block on the line at Address is factory precal, because writing the whole
        /// line would overwrite it. An address with no matching line passes silently.
        /// </summary>
        private void CheckMemLine(uint Address)
        {
            foreach (MemoryLine ml in mCurDisplMem.MemoryContent)
            {
                if (ml.Address == Address)
                {
                    foreach (MemoryBlock mb in ml.MemLine)
                    {
                        if (mb.BlockType == MemoryBlock.eBlockType.eBT_FACTORY_PRECAL)
                        {
                            throw new LoggedException("Cannot write precal area!");
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The node text "Address 3" becomes "3" and then address 3. A non-numeric remainder makes
        /// uint.Parse throw, which SetData reports in its message box.
        /// </summary>
        private void SetMemLine(ref uint Data, string CurNodeText)
        {
            string subString = CurNodeText.Replace(cAddressText, string.Empty);
            uint address = uint.Parse(subString);
            CheckMemLine(address);

            // restrict data to maximum value of the memory line
            uint maxVal = this.GetMaximumValueOfMemoryBlock(mCurDisplMem.LineBitSize);
            if (Data > maxVal)
            {
                Data = maxVal;
            }

            mCurDisplMem.SetMemoryLine(address, Data);
        }

        /// <summary>
        /// Routes a typed value to the selected node: an "Address " node writes the whole line, any
        /// other non-root node writes the named block, and the root writes nothing. Any exception
        /// is shown to the user and not rethrown. The returned value is Data after any clamping,
        /// which the text box handlers show back.
        /// </summary>
        private uint SetData(uint Data)
        {
            TreeNode ActualNode = tvEEPROM.SelectedNode;

            try
            {
                if (ActualNode != null)
                {
                    if (ActualNode.Parent != null)
                    {
                        if (ActualNode.Text.StartsWith(cAddressText))
                        {
                            SetMemLine(ref Data, ActualNode.Text);
                        }
                        else
                        {
                            SetBlock(ref Data, ActualNode.Text);
                        }
                    }
                    // Runs even for the root node, so the grid always reflects mCurDisplMem after
                    // an edit attempt.
                    LoadMemoryContentToGridView();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cannot Set EEPROM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return Data;
        }

        /// <summary>
        /// Also called directly after edits, loads and reads with the current SelectedNode, so the
        /// highlight and text boxes are rebuilt from mCurDisplMem. A null node (nothing selected)
        /// returns at once.
        /// </summary>
        private void tvEEPROM_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            TreeNode rootNode = this.GetRoot(e.Node);
            if (rootNode == e.Node)
            {
                HighlightCells(0, 0, 0);
                tbHex.Text = "";
                tbDec.Text = "";
            }
            // Reloads the grid when the selected node belongs to a different tree than the one
            // last shown; mCurRootNode tracks the tree currently in the grid.
            if (rootNode != mCurRootNode)
            {
                mCurRootNode = rootNode;
                LoadMemoryContentToGridView();
            }

            if (rootNode != e.Node)
            {
                if (e.Node.Text.StartsWith(cAddressText))
                {
                    string subString = e.Node.Text.Replace(cAddressText, string.Empty);
                    uint address = uint.Parse(subString);
                    // The node's position under the root is used as the grid row, which holds
                    // because lines and rows are built in the same order.
                    HighlightCells((uint)e.Node.Index, 0, (uint)dgvEEPROM.ColumnCount);
                    uint Data = mCurDisplMem.GetMemoryLine(address);
                    tbDec.Text = Data.ToString();
                    // {0:x4} pads to at least four hex digits: 300 gives "12c", shown as "0x012C".
                    tbHex.Text = "0x" + string.Format("{0:x4}", Data).ToUpper();
                }
                else
                {
                    // offset counts cells from the left of the row, adding each block's length in
                    // line order. With blocks of 4, 8 and 4 bits, the second block covers cells 4
                    // to 11. Every line is scanned without stopping, so if a name occurs more than
                    // once the last match sets the boxes.
                    uint offset = 0;
                    foreach (MemoryLine ml in mCurDisplMem.MemoryContent)
                    {
                        offset = 0;
                        foreach (MemoryBlock mb in ml.MemLine)
                        {
                            if (mb.Name == e.Node.Text)
                            {
                                HighlightCells((uint)e.Node.Parent.Index, offset, mb.Length);
                                tbDec.Text = mb.Value.ToString();
                                tbHex.Text = "0x" + string.Format("{0:x4}", mb.Value).ToUpper();
                            }
                            offset += mb.Length;
                        }
                    }
                }
            }
        }

        private void dgvEEPROM_SelectionChanged(object sender, EventArgs e)
        {
            // Clears the grid's own selection so that only the block highlight colours are
            // visible. While the rows are cleared there is no current cell.
            if (dgvEEPROM.CurrentCell != null)
                dgvEEPROM.CurrentCell.Selected = false;
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The file must deserialize to the same Memory type that bSave writes, and must match the
        /// device EEPROM in line count and line width. The loaded contents stay on screen only and
        /// reach the device through Burn or Set in RAM.
        /// </summary>
        private void bLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = cEEPROMConfigFileFilter;
            openFileDialog1.FilterIndex = 0;

            DialogResult result = openFileDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                Stream fileStream = null;

                try
                {
                    fileStream = openFileDialog1.OpenFile();

                    XmlSerializer deserializer = new XmlSerializer(mCurDisplMem.GetType());
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // DTDs are rejected and no XmlResolver is set, so the reader does not fetch
                    // external resources while parsing.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    XmlReader xmlReader = XmlReader.Create(fileStream, readerSettings);
                    mCurDisplMem = (Memory)deserializer.Deserialize(xmlReader);

                    int originalLineCount = mDevice.EEPROM.MemoryContent.Count;
                    uint originalMemoryBitWidth = mDevice.EEPROM.LineBitSize;

                    int loadedLineCount = mCurDisplMem.MemoryContent.Count;
                    uint loadedMemoryBitWidth = mCurDisplMem.LineBitSize;

                    if (originalLineCount != loadedLineCount || originalMemoryBitWidth != loadedMemoryBitWidth)
                    {
                        string message = "Loaded EEPROM has different dimension then original one.\n\n";
                        message += string.Format("Original:\t{0:d} row(s), {1:d} column(s)\n", originalLineCount, originalMemoryBitWidth);
                        message += string.Format("Loaded:\t{0:d} row(s), {1:d} column(s)\n", loadedLineCount, loadedMemoryBitWidth);

                        throw new Exception(message);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a size mismatch, puts back a fresh Memory built from
                    // the device EEPROM, so the display never keeps a partly loaded or mis-sized
                    // map.
                    mCurDisplMem = new Memory(mDevice.EEPROM);
                    MessageBox.Show("Cannot load file:\n" + ex.Message, "Cannot Load File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                    // Runs on success and failure alike, so the grid and text boxes always show
                    // whichever memory ended up in mCurDisplMem.
                    LoadMemoryContentToGridView();
                    tvEEPROM_AfterSelect(sender, new TreeViewEventArgs(tvEEPROM.SelectedNode));
                }
            }
        }

        /// <summary>
        /// Writes the displayed memory, edits included, as XML that bLoad can read back.
        /// </summary>
        private void bSave_Click(object sender, EventArgs e)
        {
            if (this.mCurDisplMem != null)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                saveFileDialog1.Filter = cEEPROMConfigFileFilter;
                saveFileDialog1.FilterIndex = 0;

                DialogResult result = saveFileDialog1.ShowDialog();

                if (result == DialogResult.OK)
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(mCurDisplMem.GetType());
                        TextWriter writer = new StreamWriter(saveFileDialog1.FileName);
                        serializer.Serialize(writer, mCurDisplMem);
                        writer.Close();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Cannot write EEPROM configuration to text file:\n" + ex.Message, "Cannot Write File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void bLock_Click(object sender, EventArgs e)
        {
            if (mDevice.IsEEPROMLocked() == false)
            {
                DialogResult Confirmation = MessageBox.Show("Do you really want to lock the EEPROM?", "EEPROM Lock", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (Confirmation == DialogResult.Yes)
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;

                        // After locking, the device is powered up and read again, and the display
                        // is rebuilt from that read, so any unburned edits are dropped.
                        mDevice.LockEEPROM();
                        mDevice.Powerup();
                        mDevice.ReadEEPROM();

                        mCurDisplMem = new Memory(mDevice.EEPROM);

                        LoadMemoryContentToGridView();

                        MessageBox.Show("EEPROM was locked successfully.", "EEPROM Lock", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Cannot lock the EEPROM:\n" + ex.Message, "EEPROM Lock", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }
            else
            {
                MessageBox.Show("EEPROM is already locked.", "EEPROM Lock", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void bBurn_Click(object sender, EventArgs e)
        {
            // Only burns when the device reports that the edited memory differs from its own
            // EEPROM.
            if (mDevice.EEPROMChanged(mCurDisplMem) == true)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // The device is burned, powered up and read back, and the read-back is
                    // compared with the edited memory. When mDevice.iterations is false, the
                    // failure message with the programming-time hint is shown without comparing.
                    mDevice.BurnEEPROM(mCurDisplMem);
                    mDevice.Powerup();
                    mDevice.ReadEEPROM();
                    Memory EEPbackup = new Memory(mDevice.EEPROM);
                    if (mDevice.iterations == true)
                    {
                        if (mCurDisplMem.Equals(EEPbackup))
                        {
                            MessageBox.Show(this, "Burning of EEPPROM was successful", "Burning Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(this, "Burning of EEPPROM was not successful.", "Burning Not Successful", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Burning of EEPPROM was not successful. Try increasing programming time!", "Burning Not Successful", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // The display is replaced by what the device actually read back, so bits that
                    // did not burn show their real values.
                    mCurDisplMem = new Memory(mDevice.EEPROM);

                    LoadMemoryContentToGridView();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error while burning EEPROM:\n" + ex.Message, "Burning Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor = Cursors.Arrow;
                }
            }
            else
            {
                MessageBox.Show("The EEPROM is unchanged.", "No EEPROM Changes", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Acts only when the box reports a change. "0x1F" becomes "1F" and parses to 31. Text that
        /// does not parse writes nothing, and the tvEEPROM_AfterSelect call then puts the stored
        /// value back in both boxes.
        /// </summary>
        private void tbHex_Leave(object sender, EventArgs e)
        {
            if (mCurDisplMem != null && tbHex.Modified == true)
            {
                string Hex = tbHex.Text.Replace("0x", "");

                uint HexVal = 0;
                if (UInt32.TryParse(Hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out HexVal))
                {
                    HexVal = SetData(HexVal);

                    // Shows the value actually stored; tvEEPROM_AfterSelect just below rewrites it
                    // in the usual uppercase format.
                    tbHex.Text = "0x" + string.Format("{0:x4}", HexVal);
                }
                tvEEPROM_AfterSelect(sender, new TreeViewEventArgs(tvEEPROM.SelectedNode));
            }
        }

        private void tbHex_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) applies the value at once, using the same path as leaving the
            // box.
            if (e.KeyChar == (char)13)
            {
                tbHex_Leave(sender, e);
            }
        }

        private void tbDec_Leave(object sender, EventArgs e)
        {
            // Same flow as tbHex_Leave for decimal input; negative numbers or values above
            // uint.MaxValue fail TryParse and write nothing.
            if (mCurDisplMem != null && tbDec.Modified == true)
            {
                uint Dec = 0;
                if (UInt32.TryParse(tbDec.Text, out Dec))
                {
                    Dec = SetData(Dec);

                    tbDec.Text = Dec.ToString();
                }
                tvEEPROM_AfterSelect(sender, new TreeViewEventArgs(tvEEPROM.SelectedNode));
            }
        }

        private void tbDec_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                tbDec_Leave(sender, e);
            }
        }

        /// <summary>
        /// While focus is elsewhere, such as in the text boxes, the selected node is painted in
        /// highlight colours so the user can still see which field is being edited.
        /// </summary>
        private void tvEEPROM_Leave(object sender, EventArgs e)
        {
            TreeView tree = (TreeView)sender;
            if (tree.SelectedNode != null)
            {
                tree.SelectedNode.BackColor = Color.FromName("MenuHighlight");
                tree.SelectedNode.ForeColor = Color.FromName("HighlightText");
            }
        }

        /// <summary>
        /// On focus the node's own colours go back to normal, since the tree draws its focused
        /// selection itself.
        /// </summary>
        private void tvEEPROM_Enter(object sender, EventArgs e)
        {
            TreeView tree = (TreeView)sender;
            if (tree.SelectedNode != null)
            {
                tree.SelectedNode.BackColor = Color.FromName("Window");
                tree.SelectedNode.ForeColor = Color.FromName("WindowText");
            }
        }

        private void EEPMap_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the display with a fresh read of the device, dropping unburned edits, then
        /// refreshes the selected node's cells and boxes.
        /// </summary>
        private void bRead_Click(object sender, EventArgs e)
        {
            mDevice.ReadEEPROM();
            mCurDisplMem = new Memory(mDevice.EEPROM);
            LoadMemoryContentToGridView();
            tvEEPROM_AfterSelect(sender, new TreeViewEventArgs(tvEEPROM.SelectedNode));
        }

        /// <summary>
        /// The order matters: the power-up control bits are switched off before the registers are
        /// written and switched back on last. Nothing here catches exceptions, so if a step throws,
        /// the steps after it do not run.
        /// </summary>
        private void bSetInRam_Click(object sender, EventArgs e)
        {
            //disable power-up control bits via SICI write
            mDevice.SiciWrite(0xAAFF); //0b1010 1010 1111 1111

            //push current EEPROM values from GUI
            mDevice.WriteEEPROMRegister(mCurDisplMem);
            //write current GUI values as internal EEPROM register memory
            mDevice.EEPROM = new Memory(this.mCurDisplMem); //also copy the memory so it can be used further on
            //re-enable power-up control bits
            mDevice.SiciWrite(0x8021); //0b1000 0000 0010 0001
        }

    }
}
