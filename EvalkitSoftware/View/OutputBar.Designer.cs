using System;
using System.Drawing;
using System.Windows.Forms;

using EvalkitSoftware;


namespace EvalkitSoftware.View
{
    /// <summary>
    ///   Control to show an output value together with its clamping limits as a bar.
    /// </summary>
    internal class OutputBar : Control
    {
        private const double cRelWidthBar = .5; // Relative width of the bar related to the control's width.

        private Rectangle rOutputBar;
        private Rectangle rClampingHigh;
        private Rectangle rClampingLow;
        private Rectangle rCurrentOutput;
        private double mMaximumOutput;
        private double mMinimumOutput;
        private double mClampingHigh;
        private double mClampingLow;
        private double mCurrentOutput;
    	private string mUnit;
        private int mDecimalDigits;

        /// <summary>
        /// Gets or sets the highest represented value.
        /// </summary>
        public double MaximumOutput 
        {
            get
            {
                return mMaximumOutput;
            }
            set
            {
                if (value < mMinimumOutput)
                    throw new Exception("MaximumOutput must be greater or equal MinimumOutput!");

                mMaximumOutput = Math.Round(value, DecimalDigits);

                CalculateRectangles();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the lowest represented value.
        /// </summary>
        public double MinimumOutput
        {
            get
            {
                return mMinimumOutput;
            }
            set
            {
                if (value > mMaximumOutput)
                    throw new Exception("MinimumOutput must be smaller or equal MaximumOutput!");

                mMinimumOutput = Math.Round(value, DecimalDigits);

                CalculateRectangles();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the highest value which can be represented on the output.
        /// </summary>
        public double ClampingHigh
        {
            get
            {
                return mClampingHigh;
            }
            set
            {
                double c = value;

                if (c > mMaximumOutput )
                    c = mMaximumOutput;

                if (c < mMinimumOutput )
                    c = mMinimumOutput;

                mClampingHigh = Math.Round(c, DecimalDigits);

                CalculateRectangles();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the lowest value which can be represented on the output value.
        /// </summary>
        public double ClampingLow
        {
            get
            {
                return mClampingLow;
            }
            set
            {
                double c = value;

                if (c < mMinimumOutput )
                    c = mMinimumOutput;

                if (c > mMaximumOutput )
                    c = mMaximumOutput;

                mClampingLow = Math.Round(c, DecimalDigits);


                CalculateRectangles();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the output value.
        /// </summary>
        public double OutputValue
        {
            get
            {
                return mCurrentOutput;
            }
            set
            {
                mCurrentOutput = Math.Round(value, DecimalDigits);

                CalculateRectangles();
                Invalidate();
            }
        }

		/// <summary>
		/// Gets or sets the output unit.
		/// </summary>
		public string Unit
		{
			get
			{
				return mUnit;
			}
			set
			{
				if (value == null)
					throw new System.ArgumentNullException();
				mUnit = value;

				CalculateRectangles();
				Invalidate();
			}
		}

        /// <summary>
        /// Gets or sets the number of decimal digits the values are rounded to.
        /// </summary>
        public int DecimalDigits
        {
            get
            {
                return mDecimalDigits;
            }
            set
            {
                mDecimalDigits = value;
            }
        }

        private readonly Color cStdBackColor = SystemColors.Control;
        private const int cDefaultWidth = 20;
        private const int cDefaultHeight = 200;

        /// <summary>
        /// Initializes a new instance of the OutputBar class.
        /// </summary>
        public OutputBar()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Initializes all other fields of this object.
        /// </summary>
        private void InitializeComponents()
        {
            this.rOutputBar = new System.Drawing.Rectangle();
            this.rClampingHigh = new System.Drawing.Rectangle();
            this.rClampingLow = new System.Drawing.Rectangle();
            this.rCurrentOutput = new System.Drawing.Rectangle();

            this.mMaximumOutput = 100.0;
            this.mMinimumOutput = 0.0;
            this.mClampingHigh = 0.0;
            this.mClampingHigh = 0.0;
            this.mCurrentOutput = 0.0;
        	this.mUnit = "%";
            this.mDecimalDigits = 1;
        	
        	// OutputBar
            this.AutoSize = true;
            this.Name = "OutputBar";
            this.ResumeLayout(false);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.ContainerControl, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);

            this.BackColor = cStdBackColor;
            this.Font = new Font("Microsoft Sans Serif", 5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            CalculateRectangles();
        }

        /// <summary>
        /// Calculates all necessary rectangles after positions may have changed.
        /// </summary>
        private void CalculateRectangles()
        {
            // Output bar
            rOutputBar.Width = (int)(Width * cRelWidthBar);
            rOutputBar.Height = Height;
            rOutputBar.X = 0;
            rOutputBar.Y = 0;

            // Clamping high
            rClampingHigh.Width = (int)(Width * cRelWidthBar);
            rClampingHigh.Height = (int)(Height * (mMaximumOutput - mClampingHigh) / (mMaximumOutput - mMinimumOutput));
            rClampingHigh.X = 0;
            rClampingHigh.Y = 0;

            // Clamping low
            rClampingLow.Width = (int)(Width * cRelWidthBar);
            rClampingLow.Height = Height - (int)(Height * (mMaximumOutput - mClampingLow) / (mMaximumOutput - mMinimumOutput));
            rClampingLow.X = 0;
            rClampingLow.Y = (int)(Height * (mMaximumOutput - mClampingLow) / (mMaximumOutput - mMinimumOutput));

            // Current output
            rCurrentOutput.Width = (int)(Width * cRelWidthBar);
            rCurrentOutput.Height = (int)(Height * .02);
            rCurrentOutput.X = 0;
            rCurrentOutput.Y = (int)(Height * (mMaximumOutput - mCurrentOutput) / (mMaximumOutput - mMinimumOutput)) - rCurrentOutput.Height / 2;
        }

        private const float FontRelMargin = 1.8f;

        private float CalcLegendYpos(Int32 YPos)
        {
            float fPos = YPos - this.Font.Size / 2;

            if (fPos < this.Font.Size / 2)
                return (this.Font.Size / 2);

            if (fPos > this.Height - this.Font.Size)
                return (this.Height - this.Font.Size * 2);
            else
                return (fPos);

        }

        private float CalcLegendYPosInBar(float YPosLegend)
        {
            float fPos = YPosLegend - this.Font.Size;

            if (fPos < this.Font.Size / 2 )
                return (YPosLegend + this.Font.Size / 2);
            else
                return (fPos);
        }

        /// <summary>
        /// Paints the legend text to g.
        /// </summary>
        /// <param name="g">Graphics object to paint to.</param>
        private void PaintText(System.Drawing.Graphics g)
        {
            System.Drawing.StringFormat textFormat = System.Drawing.StringFormat.GenericTypographic;
            textFormat.Alignment = StringAlignment.Center;
            textFormat.FormatFlags |= StringFormatFlags.FitBlackBox|StringFormatFlags.NoWrap|StringFormatFlags.NoClip;
            textFormat.Trimming = StringTrimming.None;
            using (System.Drawing.Font font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular))
            {
                using (System.Drawing.Brush brush = new SolidBrush(this.ForeColor))
                {
                    // Clamping High
                    PointF legendPosHigh = new PointF((float)(Width * cRelWidthBar) + FontRelMargin * Font.Size, CalcLegendYpos(rClampingHigh.Height));
                    g.DrawString(mClampingHigh.ToString() + Unit, font, brush, legendPosHigh, textFormat);

                    // Clamping Low
                    PointF legendPosLow = new PointF((float)(Width * cRelWidthBar) + FontRelMargin * Font.Size, CalcLegendYpos(rClampingLow.Y));
                    g.DrawString(mClampingLow.ToString() + Unit, font, brush, legendPosLow, textFormat);

                    //Current Output
                    float legendPosCurrentY = CalcLegendYpos(rCurrentOutput.Y);
                    float legendPosCurrentX= (float)(Width * cRelWidthBar);
                    if ( Math.Abs(legendPosCurrentY - legendPosHigh.Y ) < Font.Size ||
                         Math.Abs(legendPosCurrentY - legendPosLow.Y ) < Font.Size   )
                    {
                        legendPosCurrentX = 0;
                        legendPosCurrentY = CalcLegendYPosInBar(rCurrentOutput.Y);
                    }
                  
                    PointF legendPosCurrent = new PointF(legendPosCurrentX + FontRelMargin * Font.Size, legendPosCurrentY);
                    g.DrawString(mCurrentOutput.ToString(), font, brush, legendPosCurrent, textFormat);
                }
            }
            textFormat.Dispose();
        }

        /// <summary>
        /// Paints the backgound of this control to g.
        /// </summary>
        /// <param name="g">Graphics object to paint to.</param>
        private void PaintBackground(System.Drawing.Graphics g)
        {
            if (rOutputBar.IsEmpty)
                return;

            using (System.Drawing.Brush outputBarBrush = new SolidBrush(System.Drawing.Color.AliceBlue))
            {
                g.FillRectangle(outputBarBrush, rOutputBar);
            }
        }

        /// <summary>
        /// Draws the bar segment for the clamping high.
        /// </summary>
        /// <param name="g">Graphics object to paint to.</param>
        private void PaintClampingHigh(System.Drawing.Graphics g)
        {
            if (rClampingHigh.IsEmpty)
                return; //Do not paint if output value is out of bounds.

            using (System.Drawing.Brush outputClampingHighBrush = new SolidBrush(System.Drawing.Color.FromArgb(0xe3, 0x00, 0x34)))
            {
                g.FillRectangle(outputClampingHighBrush, rClampingHigh);
            }
        }

        /// <summary>
        /// Draws the bar segment for the clamping low.
        /// </summary>
        /// <param name="g">Graphics object to paint to.</param>
        private void PaintClampingLow(System.Drawing.Graphics g)
        {
            if (rClampingLow.IsEmpty)
                return; //Do not paint if output value is out of bounds.

            using (System.Drawing.Brush outputClampingLowBrush = new SolidBrush(System.Drawing.Color.FromArgb(0xe3, 0x00, 0x34)))
            {
                g.FillRectangle(outputClampingLowBrush, rClampingLow);
            }
        }

        /// <summary>
        /// Draws bar for the current output.
        /// </summary>
        /// <param name="g">Graphics object to paint to.</param>
        private void PaintCurrentOutputBar(System.Drawing.Graphics g)
        {
            if (rCurrentOutput.IsEmpty)
                return; //Do not paint if output value is out of bounds.

            using (System.Drawing.Brush outputBrush = new SolidBrush(System.Drawing.Color.Blue))
            {
                g.FillRectangle(outputBrush, rCurrentOutput);
            }
        }

        /// <summary>
        /// Reevaluates several attributes while this control is resizing.
        /// </summary>
        /// <param name="e">EventArgs of the resizing event.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            //Reevaluate positions when size has been changed.
            CalculateRectangles();
            Invalidate(); //Need to redraw.
        }

        /// <summary>
        /// Overrides the OnFontChanged function in control.cs.
        /// Reevaluates attributes when font has been changed.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            //Need to redraw because size of text may have changed.
            Invalidate();
        }

        /// <summary>
        /// Overrides the OnTextChanged function in control.cs.
        /// Reevaluates attributes when text has been changed.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            //Need to redraw because size of text may have changed.
            Invalidate();
        }

        /// <summary>
        /// Overrides the OnForeColorChanged function in control.cs.
        /// Redraws when the fore color has been changed.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            Invalidate();
        }

        /// <summary>
        /// Overrides the OnBackColorChanged function in control.cs.
        /// Redraws when the back color has been changed.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            Invalidate();
        }

        /// <summary>
        /// Overrides the OnPaint function in control.cs.
        /// Draws everything needed.
        /// </summary>
        /// <param name="e">PaintEventArgs with Graphics.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            
            PaintBackground(e.Graphics);
            PaintClampingHigh(e.Graphics);
            PaintClampingLow(e.Graphics);
            PaintCurrentOutputBar(e.Graphics);
            PaintText(e.Graphics);
        }

        /// <summary>
        /// Gets the DefaultSize for this object.  Overriden for standard size.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(cDefaultWidth, cDefaultHeight);
            }
        }
    }
}
