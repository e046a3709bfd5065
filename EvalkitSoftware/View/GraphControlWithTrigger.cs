using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using EvalkitSoftware.View.Dialogs;
using Win32;

namespace EvalkitSoftware.View
{
    /// <summary>
    ///		GraphControl with Trigger is a graphical control, which can be used for displaying a time line graph.
    /// </summary>
    public class GraphControlWithTrigger : UserControl
    {
        //communication auxiliary variables
        float mPrevValue;
        private HiPerfTimer mTimer = new HiPerfTimer();
        private double mMaxTimeDelay = 0.5;// max delay between single shot meassurements
        public int UpdateRate = 10;
        private bool mEnableTrigger = false;
        private float IntervalCalculatorForY_axe;

        SetAxis mGraphSetY_axe;
        SetAxis mGraphSetX_axe;
        GraphSize mSetSizeGraph;

        public GraphControlWithTrigger()
        {
            InitializeComponent();
            IntervalCalculatorForY_axe = 10f;
            captionColor = this.ForeColor;
            axisDescriptionColor = this.ForeColor;
            captionFont = this.Font;
            axisDescriptionFont = this.Font;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.ContainerControl, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets or sets the y-axis value at the top.
        /// </summary>
        public float YAxisMaximum
        {
            get { return yAxisMaximum; }
            set
            { 
                if (value != yAxisMaximum)
                {
                    yAxisMaximum = value;
                    YAxisInterval = Math.Max(0f, (float)((double)(yAxisMaximum - yAxisMinimum) / (double)(IntervalCalculatorForY_axe)));
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the y-axis value at the bottom.
        /// </summary>
        public float YAxisMinimum             
        {
            get { return yAxisMinimum; }
            set
            {
                if (value != this.YAxisMinimum)
                {
                    yAxisMinimum = value;
                    YAxisInterval = Math.Max(0f, (float)((double)(yAxisMaximum - yAxisMinimum) / (double)IntervalCalculatorForY_axe));
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the y-axis step size.
        /// </summary>
        public float YAxisInterval           
        {
            get { return yAxisInterval; }
            set
            {
                if (value != yAxisInterval)
                {
                    yAxisInterval = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the X-axis value at the right edge of the graph.
        /// </summary>
        public float XAxisMaximum             
        {
            get { return xAxisMaximum; }
            set
            { 
                if (value != xAxisMaximum)
                {
                    xAxisMaximum = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the X-axis value at the left edge of the graph.
        /// </summary>
        public float XAxisMinimum             
        {
            get { return xAxisMinimum; }
            set
            {
                if (value != xAxisMinimum)
                {
                    xAxisMinimum = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the X-axis increment value.
        /// </summary>
        public float XAxisInterval           
        {
            get { return xAxisInterval; }
            set
            { 
                if (value != xAxisInterval)
                {
                    xAxisInterval = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Minimum ticks count for the y axes.
        /// </summary>
        public int YAxisMinTicks            
        {
            get { return yAxisMinTicks; }
            set
            {
                if (value != yAxisMinTicks)
                {
                    yAxisMinTicks = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the minimum ticks count for the x-axis.
        /// </summary>
        public int XAxisMinTicks            
        {
            get { return xAxisMinTicks; }
            set
            {
                if (value != xAxisMinTicks)
                {
                    xAxisMinTicks = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        public int BorderWidth
        {
            get { return borderWidth; }
            set
            {
                if (value != borderWidth)
                {
                    borderWidth = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the scale color.
        /// </summary>
        public Color ScaleColor
        {
            get { return scaleColor; }
            set
            {
                if (scaleColor != value)
                {
                    scaleColor = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the grid color.
        /// </summary>
        public Color GridColor
        {
            get { return gridColor; }
            set
            {
                if (gridColor != value)
                {
                    gridColor = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the graph background color.
        ///	The color at the end of the gradient to the right of the graph.
        /// </summary>
        public Color GraphColor
        {
            get { return graphColor; }
            set
            {
                if (graphColor != value)
                {
                    graphColor = value;
                    this.Invalidate();
                }
            }
        }



        /// <summary>
        /// Gets or sets the caption color.
        /// </summary>
        public Color CaptionColor
        {
            get { return captionColor; }
            set
            {
                if (captionColor != value)
                {
                    captionColor = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the axis description color.
        /// </summary>
        public Color AxisDescriptionColor
        {
            get { return axisDescriptionColor; }
            set
            {
                if (axisDescriptionColor != value)
                {
                    axisDescriptionColor = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the caption font.
        /// </summary>
        public Font CaptionFont
        {
            get { return captionFont; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                if (captionFont != value)
                {
                    captionFont = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the axis description font.
        /// </summary>
        public Font AxisDescriptionFont
        {
            get { return axisDescriptionFont; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                if (axisDescriptionFont != value)
                {
                    axisDescriptionFont = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets state of the y-axis labels display.
        /// </summary>
        public bool ShowYAxisLabels            
        {            
            get { return showYAxisLabels; }
            set
            {
                if (value != showYAxisLabels)
                {
                    showYAxisLabels = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets state of the x-axis labels display.
        /// </summary>
        public bool ShowXAxisLabels            
        {
            get { return showXAxisLabels; }
            set
            {
                if (value != showXAxisLabels)
                {
                    showXAxisLabels = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets state of the major tick to display inside the graph.
        /// </summary>
        public bool IsMajorTickInside
        {
            get { return isMajorTickInside; }
            set
            {
                isMajorTickInside = value;
	    	    this.Invalidate();
            }
        }
        
        /// <summary>
        /// Gets or sets state of the minor tick to display inside the graph.
        /// </summary>
        public bool IsMinorTickInside
        {
            get { return isMinorTickInside; }
            set
            {
                isMinorTickInside = value;
	            this.Invalidate();
            }
        }
        
        /// <summary>
        /// Gets or sets state of the major tick to display outside the graph.
        /// </summary>
        public bool IsMajorTickOutside
        {
            get { return isMajorTickOutside; }
            set
            {
                isMajorTickOutside = value;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Gets or sets state of the minor tick to display outside the graph.
        /// </summary>
        public bool IsMinorTickOutside
        {
            get { return isMinorTickOutside; }
	        set
	        {
	            isMinorTickOutside = value;
		        Invalidate();
	        }
        }
        
        /// <summary>
        /// Gets or sets state of the y-axis scale display.
        /// </summary>
        public bool ShowYAxisScale            
        {
            get { return showYAxisScale; }
            set
            {
                if (value != showYAxisScale)
                {
                    showYAxisScale = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets state of the x-axis display.
        /// </summary>
        public bool ShowXAxisScale            
        {
            get { return showXAxisScale; }
            set
            {
                if (value != showXAxisScale)
                {
                    showXAxisScale = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary> 
        /// Gets or sets state of the auxiliary  scale display.
        /// </summary>
        public bool ShowAuxiliaryScale            
        {
            get { return showAuxiliaryScale; }
            set
            {
                if (value != showAuxiliaryScale)
                {
                    showAuxiliaryScale = value;
                    this.Invalidate();
                }
            }
        }

        
        /// <summary> 
        /// Gets or sets state of the grid display.
        /// </summary> 
        public bool ShowGrid                  
        {
            get { return showGrid; }
            set
            {
                if (value != showGrid)
                {
                    showGrid = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the caption to display above the graph.
        /// </summary>
        public string Caption                 
        {
            get { return caption; }
            set
            {
                caption = value;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// 	Gets or sets the description for the x-axis.
        /// </summary>
        public string XAxisDescription        
        {
            get { return xAxisDescription; }
            set
            {
                xAxisDescription = value;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Gets or sets the description for the y-axis.
        /// </summary>
        public string YAxisDescription        
        {
            get { return yAxisDescription; }
            set
            {
                yAxisDescription = value;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Gets or sets the format string used to transform the Y axis labels.
        /// </summary>
        public string YAxisLabelFormatString  
        {
            get { return yAxisLabelFormatString; }
	        set
	        {
	            yAxisLabelFormatString = value;
	            this.Invalidate();
	        }
	    }

        
        /// <summary>
        /// Gets or sets the format string used to transform the X axis labels.
        /// </summary>
        public string XAxisLabelFormatString  
        {
            get { return xAxisLabelFormatString; }
	        set
	        {
	            xAxisLabelFormatString = value;
	            this.Invalidate();
	        }
	    }


        /// <summary>
        /// Name of graph
        /// </summary>
        public new string Name
        {
            get { return graphName;}
            set { graphName = value; base.Name = value; }
        }


        #region private fields

        private float yAxisMaximum   = 200F;
        private float yAxisMinimum   = 0F  ;
        private float yAxisInterval  = 20F ;
        private float xAxisMaximum    = 200F;
        private float xAxisMinimum    = 0F  ;
        private float xAxisInterval   = 20F;
        private int yAxisMinTicks = 4;
        private int xAxisMinTicks = 4;
        private Color scaleColor = Color.Black;
        private Color gridColor = Color.Black;
        private Color graphColor = Color.Ivory;
        private Color captionColor;
        private Color axisDescriptionColor;

        private int borderWidth = 12;
        private bool isMinorTickInside = true;
        private bool isMajorTickInside = true;
        private bool isMinorTickOutside = true;
        private bool isMajorTickOutside = true;

        private bool showYAxisLabels = true;
        private bool showXAxisLabels = true;
        private bool showYAxisScale = true;
        private bool showXAxisScale = true;
        private bool showAuxiliaryScale = true;
        private bool showGrid = true;

        private string caption = "";
        private string graphName;
        private string xAxisDescription = "";
        private string yAxisDescription = "";
        private string yAxisLabelFormatString = "{0:g}";
        private string xAxisLabelFormatString = "{0:g}";

        private Font captionFont;
        private Font axisDescriptionFont;

        #endregion
        #region buffers

        private float[] values = new float[100];
        private int start = 0;
        private int end = 0;
        private int count = 0;

        #endregion
        #region everything else

        private System.ComponentModel.Container components = null;
        private PointF[] coordinates = new PointF[0];
        private Rectangle displayRectangle;
        private ContextMenuStrip contextMenuStrip1;
        #endregion

        bool needRecalc = false;
        private ToolStripMenuItem autoscaleToolStripMenuItem;
        private ToolStripMenuItem yAxisToolStripMenuItem;
        private ToolStripMenuItem sizeToolStripMenuItem;
        private ToolStripMenuItem xAxisToolStripMenuItem;
        private float autoscaleTolerance = 1.0f;
        private float triggerLevel = 0f;
        private ToolStripMenuItem triggerLevelToolStripMenuItem;

        public int Count
        {
            get { return count; }
        }

        public int Capacity
        {
            get { return values.Length; }
            set
            {
                if (value != values.Length)
                {
                    values = new float[value];
                    coordinates = new PointF[0];
                    start = 0;
                    end = 0;
                    count = 0;
                    this.Invalidate();
                }
            }
        }

        public float AutoscaleTolerance
        {
            get { return autoscaleTolerance; }
            set
            {
                if (value < 0)
                    throw new ArgumentException("Autscale tolarence value must be greater or equal zero!");
                autoscaleTolerance = value; 
            }
        }

        public enum TriggerState
        {
            None,
            MeasurementStarted,
            MeasurementStopped
        };

        TriggerState triggerState = TriggerState.None;
        public float TriggerLevel
        {
            get { return triggerLevel; }

            set
            {
                triggerLevel = value;
                if (mEnableTrigger)
                {
                    triggerState = TriggerState.MeasurementStopped;
                }
                else
                {
                    triggerState = TriggerState.None;
                }
            }
        }

        public bool EnableTrigger
        {
            get { return mEnableTrigger; }
            set {
                if (value)
                    triggerState = TriggerState.MeasurementStopped;
                else
                    triggerState = TriggerState.None;
                mEnableTrigger = value;
                
            }
        }

        public void Clear()
        {
            Array.Clear(values, 0, values.Length);
            coordinates = new PointF[0];
            start = 0;
            end = 0;
            count = 0;
            if (mEnableTrigger)
            {
                triggerState = TriggerState.MeasurementStopped;
            }
            else
            {
                triggerState = TriggerState.None;
            }
            this.Invalidate();
        }


        /// <summary>
        /// append a value to the buffer, discards old values if the buffer is full
        /// </summary>
        /// <param name="val"></param>
        public void AppendValue(float val)
        {
            TriggerState localTriggerState = triggerState;
            switch (triggerState)
            {
                case TriggerState.None:
                    values[end] = val;
                    end = (end + 1) % values.Length;
                    if (count < values.Length)
                    {
                        count++;
                    }
                    else
                    {
                        start = (start + 1) % values.Length;
                    }
                    needRecalc = true;
                    if (end % UpdateRate == 0)
                        this.Invalidate();        

                    break;

                case TriggerState.MeasurementStarted:

                    values[end] = val;
                    end = (end + 1) % values.Length;
                    count++;
                    if (count >= values.Length)
                    {
                        localTriggerState = TriggerState.MeasurementStopped;
                        mTimer.Start();
                    }
                    needRecalc = true;
                    if (end % UpdateRate == 0)
                        this.Invalidate();    
                    break;

                case TriggerState.MeasurementStopped:
                    mTimer.Stop();
                    if (val >= triggerLevel && mPrevValue <= triggerLevel
                        && mTimer.Duration > mMaxTimeDelay)
                    {
                        Clear();
                        values[end] = val;
                        end = (end + 1) % values.Length;
                        count++;
                        localTriggerState = TriggerState.MeasurementStarted;
                    }
                    break;          
            }
            triggerState = localTriggerState;
            mPrevValue = val;
            needRecalc = true;
        }


        /// <summary>
        /// Autoscale the shown x-y axes to the mininum and maximum values of the assigned buffer
        /// </summary>
        public void Autoscale()
        {
            float maxValY = values[0];
            float minValY = values[0];
            for (int i = 0; i < count; i++)
            {
                if (maxValY < values[i])
                    maxValY = values[i];
                if (minValY > values[i])
                    minValY = values[i];
            }
            YAxisMaximum=maxValY + autoscaleTolerance;
            YAxisMinimum=minValY - autoscaleTolerance;
            YAxisInterval = (YAxisMaximum - YAxisMinimum) / 10;
            needRecalc = true;
            this.Invalidate();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            needRecalc = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Rectangle r = this.ClientRectangle;
                r.Inflate(-borderWidth, -borderWidth);
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                PaintText(e.Graphics, ref r);
                PaintNumberScale(e.Graphics, ref r);
                PaintGraphBackground(e.Graphics,   ref r);
                PaintScale(e.Graphics, ref r);
                PaintGrid(e.Graphics, ref r);
                PaintPoints(e.Graphics, ref r);
            }
            catch
            {
            }
        }

        private void PaintText(Graphics g, ref Rectangle r)
        {
            StringFormat fmt = new StringFormat(StringFormat.GenericTypographic);
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;
            fmt.FormatFlags = fmt.FormatFlags | StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            fmt.Trimming = StringTrimming.None;
            if (!String.IsNullOrEmpty(this.caption))
            {
                r.Y -= borderWidth;
                r.Height += borderWidth;
                SizeF sizef = new SizeF(r.Width, r.Height);
                SizeF txtSize = g.MeasureString(this.caption, this.captionFont, sizef, fmt);
                RectangleF textRec = new RectangleF(r.X, r.Y, r.Width, txtSize.Height + captionFont.Height);
                using (Brush b = new SolidBrush(this.captionColor))
                    g.DrawString(this.caption, this.captionFont, b, textRec, fmt);
                r.Y += (int)txtSize.Height + captionFont.Height;
                r.Height -= (int)txtSize.Height + captionFont.Height;
            }

            using (Brush b = new SolidBrush(this.axisDescriptionColor))
            {
                if (!String.IsNullOrEmpty(this.xAxisDescription))
                {
                    r.Height += borderWidth;
                    SizeF sizef = new SizeF(r.Width, r.Height);
                    SizeF txtSize = g.MeasureString(this.xAxisDescription, this.axisDescriptionFont, sizef, fmt);
                    RectangleF textRec = new RectangleF(r.X, r.Bottom - txtSize.Height - axisDescriptionFont.Height, r.Width, txtSize.Height + axisDescriptionFont.Height);
                    g.DrawString(this.xAxisDescription, this.axisDescriptionFont, b, textRec, fmt);
                    r.Height -= (int)txtSize.Height + axisDescriptionFont.Height;
                }
                if (!String.IsNullOrEmpty(this.yAxisDescription))
                {
                    r.X -= borderWidth;
                    r.Width += borderWidth;
                    SizeF sizef = new SizeF(r.Width, r.Height);
                    SizeF txtSize = g.MeasureString(this.yAxisDescription, this.axisDescriptionFont, sizef, fmt);
                    g.TranslateTransform(this.axisDescriptionFont.Height / 2f, txtSize.Width + r.Y + r.Height / 2f - txtSize.Width / 2);
                    g.RotateTransform(270);
                    g.DrawString(this.yAxisDescription, this.axisDescriptionFont, b, 0, 0);
                    g.ResetTransform();
                    r.X += (int)txtSize.Height + axisDescriptionFont.Height;
                    r.Width -= (int)txtSize.Height + axisDescriptionFont.Height;

                }
            }
            fmt.Dispose();
        }

        private void PaintNumberScale(Graphics g, ref Rectangle r)
        {
            StringFormat fmt = new StringFormat(StringFormat.GenericTypographic);
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;
            fmt.FormatFlags = fmt.FormatFlags | StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            fmt.Trimming = StringTrimming.None;

            if (this.showXAxisLabels)
            {
                r.Height -= this.Font.Height;
                if (isMajorTickOutside)
                    r.Height -= 4;
                else if (isMinorTickOutside)
                    r.Height -= 2;

            }
            float pixelSlice;
            float valueSlice;
            float curVal;
            String[] strings;

            Brush b = new SolidBrush(this.ForeColor);//use form style...
            try
            {
                if (this.showYAxisLabels)
                {
                    valueSlice = (float)Math.Round((yAxisMaximum - yAxisMinimum) / yAxisInterval,
                    MidpointRounding.ToEven);
                    pixelSlice = (r.Height) / valueSlice;
                    strings = new String[(int)valueSlice + 1];
                    curVal = yAxisMaximum;
                    float wMax = 0;
                    for (int i = 0; i < strings.Length; i++)
                    {
                        strings[i] = string.Format(this.yAxisLabelFormatString, curVal);
                        SizeF sz = g.MeasureString(strings[i], this.Font);
                        float w = sz.Width;
                        if (w > wMax)
                        {
                            wMax = w;
                        }
                        curVal -= yAxisInterval;
                        curVal = (float)Math.Round(curVal, 5);//to avoid ugly number such as -0.002
                    }
                    float curY = r.Top;
                    for (int i = 0; i < strings.Length; i++)
                    {
                        RectangleF lr = new RectangleF((float)r.Left, curY - this.Font.Height / 2f, (float)wMax, (float)this.Font.Height);
                        g.DrawString(strings[i], this.Font, b, lr, fmt);
                        curY += pixelSlice;
                    }
                    r.X += (int)wMax;
                    r.Width -= (int)wMax;

                    if (isMajorTickOutside)
                    {
                        r.X += 4;
                        r.Width -= 4;
                    }
                    else if (isMinorTickOutside)
                    {
                        r.X += 2;
                        r.Width -= 2;

                    }
                }
                if (this.showXAxisLabels)
                {
                    valueSlice = (float)Math.Round((xAxisMaximum - xAxisMinimum) / xAxisInterval,
                    MidpointRounding.ToEven);
                    pixelSlice = (r.Width) / valueSlice;
                    strings = new String[(int)valueSlice + 1];
                    curVal = xAxisMinimum;
                    float w, wMax = 0;
                    for (int i = 0; i < strings.Length; i++)
                    {
                        strings[i] = string.Format(this.xAxisLabelFormatString, curVal);
                        w = g.MeasureString(strings[i], this.Font).Width;
                        if (w > wMax)
                        {
                            wMax = w;
                        }
                        curVal += xAxisInterval;
                    }
                    float curX = r.Left;
                    for (int i = 0; i < (int)valueSlice + 1; i++)
                    {
                        RectangleF lr = new RectangleF(curX - wMax / ((i == (int)valueSlice) ? 1.5f : 2), r.Bottom, wMax, Font.Height * 1.5f);
                        g.DrawString(strings[i], this.Font, b, lr, fmt);
                        curX += pixelSlice;
                    }
                }
            }
            finally
            {
                if (b != null) ((IDisposable)(b)).Dispose();
                fmt.Dispose();
            };
        }

        private void PaintGraphBackground(Graphics g, ref Rectangle r)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(r, this.BackColor, this.graphColor, 45f))
                g.FillRectangle(b, r);
        }

        private void PaintPoints(Graphics g, ref Rectangle r)
        {
            if (needRecalc)
            {
                displayRectangle = r;
                CalculateCoordinates();
                needRecalc = false;
            }
            if (coordinates.Length > 1)
            {
                g.SetClip(r);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                using (Pen p = new Pen(Color.Blue, 2))
                {
                    g.DrawLines(p, coordinates);
                }
                g.ResetClip();
            }
            else if (coordinates.Length == 1)
            {
                g.SetClip(r);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                using (Brush b = new SolidBrush(Color.Blue))
                {
                    foreach (PointF p in coordinates)
                        g.FillEllipse(b, coordinates[0].X, coordinates[0].Y, 4, 4);
                }
                g.ResetClip();
            }
        }


        private void PaintScale(Graphics g, ref Rectangle r)
        {
            float pixelSlice;
            float valueSlice;
            PointF a = new PointF(),
                    b = new PointF();

            Pen p = new Pen(this.scaleColor);

            try
            {
                g.DrawRectangle(p, r);
                if (showYAxisScale)
                {
                    valueSlice = (float)Math.Round((yAxisMaximum - yAxisMinimum) / yAxisInterval, MidpointRounding.ToEven);
                    pixelSlice = r.Height / valueSlice;
                    float y = r.Top;
                    while (y < r.Bottom+1)
                    {
                        a = new PointF(r.Left - (isMajorTickOutside ? 4 : 0), y);
                        b = new PointF(r.Left + (isMajorTickInside ? 4 : 0), y);
                        g.DrawLine(p, a, b);
                        y += pixelSlice;
                    }
                    pixelSlice = r.Height / valueSlice / (yAxisMinTicks + 1);
                    y = r.Top;
                    while (y < r.Bottom + 1)
                    {
                        a = new PointF(r.Left - (isMinorTickOutside ? 2 : 0), y);
                        b = new PointF(r.Left + (isMinorTickInside ? 2 : 0), y);
                        g.DrawLine(p, a, b);
                        y += pixelSlice;
                    }
                    if (showAuxiliaryScale)
                    {
                        if (isMajorTickInside)
                        {
                            pixelSlice = r.Height / valueSlice;
                            for (y = r.Top + pixelSlice; y < r.Bottom+1 - pixelSlice; y += pixelSlice)
                            {
                                a = new PointF(r.Right - 4, y);
                                b = new PointF(r.Right, y);
                                g.DrawLine(p, a, b);
                            }
                        }
                        if (isMinorTickInside)
                        {
                            pixelSlice = r.Height / valueSlice / (yAxisMinTicks + 1);
                            for (y = r.Top + pixelSlice; y < r.Bottom+1 - pixelSlice; y += pixelSlice)
                            {
                                a = new PointF(r.Right - 2, y);
                                b = new PointF(r.Right, y);
                                g.DrawLine(p, a, b);
                            }
                        }
                    }
                }
                if (showXAxisScale)
                {
                    valueSlice = (float)Math.Round((xAxisMaximum - xAxisMinimum) / xAxisInterval, MidpointRounding.ToEven);
                    pixelSlice = r.Width / valueSlice;
                    float x = r.Left;
                    while (x < r.Right+1)
                    {
                        a = new PointF(x, r.Bottom - (isMajorTickInside ? 4 : 0));
                        b = new PointF(x, r.Bottom + (isMajorTickOutside ? 4 : 0));
                        g.DrawLine(p, a, b);
                        x += pixelSlice;
                    }
                    pixelSlice = r.Width / valueSlice / (xAxisMinTicks + 1);
                    x = r.Left;
                    while (x < r.Right+1)
                    {
                        a = new PointF(x, r.Bottom - (isMinorTickInside ? 2 : 0));
                        b = new PointF(x, r.Bottom + (isMinorTickOutside ? 2 : 0));
                        g.DrawLine(p, a, b);
                        x += pixelSlice;
                    }

                    if (showAuxiliaryScale)
                    {
                        if (isMajorTickInside)
                        {
                            pixelSlice = r.Width / valueSlice;
                            for (x = r.Left + pixelSlice; x < r.Right+1 - pixelSlice; x += pixelSlice)
                            {
                                a = new PointF(x, r.Top + 4);
                                b = new PointF(x, r.Top);
                                g.DrawLine(p, a, b);
                            }
                        }
                        if (isMinorTickInside)
                        {
                            pixelSlice = r.Width / valueSlice / (xAxisMinTicks + 1);
                            for (x = r.Left + pixelSlice; x < r.Right+1 - pixelSlice; x += pixelSlice)
                            {
                                a = new PointF(x, r.Top + 2);
                                b = new PointF(x, r.Top);
                                g.DrawLine(p, a, b);
                            }
                        }
                    }
                }

            }
            finally
            {
                if (p != null) ((IDisposable)(p)).Dispose();
            };
        }

        private void PaintGrid(Graphics g, ref Rectangle r)
        {
            float pixelSlice;
            float valueSlice;
            PointF a = new PointF(),
                    b = new PointF();

            if (this.showGrid)
            {
                Pen p = new Pen(gridColor);
                try
                {
                    Pen p2 = new Pen(gridColor);
                    try
                    {
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        p.DashPattern = new float[] { 1.0f, 5.0f };
                        p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        p2.DashPattern = new float[] { 1.0f, 9.0f };
                        if (showYAxisScale)
                        {
                            valueSlice = (float)Math.Round((yAxisMaximum - yAxisMinimum) / yAxisInterval, MidpointRounding.ToEven);
                            pixelSlice = r.Height / valueSlice;
                            
                            for (float y = r.Top; y < r.Bottom +1- pixelSlice; y += pixelSlice)
                            {
                                a = new PointF(r.Left + 5, y);
                                b = new PointF(r.Right - 5, y);
                                g.DrawLine(p, a, b);
                            }
                        }
                        if (showXAxisScale)
                        {
                            valueSlice = (float)Math.Round((xAxisMaximum - xAxisMinimum) / xAxisInterval, MidpointRounding.ToEven);
                            pixelSlice = r.Width / valueSlice;
                            for (float x = r.Left; x < r.Right +1- pixelSlice; x += pixelSlice)
                            {
                                a = new PointF(x, r.Top + 5);
                                b = new PointF(x, r.Bottom - 5);
                                g.DrawLine(p, a, b);
                            }
                        }

                    }
                    finally
                    {
                        if (p2 != null) ((IDisposable)(p2)).Dispose();
                    };
                }
                finally
                {
                    if (p != null) ((IDisposable)(p)).Dispose();
                };
            }
        }




        private void CalculateCoordinates()
        {
            if (count != coordinates.Length)
            {
                coordinates = new PointF[count];
            }
            float xStep = (float)displayRectangle.Width / values.Length;
            float v = (displayRectangle.Height) / (yAxisMaximum - yAxisMinimum);
            float x = displayRectangle.Left,y=0;
            for (int i = 0; i < count; i++)
            {
                float curr = values[(start + i) % values.Length];
                y = displayRectangle.Bottom - v * (curr - YAxisMinimum);
#if DEBUG
                if (System.Double.IsNaN(y) || System.Double.IsNaN(x))
                {
                    return;
                }
#endif
                coordinates[i] = new PointF(x, y);
                x += xStep;
            }
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support 
        /// </summary> 
	    private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.autoscaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.triggerLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoscaleToolStripMenuItem,
            this.yAxisToolStripMenuItem,
            this.sizeToolStripMenuItem,
            this.xAxisToolStripMenuItem,
            this.triggerLevelToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(143, 114);
            // 
            // autoscaleToolStripMenuItem
            // 
            this.autoscaleToolStripMenuItem.Name = "autoscaleToolStripMenuItem";
            this.autoscaleToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.autoscaleToolStripMenuItem.Text = "Autoscale";
            this.autoscaleToolStripMenuItem.ToolTipText = "Scale y-axis between minimum and maximum value.";
            this.autoscaleToolStripMenuItem.Click += new System.EventHandler(this.autoscaleToolStripMenuItem_Click);
            // 
            // yAxisToolStripMenuItem
            // 
            this.yAxisToolStripMenuItem.Name = "yAxisToolStripMenuItem";
            this.yAxisToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.yAxisToolStripMenuItem.Text = "Y-Axis";
            this.yAxisToolStripMenuItem.ToolTipText = "Scale the y-axis.";
            this.yAxisToolStripMenuItem.Click += new System.EventHandler(this.Y_axisToolStripMenuItem_Click);
            // 
            // sizeToolStripMenuItem
            // 
            this.sizeToolStripMenuItem.Enabled = false;
            this.sizeToolStripMenuItem.Name = "sizeToolStripMenuItem";
            this.sizeToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.sizeToolStripMenuItem.Text = "Size";
            this.sizeToolStripMenuItem.ToolTipText = "Define the width and the height of the graph.";
            this.sizeToolStripMenuItem.Visible = false;
            this.sizeToolStripMenuItem.Click += new System.EventHandler(this.GraphSizeToolStripMenuItem_Click);
            // 
            // xAxisToolStripMenuItem
            // 
            this.xAxisToolStripMenuItem.Name = "xAxisToolStripMenuItem";
            this.xAxisToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.xAxisToolStripMenuItem.Text = "X-Axis";
            this.xAxisToolStripMenuItem.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // triggerLevelToolStripMenuItem
            // 
            this.triggerLevelToolStripMenuItem.Name = "triggerLevelToolStripMenuItem";
            this.triggerLevelToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.triggerLevelToolStripMenuItem.Text = "Trigger Level";
            this.triggerLevelToolStripMenuItem.Visible = false;
            this.triggerLevelToolStripMenuItem.Click += new System.EventHandler(this.triggerLevelToolStripMenuItem_Click);
            // 
            // GraphControlWithTrigger
            // 
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Name = "GraphControlWithTrigger";
            this.Size = new System.Drawing.Size(436, 387);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        #region Form Events for ControlMenue

        // Set the Size of the graph
        private void GraphSizeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            mSetSizeGraph = new GraphSize(this.Size);
            mSetSizeGraph.ShowDialog(this);
            this.Size = new System.Drawing.Size(mSetSizeGraph.mGraphWidth, mSetSizeGraph.mGraphHeight);
            mSetSizeGraph.Dispose();
            needRecalc = true;
            this.Invalidate();
        }

        // Set the Y_axe of the graph
        private void Y_axisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mGraphSetY_axe = new SetAxis(this.yAxisMaximum, this.yAxisMinimum);
            mGraphSetY_axe.MinResetSmall = -5;
            mGraphSetY_axe.MinResetMedium = -20;
            mGraphSetY_axe.MinResetBig = -50;
            mGraphSetY_axe.MaxResetSmall = 5;
            mGraphSetY_axe.MaxResetMedium = 20;
            mGraphSetY_axe.MaxResetBig = 50;
            System.Windows.Forms.DialogResult result = mGraphSetY_axe.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK) // Test result for Ok, received value is valid
            {
                this.YAxisMaximum = mGraphSetY_axe.Maximum;
                this.YAxisMinimum = mGraphSetY_axe.Minimum;
                this.YAxisInterval = (YAxisMaximum - YAxisMinimum) / 10;
                needRecalc = true;
                this.Invalidate();
            }
            mGraphSetY_axe.Dispose();
        }

        // Set the X_axe of the graph
        private void xAxisToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            mGraphSetX_axe = new SetAxis(this.xAxisMaximum, this.xAxisMinimum);
            mGraphSetX_axe.MinResetSmall = 0;
            mGraphSetX_axe.MinResetMedium = 0;
            mGraphSetX_axe.MinResetBig = 0;
            mGraphSetX_axe.MaxResetSmall = 100;
            mGraphSetX_axe.MaxResetMedium = 1000;
            mGraphSetX_axe.MaxResetBig = 30000;
            System.Windows.Forms.DialogResult result = mGraphSetX_axe.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK) // Test result for Ok, received value is valid
            {
                this.XAxisMaximum = mGraphSetX_axe.Maximum;
                this.XAxisMinimum = mGraphSetX_axe.Minimum;
                this.XAxisInterval = (XAxisMaximum - XAxisMinimum) / 10;
                this.Capacity = Convert.ToInt32(mGraphSetX_axe.Maximum);
                needRecalc = true;
                this.Invalidate();
            }
            mGraphSetX_axe.Dispose();
        }

        private void autoscaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            float maxValY = values[0];
            float minValY = values[0];
            for (int i = 0; i < count; i++)
            {
                if (maxValY < values[i])
                    maxValY = values[i];
                if (minValY > values[i])
                    minValY = values[i];
            }
            YAxisMaximum=maxValY + autoscaleTolerance;
            YAxisMinimum=minValY - autoscaleTolerance;
            YAxisInterval = (YAxisMaximum - YAxisMinimum) / 10;
            needRecalc = true;
            this.Invalidate();
        }

        #endregion

        private void triggerLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTriggerLevel mSetTriggerLevelDialog = new SetTriggerLevel(this,triggerLevel);
            mSetTriggerLevelDialog.ShowDialog();
            mSetTriggerLevelDialog.Dispose();
        }

    }
}
