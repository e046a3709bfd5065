/*
 * The caller builds the dialog with the axis's current range, sets the six reset fields before
 * showing it, and reads Maximum and Minimum after DialogResult.OK. All text is written and parsed
 * with invariant culture, so the decimal separator is always a point. Cancel leaves Maximum and
 * Minimum at the values given to the constructor.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace EvalkitSoftware.View.Dialogs
{
    /// <summary>
    /// Asks for the range of a graph axis. OK returns DialogResult.OK with the new Maximum and Minimum; the three
    /// reset buttons fill in the small, medium and big ranges the caller sets.
    /// </summary>
    public class SetAxis : Form
    {
        internal readonly TextBox tbMaximum, tbMinimum;
        internal readonly Button bOk, bCancel, bSmall, bMedium, bBig;

        public float Maximum { get; private set; }
        public float Minimum { get; private set; }
        /// <summary>
        /// These fields stay 0 unless the caller sets them. A reset button then fills in 0 and 0,
        /// which OK rejects because the maximum is not above the minimum.
        /// </summary>
        public float MinResetSmall, MinResetMedium, MinResetBig;
        public float MaxResetSmall, MaxResetMedium, MaxResetBig;

        public SetAxis(float maximum, float minimum)
        {
            Maximum = maximum;
            Minimum = minimum;
            tbMaximum = new TextBox { Text = maximum.ToString(CultureInfo.InvariantCulture) };
            tbMinimum = new TextBox { Text = minimum.ToString(CultureInfo.InvariantCulture) };
            bSmall = new Button { Text = "Small" };
            bMedium = new Button { Text = "Medium" };
            bBig = new Button { Text = "Big" };
            bOk = new Button { Text = "OK" };
            bCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // The handlers read the fields at click time, so values set after construction take
            // effect.
            bSmall.Click += (s, e) => Reset(MinResetSmall, MaxResetSmall);
            bMedium.Click += (s, e) => Reset(MinResetMedium, MaxResetMedium);
            bBig.Click += (s, e) => Reset(MinResetBig, MaxResetBig);
            bOk.Click += bOk_Click;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            table.Controls.Add(new Label { Text = "Maximum", AutoSize = true });
            table.Controls.Add(tbMaximum);
            table.SetColumnSpan(tbMaximum, 2);
            table.Controls.Add(new Label { Text = "Minimum", AutoSize = true });
            table.Controls.Add(tbMinimum);
            table.SetColumnSpan(tbMinimum, 2);
            table.Controls.AddRange(new Control[] { bSmall, bMedium, bBig, bOk, bCancel });
            Controls.Add(table);
            // Enter runs the OK check and Escape cancels.
            AcceptButton = bOk;
            CancelButton = bCancel;
            Text = "Axis";
            ClientSize = new System.Drawing.Size(260, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Properties.Resources.EvalkitIcon;
        }

        /// <summary>
        /// This takes the minimum first, the reverse of the constructor's order.
        /// </summary>
        private void Reset(float minimum, float maximum)
        {
            tbMinimum.Text = minimum.ToString(CultureInfo.InvariantCulture);
            tbMaximum.Text = maximum.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A range whose maximum is not above its minimum, or a value that is no number, keeps the dialog open.
        /// </summary>
        private void bOk_Click(object sender, EventArgs e)
        {
            float maximum, minimum;
            // NumberStyles.Float accepts "1e3". A maximum of "10" against a minimum of "10" fails
            // the strict comparison and is rejected.
            if (float.TryParse(tbMaximum.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out maximum) &&
                float.TryParse(tbMinimum.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out minimum) &&
                maximum > minimum)
            {
                Maximum = maximum;
                Minimum = minimum;
                // bOk has no DialogResult of its own, so only this assignment closes the modal
                // dialog. A rejected range keeps it open.
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, "The maximum must be a number above the minimum.", "Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
