/*
 * Dialog for editing a graph's width and height, prefilled from the size passed in. OK parses both
 * text boxes into public fields and hides the form, while Reset only refills the boxes with fixed
 * defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvalkitSoftware.View.Dialogs
{
    public partial class GraphSize : Form
    {
        /// <summary>
        /// Set only by OK; both stay 0 if the dialog closes another way.
        /// </summary>
        public int mGraphWidth;
        public int mGraphHeight;
        public const int cDefaultGraphWidth = 310;
        public const int cDefaultGraphHeight = 400;

        public GraphSize(Size currentSize)
        {
            InitializeComponent();

            tbGraphWidth.Text = currentSize.Width.ToString();
            tbGraphHeight.Text = currentSize.Height.ToString();

            Icon = Properties.Resources.EvalkitIcon;
        }



        private void btOkGraphSize_Click(object sender, EventArgs e)
        {
            // Empty or non-numeric text, or text beyond the int range, keeps the dialog open.
            int width, height;
            // Zero and negative values such as "-5" pass this check; only the text's form is
            // tested.
            if (!int.TryParse(tbGraphWidth.Text, out width) || !int.TryParse(tbGraphHeight.Text, out height))
            {
                MessageBox.Show(this, "The width and the height must be whole numbers.", "Size", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            mGraphWidth = width;
            mGraphHeight = height;

            // Hides rather than closes, leaving the form object and its two fields readable
            // afterward.
            Hide();
        }

        private void btResetGraphSize_Click(object sender, EventArgs e)
        {
            // Only the boxes change; the stored fields wait for OK.
            tbGraphWidth.Text = cDefaultGraphWidth.ToString();
            tbGraphHeight.Text = cDefaultGraphHeight.ToString();
        }

    }
}
