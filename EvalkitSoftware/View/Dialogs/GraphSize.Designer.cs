using EvalkitSoftware.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvalkitSoftware.View.Dialogs
{
    partial class GraphSize
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphSize));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            lbGraphWidth = new System.Windows.Forms.Label();
            btResetGraphSize = new System.Windows.Forms.Button();
            lbGraphHeight = new System.Windows.Forms.Label();
            tbGraphWidth = new System.Windows.Forms.TextBox();
            tbGraphHeight = new System.Windows.Forms.TextBox();
            btOkGraphSize = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(lbGraphWidth, 0, 0);
            tableLayoutPanel1.Controls.Add(btResetGraphSize, 1, 2);
            tableLayoutPanel1.Controls.Add(lbGraphHeight, 0, 1);
            tableLayoutPanel1.Controls.Add(tbGraphWidth, 1, 0);
            tableLayoutPanel1.Controls.Add(tbGraphHeight, 1, 1);
            tableLayoutPanel1.Controls.Add(btOkGraphSize, 0, 2);
            tableLayoutPanel1.Location = new System.Drawing.Point(7, 13);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(212, 81);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // lbGraphWidth
            // 
            lbGraphWidth.Anchor = System.Windows.Forms.AnchorStyles.None;
            lbGraphWidth.AutoSize = true;
            lbGraphWidth.Location = new System.Drawing.Point(35, 6);
            lbGraphWidth.Name = "lbGraphWidth";
            lbGraphWidth.Size = new System.Drawing.Size(35, 13);
            lbGraphWidth.TabIndex = 0;
            lbGraphWidth.Text = "Width";
            // 
            // btResetGraphSize
            // 
            btResetGraphSize.Anchor = System.Windows.Forms.AnchorStyles.None;
            btResetGraphSize.Location = new System.Drawing.Point(109, 55);
            btResetGraphSize.Name = "btResetGraphSize";
            btResetGraphSize.Size = new System.Drawing.Size(100, 23);
            btResetGraphSize.TabIndex = 4;
            btResetGraphSize.Text = "Default";
            btResetGraphSize.UseVisualStyleBackColor = true;
            btResetGraphSize.Click += new System.EventHandler(btResetGraphSize_Click);
            // 
            // lbGraphHeight
            // 
            lbGraphHeight.Anchor = System.Windows.Forms.AnchorStyles.None;
            lbGraphHeight.AutoSize = true;
            lbGraphHeight.Location = new System.Drawing.Point(34, 32);
            lbGraphHeight.Name = "lbGraphHeight";
            lbGraphHeight.Size = new System.Drawing.Size(38, 13);
            lbGraphHeight.TabIndex = 1;
            lbGraphHeight.Text = "Height";
            // 
            // tbGraphWidth
            // 
            tbGraphWidth.Anchor = System.Windows.Forms.AnchorStyles.None;
            tbGraphWidth.Location = new System.Drawing.Point(109, 3);
            tbGraphWidth.Name = "tbGraphWidth";
            tbGraphWidth.Size = new System.Drawing.Size(100, 20);
            tbGraphWidth.TabIndex = 2;
            tbGraphWidth.Text = "0";
            // 
            // tbGraphHeight
            // 
            tbGraphHeight.Anchor = System.Windows.Forms.AnchorStyles.None;
            tbGraphHeight.Location = new System.Drawing.Point(109, 29);
            tbGraphHeight.Name = "tbGraphHeight";
            tbGraphHeight.Size = new System.Drawing.Size(100, 20);
            tbGraphHeight.TabIndex = 3;
            tbGraphHeight.Text = "0";
            // 
            // btOkGraphSize
            // 
            btOkGraphSize.Anchor = System.Windows.Forms.AnchorStyles.None;
            btOkGraphSize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            btOkGraphSize.Location = new System.Drawing.Point(3, 55);
            btOkGraphSize.Name = "btOkGraphSize";
            btOkGraphSize.Size = new System.Drawing.Size(100, 23);
            btOkGraphSize.TabIndex = 1;
            btOkGraphSize.Text = "OK";
            btOkGraphSize.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            btOkGraphSize.UseVisualStyleBackColor = true;
            btOkGraphSize.Click += new System.EventHandler(btOkGraphSize_Click);
            // 
            // groupBox1
            // 
            groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox1.AutoSize = true;
            groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBox1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            groupBox1.Controls.Add(tableLayoutPanel1);
            groupBox1.Location = new System.Drawing.Point(53, 32);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(225, 113);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            // 
            // GraphSize
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(317, 193);
            Controls.Add(groupBox1);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "GraphSize";
            Text = "Graph Size";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbGraphWidth;
        private System.Windows.Forms.Label lbGraphHeight;
        private System.Windows.Forms.TextBox tbGraphWidth;
        private System.Windows.Forms.TextBox tbGraphHeight;
        private System.Windows.Forms.Button btOkGraphSize;
        private System.Windows.Forms.Button btResetGraphSize;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
