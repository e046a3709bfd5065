namespace EvalkitSoftware.View
{
    partial class EEPROMMap
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EEPROMMap));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgvEEPROM = new System.Windows.Forms.DataGridView();
            this.dgvNumber15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvNumber0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tvEEPROM = new System.Windows.Forms.TreeView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lHex = new System.Windows.Forms.Label();
            this.lDecimal = new System.Windows.Forms.Label();
            this.tbHex = new System.Windows.Forms.TextBox();
            this.tbDec = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bClose = new System.Windows.Forms.Button();
            this.bRead = new System.Windows.Forms.Button();
            this.bLoad = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.bLock = new System.Windows.Forms.Button();
            this.bBurn = new System.Windows.Forms.Button();
            this.bSetInRam = new System.Windows.Forms.Button();
            this.ttEEPMap = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEEPROM)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.45051F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.54948F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 163F));
            this.tableLayoutPanel1.Controls.Add(this.dgvEEPROM, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tvEEPROM, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.159904F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 92.8401F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(813, 498);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // dgvEEPROM
            // 
            this.dgvEEPROM.AllowUserToAddRows = false;
            this.dgvEEPROM.AllowUserToDeleteRows = false;
            this.dgvEEPROM.AllowUserToResizeColumns = false;
            this.dgvEEPROM.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvEEPROM.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvEEPROM.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvEEPROM.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvEEPROM.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvEEPROM.BackgroundColor = System.Drawing.Color.White;
            this.dgvEEPROM.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgvEEPROM.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEEPROM.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvEEPROM.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEEPROM.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvNumber15,
            this.dgvNumber14,
            this.dgvNumber13,
            this.dgvNumber12,
            this.dgvNumber11,
            this.dgvNumber10,
            this.dgvNumber9,
            this.dgvNumber8,
            this.dgvNumber7,
            this.dgvNumber6,
            this.dgvNumber5,
            this.dgvNumber4,
            this.dgvNumber3,
            this.dgvNumber2,
            this.dgvNumber1,
            this.dgvNumber0});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvEEPROM.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvEEPROM.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvEEPROM.Location = new System.Drawing.Point(174, 35);
            this.dgvEEPROM.MultiSelect = false;
            this.dgvEEPROM.Name = "dgvEEPROM";
            this.dgvEEPROM.ReadOnly = true;
            this.dgvEEPROM.RowHeadersVisible = false;
            this.dgvEEPROM.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvEEPROM.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvEEPROM.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvEEPROM.Size = new System.Drawing.Size(472, 417);
            this.dgvEEPROM.TabIndex = 0;
            this.dgvEEPROM.TabStop = false;
            this.dgvEEPROM.SelectionChanged += new System.EventHandler(this.dgvEEPROM_SelectionChanged);
            // 
            // dgvNumber15
            // 
            this.dgvNumber15.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber15.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvNumber15.HeaderText = "15";
            this.dgvNumber15.MinimumWidth = 24;
            this.dgvNumber15.Name = "Column15";
            this.dgvNumber15.ReadOnly = true;
            this.dgvNumber15.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber14
            // 
            this.dgvNumber14.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber14.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgvNumber14.HeaderText = "14";
            this.dgvNumber14.MinimumWidth = 24;
            this.dgvNumber14.Name = "Column14";
            this.dgvNumber14.ReadOnly = true;
            this.dgvNumber14.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber13
            // 
            this.dgvNumber13.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber13.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgvNumber13.HeaderText = "13";
            this.dgvNumber13.MinimumWidth = 24;
            this.dgvNumber13.Name = "Column13";
            this.dgvNumber13.ReadOnly = true;
            this.dgvNumber13.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber12
            // 
            this.dgvNumber12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber12.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgvNumber12.HeaderText = "12";
            this.dgvNumber12.MinimumWidth = 24;
            this.dgvNumber12.Name = "Column12";
            this.dgvNumber12.ReadOnly = true;
            this.dgvNumber12.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber11
            // 
            this.dgvNumber11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber11.DefaultCellStyle = dataGridViewCellStyle9;
            this.dgvNumber11.HeaderText = "11";
            this.dgvNumber11.MinimumWidth = 24;
            this.dgvNumber11.Name = "Column11";
            this.dgvNumber11.ReadOnly = true;
            this.dgvNumber11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber10
            // 
            this.dgvNumber10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber10.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgvNumber10.HeaderText = "10";
            this.dgvNumber10.MinimumWidth = 24;
            this.dgvNumber10.Name = "Column10";
            this.dgvNumber10.ReadOnly = true;
            this.dgvNumber10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber9
            // 
            this.dgvNumber9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber9.DefaultCellStyle = dataGridViewCellStyle11;
            this.dgvNumber9.HeaderText = "9";
            this.dgvNumber9.MinimumWidth = 24;
            this.dgvNumber9.Name = "Column9";
            this.dgvNumber9.ReadOnly = true;
            this.dgvNumber9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber8
            // 
            this.dgvNumber8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber8.DefaultCellStyle = dataGridViewCellStyle12;
            this.dgvNumber8.HeaderText = "8";
            this.dgvNumber8.MinimumWidth = 24;
            this.dgvNumber8.Name = "Column8";
            this.dgvNumber8.ReadOnly = true;
            this.dgvNumber8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber7
            // 
            this.dgvNumber7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber7.DefaultCellStyle = dataGridViewCellStyle13;
            this.dgvNumber7.HeaderText = "7";
            this.dgvNumber7.MinimumWidth = 24;
            this.dgvNumber7.Name = "Column7";
            this.dgvNumber7.ReadOnly = true;
            this.dgvNumber7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber6
            // 
            this.dgvNumber6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber6.DefaultCellStyle = dataGridViewCellStyle14;
            this.dgvNumber6.HeaderText = "6";
            this.dgvNumber6.MinimumWidth = 24;
            this.dgvNumber6.Name = "Column6";
            this.dgvNumber6.ReadOnly = true;
            this.dgvNumber6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber5
            // 
            this.dgvNumber5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber5.DefaultCellStyle = dataGridViewCellStyle15;
            this.dgvNumber5.HeaderText = "5";
            this.dgvNumber5.MinimumWidth = 24;
            this.dgvNumber5.Name = "Column5";
            this.dgvNumber5.ReadOnly = true;
            this.dgvNumber5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber4
            // 
            this.dgvNumber4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber4.DefaultCellStyle = dataGridViewCellStyle16;
            this.dgvNumber4.HeaderText = "4";
            this.dgvNumber4.MinimumWidth = 24;
            this.dgvNumber4.Name = "Column4";
            this.dgvNumber4.ReadOnly = true;
            this.dgvNumber4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber3
            // 
            this.dgvNumber3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber3.DefaultCellStyle = dataGridViewCellStyle17;
            this.dgvNumber3.HeaderText = "3";
            this.dgvNumber3.MinimumWidth = 24;
            this.dgvNumber3.Name = "Column3";
            this.dgvNumber3.ReadOnly = true;
            this.dgvNumber3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber2
            // 
            this.dgvNumber2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber2.DefaultCellStyle = dataGridViewCellStyle18;
            this.dgvNumber2.HeaderText = "2";
            this.dgvNumber2.MinimumWidth = 24;
            this.dgvNumber2.Name = "Column2";
            this.dgvNumber2.ReadOnly = true;
            this.dgvNumber2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber1
            // 
            this.dgvNumber1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber1.DefaultCellStyle = dataGridViewCellStyle19;
            this.dgvNumber1.HeaderText = "1";
            this.dgvNumber1.MinimumWidth = 24;
            this.dgvNumber1.Name = "Column1";
            this.dgvNumber1.ReadOnly = true;
            this.dgvNumber1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dgvNumber0
            // 
            this.dgvNumber0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvNumber0.DefaultCellStyle = dataGridViewCellStyle20;
            this.dgvNumber0.HeaderText = "0";
            this.dgvNumber0.MinimumWidth = 24;
            this.dgvNumber0.Name = "Column0";
            this.dgvNumber0.ReadOnly = true;
            this.dgvNumber0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tvEEPROM
            // 
            this.tvEEPROM.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvEEPROM.Location = new System.Drawing.Point(3, 35);
            this.tvEEPROM.Name = "tvEEPROM";
            this.tvEEPROM.Size = new System.Drawing.Size(165, 417);
            this.tvEEPROM.TabIndex = 0;
            this.tvEEPROM.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvEEPROM_BeforeExpandCollapse);
            this.tvEEPROM.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvEEPROM_BeforeExpandCollapse);
            this.tvEEPROM.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvEEPROM_AfterSelect);
            this.tvEEPROM.Enter += new System.EventHandler(this.tvEEPROM_Enter);
            this.tvEEPROM.Leave += new System.EventHandler(this.tvEEPROM_Leave);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lHex, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lDecimal, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.tbHex, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tbDec, 0, 3);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(649, 32);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(164, 423);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // lHex
            // 
            this.lHex.AutoSize = true;
            this.lHex.Location = new System.Drawing.Point(3, 0);
            this.lHex.Name = "lHex";
            this.lHex.Size = new System.Drawing.Size(68, 14);
            this.lHex.TabIndex = 0;
            this.lHex.Text = "Hexadecimal";
            // 
            // lDecimal
            // 
            this.lDecimal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lDecimal.AutoSize = true;
            this.lDecimal.Location = new System.Drawing.Point(3, 40);
            this.lDecimal.Name = "lDecimal";
            this.lDecimal.Size = new System.Drawing.Size(158, 14);
            this.lDecimal.TabIndex = 0;
            this.lDecimal.Text = "Decimal";
            this.lDecimal.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tbHex
            // 
            this.tbHex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbHex.Location = new System.Drawing.Point(3, 17);
            this.tbHex.Name = "tbHex";
            this.tbHex.Size = new System.Drawing.Size(158, 20);
            this.tbHex.TabIndex = 0;
            this.tbHex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbHex_KeyPress);
            this.tbHex.Leave += new System.EventHandler(this.tbHex_Leave);
            // 
            // tbDec
            // 
            this.tbDec.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDec.Location = new System.Drawing.Point(3, 57);
            this.tbDec.Name = "tbDec";
            this.tbDec.Size = new System.Drawing.Size(158, 20);
            this.tbDec.TabIndex = 1;
            this.tbDec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbDec_KeyPress);
            this.tbDec.Leave += new System.EventHandler(this.tbDec_Leave);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))); 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(174, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 14);
            this.label3.TabIndex = 0;
            this.label3.Text = "Map";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.bClose);
            this.flowLayoutPanel1.Controls.Add(this.bRead);
            this.flowLayoutPanel1.Controls.Add(this.bLoad);
            this.flowLayoutPanel1.Controls.Add(this.bSave);
            this.flowLayoutPanel1.Controls.Add(this.bLock);
            this.flowLayoutPanel1.Controls.Add(this.bBurn);
            this.flowLayoutPanel1.Controls.Add(this.bSetInRam);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(193, 455);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(434, 42);
            this.flowLayoutPanel1.TabIndex = 6;
            // 
            // bClose
            // 
            this.bClose.AutoSize = true;
            this.bClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bClose.BackColor = System.Drawing.SystemColors.Control;
            this.bClose.Location = new System.Drawing.Point(0, 0);
            this.bClose.Margin = new System.Windows.Forms.Padding(0);
            this.bClose.MinimumSize = new System.Drawing.Size(62, 42);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(62, 42);
            this.bClose.TabIndex = 0;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = false;
            this.bClose.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bRead
            // 
            this.bRead.AutoSize = true;
            this.bRead.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bRead.BackColor = System.Drawing.SystemColors.Control;
            this.bRead.Location = new System.Drawing.Point(62, 0);
            this.bRead.Margin = new System.Windows.Forms.Padding(0);
            this.bRead.MinimumSize = new System.Drawing.Size(62, 42);
            this.bRead.Name = "bRead";
            this.bRead.Size = new System.Drawing.Size(62, 42);
            this.bRead.TabIndex = 6;
            this.bRead.Text = "Read";
            this.bRead.UseVisualStyleBackColor = false;
            this.bRead.Click += new System.EventHandler(this.bRead_Click);
            // 
            // bLoad
            // 
            this.bLoad.AutoSize = true;
            this.bLoad.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bLoad.BackColor = System.Drawing.SystemColors.Control;
            this.bLoad.Location = new System.Drawing.Point(124, 0);
            this.bLoad.Margin = new System.Windows.Forms.Padding(0);
            this.bLoad.MinimumSize = new System.Drawing.Size(62, 42);
            this.bLoad.Name = "bLoad";
            this.bLoad.Size = new System.Drawing.Size(62, 42);
            this.bLoad.TabIndex = 1;
            this.bLoad.Text = "Load";
            this.bLoad.UseVisualStyleBackColor = false;
            this.bLoad.Click += new System.EventHandler(this.bLoad_Click);
            // 
            // bSave
            // 
            this.bSave.AutoSize = true;
            this.bSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bSave.BackColor = System.Drawing.SystemColors.Control;
            this.bSave.Location = new System.Drawing.Point(186, 0);
            this.bSave.Margin = new System.Windows.Forms.Padding(0);
            this.bSave.MinimumSize = new System.Drawing.Size(62, 42);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(62, 42);
            this.bSave.TabIndex = 2;
            this.bSave.Text = "Save";
            this.bSave.UseVisualStyleBackColor = false;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // bLock
            // 
            this.bLock.AutoSize = true;
            this.bLock.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bLock.BackColor = System.Drawing.SystemColors.Control;
            this.bLock.Location = new System.Drawing.Point(248, 0);
            this.bLock.Margin = new System.Windows.Forms.Padding(0);
            this.bLock.MinimumSize = new System.Drawing.Size(62, 42);
            this.bLock.Name = "bLock";
            this.bLock.Size = new System.Drawing.Size(62, 42);
            this.bLock.TabIndex = 4;
            this.bLock.Text = "Lock";
            this.bLock.UseVisualStyleBackColor = false;
            this.bLock.Visible = false;
            this.bLock.Click += new System.EventHandler(this.bLock_Click);
            // 
            // bBurn
            // 
            this.bBurn.AutoSize = true;
            this.bBurn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bBurn.BackColor = System.Drawing.SystemColors.Control;
            this.bBurn.Location = new System.Drawing.Point(310, 0);
            this.bBurn.Margin = new System.Windows.Forms.Padding(0);
            this.bBurn.MinimumSize = new System.Drawing.Size(62, 42);
            this.bBurn.Name = "bBurn";
            this.bBurn.Size = new System.Drawing.Size(62, 42);
            this.bBurn.TabIndex = 5;
            this.bBurn.Text = "Burn";
            this.bBurn.UseVisualStyleBackColor = false;
            this.bBurn.Click += new System.EventHandler(this.bBurn_Click);
            // 
            // bSetInRam
            // 
            this.bSetInRam.BackColor = System.Drawing.SystemColors.Control;
            this.bSetInRam.Location = new System.Drawing.Point(372, 0);
            this.bSetInRam.Margin = new System.Windows.Forms.Padding(0);
            this.bSetInRam.Name = "bSetInRam";
            this.bSetInRam.Size = new System.Drawing.Size(62, 42);
            this.bSetInRam.TabIndex = 7;
            this.bSetInRam.Text = "Set in RAM";
            this.bSetInRam.UseVisualStyleBackColor = false;
            this.bSetInRam.Click += new System.EventHandler(this.bSetInRam_Click);
            // 
            // EEPROMMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(237)))), ((int)(((byte)(237))))); 
            this.ClientSize = new System.Drawing.Size(813, 498);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(734, 525); 
            this.Name = "EEPROMMap";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EEPROM Map";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EEPMap_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEEPROM)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView dgvEEPROM;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lDecimal;
        private System.Windows.Forms.TreeView tvEEPROM;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button bBurn;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.Label lHex;
        private System.Windows.Forms.TextBox tbHex;
        private System.Windows.Forms.TextBox tbDec;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber15;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber14;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber13;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvNumber0;
        private System.Windows.Forms.ToolTip ttEEPMap;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button bLoad;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Button bLock;
        private System.Windows.Forms.Button bRead;
        private System.Windows.Forms.Button bSetInRam;
    }
}
