/*
 * Dialog that lets the user edit the trigger level of a GraphControlWithTrigger. The constructor
 * loads the current level into a NumericUpDown. Pressing Enter in that box or clicking OK both
 * call AcceptChangesAndCloseWindow. That method writes the value back to the graph control's
 * TriggerLevel, marks the result OK and closes the form. If the setter throws, a warning is shown
 * and the dialog stays open for another try.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EvalkitSoftware.Properties;

namespace EvalkitSoftware.View.Dialogs
{
  public class SetTriggerLevel : Form
  {

    #region Private Fields
    /// <summary>
    /// Graph control whose TriggerLevel is written when the user accepts; it is set once in the
    /// constructor.
    /// </summary>
    private GraphControlWithTrigger mGraphControl;
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a SetTriggerLevel form.
    /// </summary>
    /// <param name="graphControl">GraphControl to configure.</param>
    /// <param name="currentTriggerLevel">The current trigger level.
    /// </param>
    public SetTriggerLevel(GraphControlWithTrigger graphControl,
      float currentTriggerLevel)
    {
      //Initialize components.
      InitializeComponent();

      //Save the GraphControl.
      mGraphControl = graphControl;

      //Set GUI controls to reflect current settings.
      nudTriggerLevel.Value = (decimal) currentTriggerLevel;

      //Set the form icon to the application icon.
      this.Icon = Properties.Resources.EvalkitIcon;
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Single accept path shared by the Enter key and the OK button, so both apply and validate the
    /// value the same way.
    /// </summary>
    void AcceptChangesAndCloseWindow()
    {
      //Apply the changes, and close the form, or show an error.
      try
      {
        // The decimal to float cast can round the value; if this setter throws, the next two lines
        // are skipped, so DialogResult stays unset and the form remains open.
        mGraphControl.TriggerLevel = (float) nudTriggerLevel.Value;
        DialogResult = DialogResult.OK;
        this.Close();
      }

      catch (Exception ex)
      {
        // Shows the exception text so the user can pick another value and retry.
        MessageBox.Show(this,
          "Cannot set new trigger level:\n" + ex.Message,
          "Cannot Set Trigger Level", MessageBoxButtons.OK,
          MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Event handler for keys being pressed in the Trigger Level NumericUpDown.
    /// Pressing enter causes the settings to be applied, and the window to close.
    /// </summary>
    /// <param name="sender">object causing the event</param>
    /// <param name="e">event arguments</param>
    private void nudTriggerLevel_KeyDown(object sender, KeyEventArgs e)
    {
      // Keys.Return has the same value as Keys.Enter, so either name matches this key.
      if (e.KeyCode == Keys.Return)
      {
        AcceptChangesAndCloseWindow();
      }
    }

    private void bOK_Click(object sender, EventArgs e)
    {
      AcceptChangesAndCloseWindow();
    }
    #endregion

    #region Windows Forms Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox gbSetTriggerLevel;
    private TableLayoutPanel tlpTriggerLevel;
    private FlowLayoutPanel flpTriggerControl;
    /// <summary>
    /// InitializeComponent limits this box to -1000 through 1000, so a constructor argument outside
    /// that range makes the Value assignment throw.
    /// </summary>
    private NumericUpDown nudTriggerLevel;
    private Button bOK;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetTriggerLevel));
      this.gbSetTriggerLevel = new System.Windows.Forms.GroupBox();
      this.tlpTriggerLevel = new System.Windows.Forms.TableLayoutPanel();
      this.flpTriggerControl = new System.Windows.Forms.FlowLayoutPanel();
      this.nudTriggerLevel = new System.Windows.Forms.NumericUpDown();
      this.bOK = new System.Windows.Forms.Button();
      this.gbSetTriggerLevel.SuspendLayout();
      this.tlpTriggerLevel.SuspendLayout();
      this.flpTriggerControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudTriggerLevel)).BeginInit();
      this.SuspendLayout();
      // 
      // gbSetTriggerLevel
      // 
      this.gbSetTriggerLevel.AutoSize = true;
      this.gbSetTriggerLevel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.gbSetTriggerLevel.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
      this.gbSetTriggerLevel.Controls.Add(this.tlpTriggerLevel);
      this.gbSetTriggerLevel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbSetTriggerLevel.Location = new System.Drawing.Point(0, 0);
      this.gbSetTriggerLevel.Name = "gbSetTriggerLevel";
      this.gbSetTriggerLevel.Size = new System.Drawing.Size(234, 52);
      this.gbSetTriggerLevel.TabIndex = 11;
      this.gbSetTriggerLevel.TabStop = false;
      // 
      // tlpTriggerLevel
      // 
      this.tlpTriggerLevel.AutoSize = true;
      this.tlpTriggerLevel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tlpTriggerLevel.ColumnCount = 1;
      this.tlpTriggerLevel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpTriggerLevel.Controls.Add(this.flpTriggerControl, 0, 0);
      this.tlpTriggerLevel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpTriggerLevel.Location = new System.Drawing.Point(3, 16);
      this.tlpTriggerLevel.Name = "tlpTriggerLevel";
      this.tlpTriggerLevel.RowCount = 1;
      this.tlpTriggerLevel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpTriggerLevel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpTriggerLevel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpTriggerLevel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tlpTriggerLevel.Size = new System.Drawing.Size(228, 33);
      this.tlpTriggerLevel.TabIndex = 8;
      // 
      // flpTriggerControl
      // 
      this.flpTriggerControl.Controls.Add(this.nudTriggerLevel);
      this.flpTriggerControl.Controls.Add(this.bOK);
      this.flpTriggerControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flpTriggerControl.Location = new System.Drawing.Point(3, 3);
      this.flpTriggerControl.Name = "flpTriggerControl";
      this.flpTriggerControl.Size = new System.Drawing.Size(222, 27);
      this.flpTriggerControl.TabIndex = 0;
      // 
      // nudTriggerLevel
      // 
      this.nudTriggerLevel.Location = new System.Drawing.Point(3, 3);
      this.nudTriggerLevel.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.nudTriggerLevel.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
      this.nudTriggerLevel.Name = "nudTriggerLevel";
      this.nudTriggerLevel.Size = new System.Drawing.Size(120, 20);
      this.nudTriggerLevel.TabIndex = 0;
      this.nudTriggerLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudTriggerLevel_KeyDown);
      // 
      // bOK
      // 
      this.bOK.Location = new System.Drawing.Point(129, 3);
      this.bOK.Name = "bOK";
      this.bOK.Size = new System.Drawing.Size(75, 23);
      this.bOK.TabIndex = 1;
      this.bOK.Text = "OK";
      this.bOK.UseVisualStyleBackColor = true;
      this.bOK.Click += new System.EventHandler(this.bOK_Click);
      // 
      // SetTriggerLevel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(234, 52);
      this.Controls.Add(this.gbSetTriggerLevel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "SetTriggerLevel";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Set Trigger Level";
      this.gbSetTriggerLevel.ResumeLayout(false);
      this.gbSetTriggerLevel.PerformLayout();
      this.tlpTriggerLevel.ResumeLayout(false);
      this.flpTriggerControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudTriggerLevel)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
