/*
 * Shows one row per configured annotation type, each with a checkbox and a painted cell holding
 * the type's name, count and a colored bar. Initialize builds the DisplayRow list and the grid
 * rows in the same order, so a row index is also an index into DisplayInfo for names, counts and
 * fill scores. Callers push counts and scores through UpdateDisplayInfoCounts and
 * UpdateDisplayInfoScores, and each update ends in InvokeRefresh so the CellPainting handler
 * redraws from DisplayInfo. Checks change through cell clicks or through a connected toggle, which
 * the grid moves to On, Off or Intermediate, and disabledUI blocks clicks and unforced SetChecked
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BradaRel.config;
using System.Drawing;
using System;
using BradaRel.eventhandlers;
using BradaRel.diagnostics;
using BradaRel.model.color;
using BradaRel.controllers;

namespace BradaRel.panels.problemoverviews
{
    public class ProblemsGrid: DataGridView, IProblemOverview, IDisable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProblemsGrid));
        
        /// <summary>
        /// One entry per annotation type, in configuration order; row i of the grid shows
        /// DisplayInfo[i], and painting, clicks and name lookups all rely on that match.
        /// </summary>
        private List<DisplayRow> DisplayInfo;
        private IProblemOverviewToggle OverviewToggle;
        private ELearningParams eLearningParameters;
        /// <summary>
        /// Row indexes saved by RememberChecks and read back by RestoreRememberedChecks.
        /// </summary>
        private List<int> CheckedRowIndexes = new List<int>();
        /// <summary>
        /// Set by DisableUI; while true, cell clicks and unforced SetChecked calls leave the checks
        /// alone.
        /// </summary>
        private bool disabledUI;
        /// <summary>
        /// Text of the category cell: display name, then the count in parentheses; a name "X" with
        /// 4 annotations gives "X (4)".
        /// </summary>
        private string rowTextFormat = "{0} ({1})";

        /// <summary>
        /// Defaults for the bar drawing; with BarLength 200 and calibration 0.333 a fill score of 1
        /// reaches about x = 67 (see CalculateBarFilling).
        /// </summary>
        public ProblemsGrid() : base()
        {
            this.ContentPadding = 5;
            this.BarLength = 200;
            this.BarWidth = 15;
            this.BarCalibrationPoint = 0.333;
            this.DisplayInfo = new List<DisplayRow>();
            this.AnnotationTypes = new List<string>();
        }
        
        public event ProblemOverview_SelectionChange SelectionChange;
        
        public int ContentPadding { get; set; }
        public int BarLength { get; set; }
        public int BarWidth { get; set; }
        /// <summary>
        /// Fraction of BarLength that a fill score of 1 reaches; its reciprocal is the asymptote
        /// the bar grows toward.
        /// </summary>
        public double BarCalibrationPoint { get; set; }
        
        public List<string> AnnotationTypes { get; private set; }
        /// <summary>
        /// Sum of counts from the last UpdateDisplayInfoCounts call, counting only keys that match
        /// a configured type.
        /// </summary>
        public int TotalProblemCount { get; private set; }
        
        /// <summary>
        /// ProblemsGrid_CellClick calls UpdateProblemOverviewToggle on it, and GetPanel starts its
        /// search from its parent.
        /// </summary>
        public ProblemOverviewPanel ParentPanel { get; set; }

        /// <summary>
        /// When false the checkbox column is hidden and cell clicks do nothing.
        /// </summary>
        public bool ShowInteractiveElements { get; set; }

        #region Initialization
        
        /// <summary>
        /// Must run before the grid is used: it fills DisplayInfo, hooks the grid events and
        /// creates the two columns and one row per type. Rows are built from DisplayInfo in order,
        /// which keeps row indexes and DisplayInfo indexes aligned.
        /// </summary>
        public void Initialize(List<KTConfiguration.AnnotationDisplayInfo> annotationsDisplayInfo, bool showInteractiveElements = true)
        {
            this.Name = "Problemen";
            this.ShowInteractiveElements = showInteractiveElements;
            InitDisplayInfo(annotationsDisplayInfo);
            Enter += ProblemsGrid_Enter;
            GotFocus += ProblemsGrid_GotFocus;            
            CellPainting += problemsGrid_CellPainting;
            CellClick += ProblemsGrid_CellClick;
            
            // Read-only, so the grid never flips the box itself; ProblemsGrid_CellClick does the
            // toggling.
            var checkboxColumn = new DataGridViewCheckBoxColumn
                                 {
                                     ReadOnly = true,
                                     Visible = ShowInteractiveElements,
                                     ThreeState = false
                                 };
            if (ShowInteractiveElements)
            {
                checkboxColumn.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(5, 2, 0, 0);
            }

            this.Columns.Add(checkboxColumn);
            this.Columns.Add(new DataGridViewTextBoxColumn());
            // Widths scale with the horizontal DPI ratio; at 1.5 the columns become 37 and 315
            // pixels.
            var widthRatio = DPI.GetScalingRatioX();
            log.InfoFormat("ProblemsGrid - Going to resize columns with ratio {0}", widthRatio);
            
            this.Columns[0].Name = "Select";
            this.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Columns[0].Width = (int)(25 * widthRatio);
            
            this.Columns[1].Name = "Categorie";
            this.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Columns[1].Width = (int)(210 * widthRatio);
            this.Columns[1].ReadOnly = true;
            
            log.Info("Resize columns done");

            foreach(var item in this.DisplayInfo)
            {
                DataGridViewRowWithName row = new DataGridViewRowWithName();
                
                var cb = new DataGridViewCheckBoxCellWithName
                         {
                             Value = false
                         };
                
                var da = new DataGridViewTextBoxCellWithName
                         {
                             Value = string.Format(rowTextFormat, item.DisplayName, item.NumberOfAnnotations)
                         };

                row.Cells.Add(cb);

                row.Cells.Add(da);
                
                this.Rows.Add(row);
                
                this.AnnotationTypes.Add(item.AnnotationName);
            }

            // The font is set before the height below is computed, because GetRowHeight depends on
            // Font.Height.
            this.Font = new Font("Lato", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            
            // Tall enough to show every row at once, with 2 extra pixels per row.
            this.Size = new Size(this.Size.Width, (this.GetRowHeight() + 2) *  this.Rows.Count);

            InvokeRefresh();
        }

        #endregion

        #region IProblemList interface

        /// <summary>
        /// A text line, padding above and below it, the bar and 2 pixels; a font 13 pixels high
        /// gives 13 + 10 + 15 + 2 = 40 with the defaults.
        /// </summary>
        public int GetRowHeight()
        {
            return this.Font.Height + 2 * this.ContentPadding + this.BarWidth + 2;
        }
        
        /// <summary>
        /// Maps a row index to its type name through the shared order with DisplayInfo; any index
        /// outside the list throws IndexOutOfRangeException.
        /// </summary>
        public string GetAnnotationNameAt(int index)
        {
            if (index >= 0 && index < this.DisplayInfo.Count)
            {
                return this.DisplayInfo[index].AnnotationName;
            }

            throw new IndexOutOfRangeException();
        }
        
        /// <summary>
        /// Sets every row's checkbox, hidden rows included, and moves a connected toggle to On or
        /// Off; force bypasses the disabled state. The toggle changes its state with its own
        /// handler detached, so this call does not come back here.
        /// </summary>
        public void SetChecked(bool on, bool force = false)
        {
            if (disabledUI && !force)
            {
                return;
            } 
            
            foreach (var row in Rows)
            {
                ((DataGridViewRow) row).Cells[0].Value = on;
            }
            if (OverviewToggle != null)
            {
                if (on)
                {
                    OverviewToggle.On();
                }
                else
                {
                    OverviewToggle.Off();
                }
            }
        }
        
        /// <summary>
        /// Show only these annotation types.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool ShowOnlyTheseAnnotationTypes(List<string> filter)
        {
            // Rows match by exact string equality; an empty filter hides every row and the result
            // is false.
            bool atLeastOneVisible = false;

            foreach (DataGridViewRow row in Rows)
            {
                var annotationType = GetAnnotationNameAt(row.Index);
                row.Visible = filter.Any(a => a.Equals(annotationType));
                atLeastOneVisible |= row.Visible;
            }

            InvokeRefresh();
            
            return atLeastOneVisible;
        }
        
        /// <summary>
        /// Zeroes each type's count and fill so the bars paint empty; rows and checks stay as they
        /// are.
        /// </summary>
        public void Clear()
        {
            foreach (var item in this.DisplayInfo)
            {
                item.NumberOfAnnotations = 0;
                item.FillSize = 0.0;
            }

            InvokeRefresh();
        }

        /// <summary>
        /// EditedFormattedValue includes a check not yet committed, so a pending edit counts;
        /// checked rows are included even when hidden.
        /// </summary>
        public List<string> GetCheckedAnnotationNames()
        {
            List<string> result = new List<string>();

            foreach (DataGridViewRow row in this.Rows)
            {
                if ((bool) row.Cells[0].EditedFormattedValue)
                {
                    result.Add(this.GetAnnotationNameAt(row.Index));
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the indexes of checked rows so RestoreRememberedChecks can reapply them later.
        /// </summary>
        public void RememberChecks()
        {
            CheckedRowIndexes.Clear();
            foreach (DataGridViewRow row in this.Rows)
            {
                if ((bool) row.Cells[0].EditedFormattedValue)
                {
                    CheckedRowIndexes.Add(row.Index);
                }
            }
        }

        /// <summary>
        /// Rows whose index was remembered are checked and the rest unchecked; with nothing
        /// remembered every row ends up unchecked.
        /// </summary>
        public void RestoreRememberedChecks()
        {
            foreach (DataGridViewRow row in this.Rows)
            {
                row.Cells[0].Value = CheckedRowIndexes.Contains(row.Index);
            }
            if (OverviewToggle != null)
            {
                // The toggle follows the remembered set: none gives Off, all rows gives On,
                // anything between gives Intermediate, so 2 of 5 remembered shows Intermediate.
                if (CheckedRowIndexes.Count == 0)
                {
                    OverviewToggle.Off();
                } else if (this.Rows.Count == CheckedRowIndexes.Count)
                {
                    OverviewToggle.On();
                }
                else
                {
                    OverviewToggle.Intermediate();
                }
            }
        }
        
        public void SetELearning(ELearningParams eLearning)
        {
            this.eLearningParameters = eLearning;
        }

        /// <summary>
        /// Links the toggle both ways: the toggle is told about this grid so it can push its state
        /// into SetChecked; connecting the same toggle again does nothing.
        /// </summary>
        public void ConnectOverviewToggle(IProblemOverviewToggle toggle)
        {
            if (this.OverviewToggle != toggle)
            {
                this.OverviewToggle = toggle;
                this.OverviewToggle.ConnectOverview(this);
            }
        }
        
        /// <summary>
        /// Each key is matched against the configured types by exact name; unknown keys are skipped
        /// and left out of TotalProblemCount.
        /// </summary>
        public void UpdateDisplayInfoCounts(Dictionary<string, int> annotationCounts)
        {
            var newTotalProblemCount = 0;
            foreach(var pair in annotationCounts)
            {
                for(var j = 0; j < this.DisplayInfo.Count; j++)
                {
                    if (pair.Key.Equals(this.DisplayInfo[j].AnnotationName))
                    {
                        newTotalProblemCount += pair.Value;
                        // An unchanged count is still added to the total above, but its fill is
                        // left as it is.
                        if (this.DisplayInfo[j].NumberOfAnnotations == pair.Value)
                            break;
                        // Keeps the bar proportional to the new count by scaling the fill per
                        // annotation: a fill of 1.5 over 3 annotations becomes 2.5 when the count
                        // rises to 5. With an old count of 0 there is nothing to divide by and the
                        // fill is kept.
                        if (this.DisplayInfo[j].NumberOfAnnotations > 0)
                        {
                            this.DisplayInfo[j].FillSize = this.DisplayInfo[j].FillSize / this.DisplayInfo[j].NumberOfAnnotations * pair.Value;
                        }
                        this.DisplayInfo[j].NumberOfAnnotations = pair.Value;
                        break;
                    }
                }
            }

            this.TotalProblemCount = newTotalProblemCount;

            InvokeRefresh();
        }

        /// <summary>
        /// Scores replace FillSize outright, unlike the count update which scales it; unknown keys
        /// are ignored.
        /// </summary>
        public void UpdateDisplayInfoScores(Dictionary<string, double> problemScores)
        {
            foreach (var pair in problemScores)
            {
                for (var j = 0; j < this.DisplayInfo.Count; j++)
                {
                    if (pair.Key.Equals(this.DisplayInfo[j].AnnotationName))
                    {
                        this.DisplayInfo[j].FillSize = pair.Value;
                        break;
                    }
                }
            }

            InvokeRefresh();
        }

        /// <summary>
        /// The toggle is told too when it supports IDisable, so its clicks stop reaching the rows
        /// and listeners.
        /// </summary>
        public void DisableUI(bool disable)
        {
            disabledUI = disable;
            (OverviewToggle as IDisable)?.DisableUI(disable);
        }

        /// <summary>
        /// Climbs from ParentPanel: when its parent is a ProblemOverviewsPanel inside an IPanel,
        /// that outer panel is returned; otherwise the parent itself if it is an IPanel, else null.
        /// </summary>
        public IPanel GetPanel()
        {
            Control parent = ParentPanel?.Parent;

            if (parent != null)
            {
                if (parent is ProblemOverviewsPanel && parent.Parent is IPanel)
                {
                    return parent.Parent as IPanel;
                }

                if (parent is IPanel)
                {
                    return parent as IPanel;
                }
            }

            return null;
        }

        #endregion

        #region PrivateMethods
        
        // Due to (possibly) the stupid printing speed and relative mouse position realated to the UI printing speed, a "BeginInvoke" is mandatory.
        private void InvokeRefresh()
        {
            // Off the UI thread the refresh is queued with BeginInvoke and this returns before
            // painting happens.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => this.Refresh()));
                return;
            }
            
            this.Refresh();
        }

        /// <summary>
        /// Counts start at 0 and fills at 0.0, so bars paint empty until the update methods run.
        /// </summary>
        private void InitDisplayInfo(List<KTConfiguration.AnnotationDisplayInfo> annotationsDisplayInfo)
        {
            this.DisplayInfo = new List<DisplayRow>(annotationsDisplayInfo.Count);
            foreach(var item in annotationsDisplayInfo)
            {
                this.DisplayInfo.Add(new DisplayRow(item.Type, item.DisplayName, this.getColor(item.Color), 0, 0.0, item.MaxLinePosition));
            }
            this.TotalProblemCount = 0;
        }

        #region DataGridEvents
        
        private void ProblemsGrid_GotFocus(object sender, EventArgs e)
        {
            IPanel currentPanel = KTAddInController.Instance.GetCurrentPanel();
            if (currentPanel != null)
            {
                currentPanel.ScrollBackToRememberedPosition();
            }
        }

        /// <summary>
        /// Enter runs before GotFocus in Windows Forms, so the scroll position saved here is the
        /// one GotFocus restores, putting the current panel back where it was before the grid took
        /// focus.
        /// </summary>
        private void ProblemsGrid_Enter(object sender, EventArgs e)
        {
            IPanel currentPanel = KTAddInController.Instance.GetCurrentPanel();
            if (currentPanel != null)
            {
                currentPanel.RememberScrollPosition();
            }
        }
        
        /// <summary>
        /// A click anywhere in a valid row flips its checkbox, since the column itself is
        /// read-only. Header clicks (row -1) are skipped, and nothing happens without a
        /// SelectionChange subscriber, while disabled, or with interactive elements off.
        /// </summary>
        private void ProblemsGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            log.InfoFormat("EVENT: ProblemsGrid_CellClick - UI disabled = {0}", disabledUI);

            if (this.SelectionChange != null && !disabledUI && this.ShowInteractiveElements && e.RowIndex >= 0 && e.RowIndex < this.DisplayInfo.Count)
            {
                Rows[e.RowIndex].Cells[0].Value = !(bool) Rows[e.RowIndex].Cells[0].Value;
                // The parent updates the toggle from the new checks before listeners hear of the
                // change; the event carries the type name and the check state after the flip.
                ParentPanel.UpdateProblemOverviewToggle();
                this.SelectionChange(this, new ProblemOverviewSelectionChangeEventArgs(this.DisplayInfo[e.RowIndex].AnnotationName,
                    (bool) this.Rows[e.RowIndex].Cells[0].EditedFormattedValue));
            }
        }

        private void problemsGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the category column is drawn here; the checkbox column keeps default painting.
            if (e.ColumnIndex == 1)
            {
                var displayItem = this.DisplayInfo[e.RowIndex];
                var itemAnnotationCountText = string.Format(rowTextFormat, displayItem.DisplayName, displayItem.NumberOfAnnotations);
                // Keeps the cell value, which screen readers read, in step with the latest count.
                // Set only when it changed: Mono repaints on every set, so painting never ended.
                if (!itemAnnotationCountText.Equals(this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                    this.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = itemAnnotationCountText;
                
                // Background first, then text on the first line and the bar below it.
                e.PaintBackground(e.ClipBounds, true);

                if (eLearningParameters != null && displayItem.AnnotationName.Equals(eLearningParameters.AnnotationType))
                {
                    Brush brush = new SolidBrush(eLearningParameters.color);
                    e.Graphics.DrawString(itemAnnotationCountText, this.Font, brush, e.CellBounds.X, e.CellBounds.Y + 1,
                        StringFormat.GenericDefault);
                    brush.Dispose();
                }
                else
                {
                    e.Graphics.DrawString(itemAnnotationCountText, this.Font, Brushes.Black, e.CellBounds.X,
                        e.CellBounds.Y + 1, StringFormat.GenericDefault);
                }

                // Pixel offsets within the bar: the calibration x where a fill of 1 lands, and the
                // marker x; a MaxLinePos of 0.5 puts the marker at 100 on a 200 pixel bar.
                var xMaxLinePosition = (int) Math.Round(this.BarLength * this.BarCalibrationPoint);
                var xMaxPosition = (int) Math.Round(this.BarLength * displayItem.MaxLinePos);

                var xOffset = e.CellBounds.X + 2;
                // The bar starts one text line plus the padding below the cell top.
                var yOffset = e.CellBounds.Top + this.Font.Height + this.ContentPadding;
                
                var filling = this.CalculateBarFilling(displayItem.FillSize, xMaxLinePosition);
                // With the defaults the curve tops out near 201 pixels, so the length is capped at
                // BarLength.
                filling = filling > this.BarLength ? this.BarLength : filling;

                var barMaxWidth = xOffset + filling;
                var barMaxHeight = yOffset + this.BarWidth / 2;

                var color = displayItem.DisplayColor;

                var blackBrush = new SolidBrush(Color.Black);
                var colorBrush = new SolidBrush(color);

                var barRectPen = new Pen(blackBrush, 1);
                // The pen is one pixel thinner than the bar, so the colored line drawn at the
                // centre height fits inside the outline.
                var barPen = new Pen(colorBrush, this.BarWidth - 1);
                    
                var redLinePen = new Pen(blackBrush, 2);
                
                // Rectangle
                e.Graphics.DrawRectangle(barRectPen, xOffset, yOffset, this.BarLength, this.BarWidth);
                // Line
                e.Graphics.DrawLine(barPen, xOffset + 1, barMaxHeight, barMaxWidth, barMaxHeight);
                // Position
                e.Graphics.DrawRectangle(redLinePen, xOffset + xMaxPosition, yOffset, 2, this.BarWidth + 2);
                
                // Row height is reapplied on each paint so it follows the current font and bar
                // sizes.
                this.Rows[e.RowIndex].Height = GetRowHeight();

                // The e-learning type also gets a border around the whole cell in the e-learning
                // color.
                if (eLearningParameters != null && displayItem.AnnotationName.Equals(eLearningParameters.AnnotationType))
                {
                    var myBrush = new SolidBrush(eLearningParameters.color);
                    var p = new Pen(myBrush, 1);
                    e.Graphics.DrawRectangle(p, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width,
                        e.CellBounds.Height - 1);
                    p.Dispose();
                    myBrush.Dispose();
                }
                
                barRectPen.Dispose();
                redLinePen.Dispose();
                barPen.Dispose();
                blackBrush.Dispose();
                colorBrush.Dispose();

                // Handled stops the grid from painting the cell's default content over this
                // drawing.
                e.Handled = true;
            }
        }

        #endregion
        
        /// <summary>
        /// Maps a fill score to pixels along a curve that rises fast and then flattens: with a = 1
        /// / BarCalibrationPoint the result is a * (1 - ((a - 1) / a)^fillSize) *
        /// xBarCalibrationPoint. With the defaults (a about 3.003, calibration x 67) a score of 0
        /// gives 0, 1 gives 67, 2 gives about 111, and large scores approach about 201.
        /// </summary>
        private int CalculateBarFilling(double fillSize, int xBarCalibrationPoint)
        {
            double asymptote = 1 / this.BarCalibrationPoint;
            
            // Original equation: E(x) = asymptote - asymptote * e^(ln(asymptote - 1) - ln(x) * fillSize)
            // Adaptation to be able to calibrate the calibration point of the bar: E(x) = asymptote - asymptote * e^((ln(asymptote - 1) - ln(x)) * fillSize)
            
            return (int) ((asymptote - asymptote * Math.Pow(Math.E, ((Math.Log(asymptote - 1) - Math.Log(asymptote)) * fillSize))) * xBarCalibrationPoint);
        }

        /// <summary>
        /// Color strings beginning with "wd" go to the Word color index lookup and all others to
        /// the hex parser; the White start value is overwritten by one of the two branches.
        /// </summary>
        private Color getColor(string colorString)
        {
            var TempColor = Color.White;
            var s = colorString;
            IWordColor wordColor = WordColorTranslator.GetTranslator();
            if (!s.StartsWith("wd"))
                TempColor = wordColor.GetColorFromHex(s);
            if (s.StartsWith("wd"))
                TempColor = wordColor.GetColorFromWdColorIndex(s);
            return TempColor;
        }
        
        #endregion

        #region ZZZ_Helpers
        
        /// <summary>
        /// Per-type state behind one row: FillSize is the score fed to CalculateBarFilling and
        /// MaxLinePos the marker position as a fraction of BarLength.
        /// </summary>
        class DisplayRow
        {
            public DisplayRow(string name, string displayName, Color color, int number, double fillSize, double maxLinePos)
            {
                this.AnnotationName = name;
                this.DisplayName = displayName;
                this.DisplayColor = color;
                this.NumberOfAnnotations = number;
                this.FillSize = fillSize;
                this.MaxLinePos = maxLinePos;
            }
            
            public string AnnotationName { get; set; }
            public string DisplayName { get; set; }
            public Color DisplayColor { get; set; }
            public int NumberOfAnnotations { get; set; }
            public double FillSize { get; set; }
            public double MaxLinePos { get; set; } 
        }
        
        #endregion

        /// <summary>
        /// Explicit interface member that forwards to the control's own Visible.
        /// </summary>
        bool IProblemOverview.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        
        /// <summary>
        /// Row type whose accessible object reports a rewritten name, a "Press" default action and
        /// the check-button role.
        /// </summary>
        protected class DataGridViewRowWithName : DataGridViewRow
        {
            protected override AccessibleObject CreateAccessibilityInstance()
            {
                return new DataGridViewRowAccessibleOjectWithName(this);
            }

            private class DataGridViewRowAccessibleOjectWithName : DataGridViewRowAccessibleObject
            {
                public DataGridViewRowAccessibleOjectWithName(DataGridViewRow owner) : base(owner) { }

                public override string Name
                {
                        get
                        {
                                if (!String.IsNullOrEmpty(base.Value))
                                {
                                        // Strips parentheses, swaps True and False for Aan and Uit
                                        // and turns semicolons into spaces, so a value "True;Name
                                        // (3)" is read as "Aan Name 3".
                                        return base.Value.Replace("(", "").Replace(")","").Replace("True","Aan").Replace("False","Uit").Replace(";", " ");
                                }
                                // With no value the default name is used.
                                return base.Name;
                        }
                        set
                        {
                                base.Name = value;
                        }
                }
                public override string DefaultAction
                {
                        get
                        {
                                return  "Press";
                        }
                }
                public override AccessibleRole Role
                {
                        get
                        {
                                return System.Windows.Forms.AccessibleRole.CheckButton;
                        }
                }
            }
            
        }

        /// <summary>
        /// Checkbox cell whose accessible name reads Aan or Uit in place of True or False.
        /// </summary>
        protected class DataGridViewCheckBoxCellWithName : DataGridViewCheckBoxCell
        {
            protected override AccessibleObject CreateAccessibilityInstance()
            {
                return new DataGridViewCheckBoxCellAccessibleOjectWithName(this);
            }

            private class DataGridViewCheckBoxCellAccessibleOjectWithName : DataGridViewCheckBoxCellAccessibleObject
            {
                public DataGridViewCheckBoxCellAccessibleOjectWithName(DataGridViewCheckBoxCell owner) : base(owner) { }
                public override string Name
                {
                    get
                    {
                        if (!String.IsNullOrEmpty(base.Value))
                        {
                            return base.Value.Replace("True","Aan").Replace("False","Uit");
                        }
                        return base.Name;
                    }
                }
                public override string DefaultAction
                {
                    get
                    {
                        return  "Press";
                    }
                }
                public override AccessibleRole Role
                {
                    get
                    {
                        return System.Windows.Forms.AccessibleRole.CheckButton;
                    }
                }
            }
            
        }

        /// <summary>
        /// Text cell whose accessible name is its text without parentheses, so "Name (3)" is read
        /// as "Name 3".
        /// </summary>
        protected class DataGridViewTextBoxCellWithName : DataGridViewTextBoxCell
        {
            protected override AccessibleObject CreateAccessibilityInstance()
            {
                return new DataGridViewTextBoxCellAccessibleOjectWithName(this);
            }

            private class DataGridViewTextBoxCellAccessibleOjectWithName : DataGridViewCellAccessibleObject
            {
                public DataGridViewTextBoxCellAccessibleOjectWithName(DataGridViewTextBoxCell owner) : base(owner) { }

                public override string Name
                {
                    get
                    {
                        if (!String.IsNullOrEmpty(base.Value))
                        {
                            return base.Value.Replace("(", "").Replace(")","").Replace(";", " ");
                        }
                        return base.Name;
                    }
                }
                public override string DefaultAction
                {
                    get
                    {
                        return  "Press";
                    }
                }
                /// <summary>
                /// Reported as a check button, like the row and the checkbox cell.
                /// </summary>
                public override AccessibleRole Role
                {
                    get
                    {
                        return System.Windows.Forms.AccessibleRole.CheckButton;
                    }
                }
            }
            
        }
    }
}
