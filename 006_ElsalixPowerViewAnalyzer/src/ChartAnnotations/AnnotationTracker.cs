/*
 * Keeps a chart's annotation objects in step with the AnnotationSnapshot stored for the chart's
 * parent view under the "ChartAnnotations" key. The Add methods convert a pixel rectangle into
 * axis coordinates for one quantity, append an AxisAnnotation to the snapshot, mark the tracker
 * dirty and raise SnapshotDataChanged. ShowAnnotations then rebuilds the chart's Annotations
 * extension from the snapshot plus the annotations hidden at the last rebuild, but only while the
 * dirty flag is set; Invalidate and a change of the active snapshot set that flag. Edits made in
 * the chart UI flow the other way: selection, deletion and creation events read each object's
 * pixel bounds, project them back to axis coordinates and replace the snapshot's list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ChartFX.WinForms;
using ChartFX.WinForms.Annotation;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations
{
    /// <summary>
    /// This class simulates communication between chart and annotations main pieces of data: position of annotation
    /// objects within the chart itself (x and y axis positions) and visibility.
    /// </summary>
    internal class AnnotationTracker
    {
        #region Coordinate System Notes

        // The class wraping all data pertaining the tracking of the annotations within a chart, and as an extension 
        // also inside a view.
        //
        // Positioning of annotations is not a trivial task, because it involves different positioning modes of the annotations
        // themselves (for lack of a better word, I will call it "anchoring" as well as accounting
        // for changes in a chart display, the most evident being the scrolling in Y axis for some charts.
        // Consult the declared coordinate anchoring modes for details.
        //
        // To try to make things more simple, I will neglect all of the annotation objects "inner" properties - internal
        // margins, line thickness, etc, since I can always construct the snapshot annotation information from a given
        // bounding rectangle and thickness.

        #endregion

        private readonly ChartData _chartData;
        private readonly Chart _chart;
        private readonly IViewSnapshotManager _snapshotManager;
        /// <summary>
        /// The Annotations extension currently attached to the chart; it stays null until the first
        /// rebuild that has something to show, and each rebuild replaces it with a new instance.
        /// </summary>
        private Annotations _annotations;

        /// <summary>
        /// Annotations that lay outside their axis range at the last rebuild; they are merged into
        /// the next rebuild, so they are recreated even when the snapshot no longer lists them.
        /// </summary>
        private List<AxisAnnotation> _hiddenAnnotations = new List<AxisAnnotation>();
        /// <summary>
        /// Starts true so the first ShowAnnotations call builds the chart instead of returning
        /// early.
        /// </summary>
        private bool _dirty = true;

        public AnnotationTracker(ChartData chartData)
        {
            _chartData = chartData;
            _chart = chartData.Chart;
            _snapshotManager = _chartData.ParentView.SnapshotManager;

            // Switching the active snapshot only marks the tracker dirty; the chart is redrawn on
            // the next ShowAnnotations call.
            _snapshotManager.ActiveSnapshotChanged += _snapshotManager_ActiveSnapshotChanged;
        }

        private void _snapshotManager_ActiveSnapshotChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Read again on every access, so each use sees the property of the currently active
        /// snapshot for this view's name.
        /// </summary>
        private AnnotationSnapshot Snapshot { get { return _snapshotManager.GetViewProperty<AnnotationSnapshot>(_chartData.ParentView.Name, "ChartAnnotations"); } }

        /// <summary>
        /// Used in external code to signal changes in the axis, ChartView channel set... etc.
        /// </summary>
        public void Invalidate()
        {
            // Sets the flag only; nothing is removed or redrawn until ShowAnnotations runs.
            _dirty = true;
        }

        /// <summary>
        /// Removes every annotation object from the current extension and then clears all chart
        /// extensions, including when no annotations were ever created.
        /// </summary>
        public void ClearChart()
        {
            Log.WriteLine(this, "ClearChart");

            if (_annotations != null)
            {
                // Handlers are detached first, so events raised while the objects are torn down no
                // longer reach the write-back handlers.
                DetachHandlers(_annotations);

                foreach (AnnotationObject ao in _annotations.List)
                {
                    // Each step has its own try block, so a failure while deactivating a text
                    // object does not skip its disposal, and a failure on one object does not stop
                    // the loop over the rest.
                    try
                    {
                        //remove the "active" shadow effect on the text annotation
                        if (ao is AnnotationText)
                        {
                            var text = (AnnotationText)ao;
                            if (text.Active)
                                text.Active = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteException(this, ex);
                    }
                    try
                    {
                        ao.Refresh();
                        ao.AllowModify = false;

                        ao.Dispose();

                        ao.Detach();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteException(this, ex);
                    }
                }

                // The list is emptied but the _annotations field keeps the old instance until the
                // next rebuild replaces it.
                _annotations.List.Clear();
            }

            // This clears every extension on the chart, not only the Annotations object this
            // tracker added.
            _chart.Extensions.Clear();
        }
        /// <summary>
        /// Rebuilds the chart's annotations from scratch on each call made while dirty; a call made
        /// while clean returns without touching the chart.
        /// </summary>
        public void ShowAnnotations()
        {
            Log.WriteLine(this, "ShowAnnotations called");

            if (!_dirty)
            {
                Log.WriteLine(this, "But not dirty");
                return;
            }

            // With nothing to show, the flag is cleared and the chart is emptied of any
            // existing annotation objects and extensions.
            if (Snapshot.Annotations.Count == 0 && _hiddenAnnotations.Count == 0)
            {
                // The empty case also runs ClearChart, so deleting the last annotation from the
                // snapshot removes it from the chart.
                Log.WriteLine(this, "Dirty but nothing to show");
                _dirty = false;
                ClearChart();
                return;
            }

            try
            {
                // Layout is suspended for the whole rebuild and resumed in the finally block, even
                // if creating an annotation throws.
                _chart.SuspendLayout();
                // The flag is cleared before the rebuild, so if the rebuild throws, later calls
                // still return early until Invalidate is called again.
                _dirty = false;
                Log.WriteLine(this, "ShowAnnotations running");

                // Tears down the previous extension and its handlers before the new Annotations
                // instance is created.
                ClearChart();

                _annotations = new Annotations();
                // EnableUI lets the user select, move and edit the objects, which raises the
                // events handled below.
                _annotations.EnableUI = true;

                // Handlers are attached to each new instance, matching the detach done for the old
                // one in ClearChart.
                AttachHandlers(_annotations);
                _chart.Extensions.Add(_annotations);

                // Collects only the annotations hidden in this pass; assigning it at the end drops
                // any annotation that has come back into range.
                var newHiddenList = new List<AxisAnnotation>();

                // Annotations yet to be shown
                foreach (var axAnn in Snapshot.Annotations.Concat(_hiddenAnnotations).Distinct())
                {
                    // An annotation whose anchor quantity matches no axis on the chart is neither
                    // created nor kept in the hidden list, so it drops out of the hidden set after
                    // this pass.
                    var axis = _chartData.FindAxisByQuantityUnit(axAnn.AnchorQuantity);
                    if (axis != null)
                    {
                        Log.WriteLine(this, "Now attaching '", axAnn.Descriptor.Type.ToString(), "' at (", axAnn.Descriptor.Left.ToString(), ", ", axAnn.Descriptor.Top.ToString(), ")");

                        // The projection chosen from IsSizeInPixels decides whether the object
                        // keeps a fixed pixel size or follows the axis scale.
                        var factory = new AnnotationFactory(GetBoundsProjection(axAnn));
                        var annotation = factory.CreateFrom(axAnn);
                        _annotations.List.Add(annotation.AnnotationObject);
                        annotation.ApplyFormatting();

                        // If annotation goes beyond top or bottom, hide it
                        if (axis.Min > axAnn.Descriptor.Top + axAnn.Descriptor.Height ||
                            axis.Max < axAnn.Descriptor.Top - axAnn.Descriptor.Height)
                        {
                            // The range test is in axis units and widens the object by its height
                            // on both sides: with Min 0, Max 100 and Height 10, Top 120 is hidden
                            // because 120 − 10 = 110 exceeds the maximum, while Top 105 stays
                            // visible; a hidden object is still added to the list, only with
                            // Visible off.
                            Log.WriteLine(this, "This annotation is currently hidden");
                            annotation.AnnotationObject.Visible = false;
                            newHiddenList.Add(axAnn);
                        }
                    }
                }

                _hiddenAnnotations = newHiddenList;
            }
            finally
            {
                _chart.ResumeLayout();
            }

            Log.WriteLine(this, "ShowAnnotations done");
        }
        /// <summary>
        /// Deletion and creation are routed through the same write-back path as a selection change;
        /// the MouseUp handler does nothing.
        /// </summary>
        private void AttachHandlers(Annotations annotations)
        {
            annotations.SelectionChanged += _annotations_SelectionChanged;
            annotations.SelectionDeleted += _annotations_SelectionChanged;
            annotations.ObjectCreated += _annotations_ObjectCreated;

            annotations.MouseUp += _annotations_MouseUp;
        }

        private void DetachHandlers(Annotations annotations)
        {
            annotations.SelectionChanged -= _annotations_SelectionChanged;
            annotations.SelectionDeleted -= _annotations_SelectionChanged;
            annotations.ObjectCreated -= _annotations_ObjectCreated;

            annotations.MouseUp -= _annotations_MouseUp;
        }

        private void _annotations_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// A newly created object is treated like a selection change, so it is written back to the
        /// snapshot.
        /// </summary>
        private void _annotations_ObjectCreated(object sender, AnnotationEventArgs e)
        {
            _annotations_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Writes back only when the sender is an Annotations object, reports IsDirty, and its
        /// coordinates pass the plausibility check; the whole snapshot list is then replaced and
        /// SnapshotDataChanged is raised.
        /// </summary>
        private void _annotations_SelectionChanged(object sender, EventArgs e)
        {
            Log.WriteLine(this, "_annotations_SelectionChanged");

            Annotations annots = sender as Annotations;

            if (annots == null)
                return;

            if (!annots.IsDirty)
                return;

            if (CoordinatesWentCrazy(annots))
                return;

            var updatedAnnotations = GetUpdatedAnnotations(annots);
            Snapshot.SetAnnotations(updatedAnnotations);
            OnSnapshotDataChanged();
        }

        /// <summary>
        /// Updates each tagged AxisAnnotation in place from its chart object and returns them in
        /// list order; objects whose Tag is not an AxisAnnotation are left out, so they are not in
        /// the list handed to SetAnnotations.
        /// </summary>
        private List<AxisAnnotation> GetUpdatedAnnotations(Annotations annots)
        {
            var updatedAnnotations = new List<AxisAnnotation>();

            foreach (AnnotationObject annotObject in annots.List)
            {
                var axAnn = annotObject.Tag as AxisAnnotation;

                if (axAnn != null)
                {
                    Log.WriteLine(this, "Moving annotation for ",axAnn.AnchorQuantity.ToString());

                    Log.WriteLine(this, "From ", axAnn.Descriptor.Left.ToString(), ", ", axAnn.Descriptor.Top.ToString(), "; w=",axAnn.Descriptor.Width.ToString(), ", h=", axAnn.Descriptor.Height.ToString());

                    // Once the user has moved or resized an object, auto-fit is turned off, so
                    // later rebuilds keep the user's size.
                    axAnn.Descriptor.ShouldAutoFit = false;

                    // ObjectBounds is in pixels; SetBounds converts it into axis coordinates for
                    // the annotation's own anchor quantity.
                    var bounds = annotObject.ObjectBounds;

                    Log.WriteLine("ObjectBounds is now: ", bounds.ToString());

                    axAnn.Descriptor.SetBounds(
                        bounds.Left,
                        bounds.Top,
                        bounds.Width,
                        bounds.Height,
                        GetPixelToAxisProjection(axAnn.AnchorQuantity));

                    axAnn.Descriptor.BackColor = annotObject.Color;
                    axAnn.Descriptor.Border.FromLine(annotObject.Border);

                    // Text, font and text color exist only on text objects, so other shapes keep
                    // their descriptor values for these fields.
                    if (annotObject is AnnotationText)
                    {
                        var text = (AnnotationText)annotObject;
                        axAnn.Descriptor.Text = text.Text;
                        axAnn.Descriptor.Font.FromFont(text.Font);
                        axAnn.Descriptor.Font.Color = text.TextColor;
                    }

                    Log.WriteLine(this, "To ", axAnn.Descriptor.Left.ToString(), ", ", axAnn.Descriptor.Top.ToString(), "; w=", axAnn.Descriptor.Width.ToString(), ", h=", axAnn.Descriptor.Height.ToString());

                    updatedAnnotations.Add(axAnn);
                }
            }
            return updatedAnnotations;
        }


        /// <summary>
        /// Returns true only when every tagged object has a left and top of zero or less and, for
        /// each one, both projected coordinates differ from the stored descriptor. With objects at
        /// (−20, −5) and (−3, −40), a single object whose projected Left or Top equals the stored
        /// value makes it return false. A non-empty list with no tagged objects passes both loops
        /// and returns true.
        /// </summary>
        private bool CoordinatesWentCrazy(Annotations annots)
        {
            if (annots.List.Count == 0)
                return false;

            // empty list is fine...
            foreach (AnnotationObject annotObject in annots.List)
            {
                var axAnn = annotObject.Tag as AxisAnnotation;

                if (axAnn != null)
                {
                    var bounds = annotObject.ObjectBounds;

                    if (bounds.Left > 0 || bounds.Top > 0)
                        return false;
                }
            }

            Log.WriteLine(this, "All left/top coordinates are negative");

            foreach (AnnotationObject annotObject in annots.List)
            {
                var axAnn = annotObject.Tag as AxisAnnotation;

                if (axAnn != null)
                {
                    var bounds = annotObject.ObjectBounds;

                    // A scratch descriptor used only for comparison; the real descriptor is not
                    // changed here.
                    var oneGuess = new AnnotationDescriptor(axAnn.Descriptor.Type);
                    oneGuess.SetBounds(
                        bounds.Left,
                        bounds.Top,
                        bounds.Width,
                        bounds.Height,
                        GetPixelToAxisProjection(axAnn.AnchorQuantity));

                    if (oneGuess.Left == axAnn.Descriptor.Left || oneGuess.Top == axAnn.Descriptor.Top)
                        return false;
                }
            }

            Log.WriteLine(this, "Coordinates went crazy");
            return true;
        }


        /// <summary>
        /// Adds an auto-fitting balloon with the given text and back color; like the other Add
        /// methods, it changes the snapshot and marks the tracker dirty but leaves the redraw to
        /// the next ShowAnnotations call.
        /// </summary>
        public void AddBalloon(ISupportQuantityUnit axisInfo, string text, Color backColor, Rectangle bounds)
        {
            var descriptor = new AnnotationDescriptor(AnnotationType.Balloon);
            descriptor.Text = text;
            descriptor.BackColor = backColor;
            descriptor.ShouldAutoFit = true;

            descriptor.SetBounds(bounds, true, GetPixelToAxisProjection(axisInfo));

            Snapshot.Annotations.Add(new AxisAnnotation(axisInfo, descriptor));

            Invalidate();

            OnSnapshotDataChanged();
        }
        /// <summary>
        /// Uses the SetBounds overload without the extra flag and leaves auto-fit off, unlike the
        /// text-based shapes.
        /// </summary>
        public void AddArrow(ISupportQuantityUnit axisInfo, Rectangle bounds)
        {
            var descriptor = new AnnotationDescriptor(AnnotationType.Arrow);
            descriptor.SetBounds(bounds, GetPixelToAxisProjection(axisInfo));

            Snapshot.Annotations.Add(new AxisAnnotation(axisInfo, descriptor));

            Invalidate();

            OnSnapshotDataChanged();
        }
        /// <summary>
        /// Adds an auto-fitting text box that keeps the descriptor's default back color.
        /// </summary>
        public void AddText(ISupportQuantityUnit axisInfo, string text, Rectangle bounds)
        {
            var descriptor = new AnnotationDescriptor(AnnotationType.TextBox);
            descriptor.Text = text;
            descriptor.ShouldAutoFit = true;

            descriptor.SetBounds(bounds, true, GetPixelToAxisProjection(axisInfo));

            Snapshot.Annotations.Add(new AxisAnnotation(axisInfo, descriptor));

            Invalidate();

            OnSnapshotDataChanged();
        }
        /// <summary>
        /// Same as the other AddText overload, but also sets the back color.
        /// </summary>
        public void AddText(ISupportQuantityUnit axisInfo, string text, Color backColor, Rectangle bounds)
        {
            var descriptor = new AnnotationDescriptor(AnnotationType.TextBox);
            descriptor.BackColor = backColor;
            descriptor.Text = text;
            descriptor.ShouldAutoFit = true;

            descriptor.SetBounds(bounds, true, GetPixelToAxisProjection(axisInfo));

            Snapshot.Annotations.Add(new AxisAnnotation(axisInfo, descriptor));

            Invalidate();

            OnSnapshotDataChanged();
        }
        /// <summary>
        /// Adds a circle annotation sized from the rectangle, without auto-fit.
        /// </summary>
        public void AddEllipse(ISupportQuantityUnit axisInfo, Rectangle bounds)
        {
            var descriptor = new AnnotationDescriptor(AnnotationType.Circle);
            descriptor.SetBounds(bounds, GetPixelToAxisProjection(axisInfo));

            Snapshot.Annotations.Add(new AxisAnnotation(axisInfo, descriptor));

            Invalidate();

            OnSnapshotDataChanged();
        }
        /// <summary>
        /// Adds a rectangle annotation sized from the given rectangle, without auto-fit.
        /// </summary>
        public void AddRectangle(ISupportQuantityUnit axisInfo, Rectangle bounds)
        {
            var descriptor = new AnnotationDescriptor(AnnotationType.Rectangle);
            descriptor.SetBounds(bounds, GetPixelToAxisProjection(axisInfo));

            Snapshot.Annotations.Add(new AxisAnnotation(axisInfo, descriptor));

            Invalidate();

            OnSnapshotDataChanged();
        }

        /// <summary>
        /// Each call builds a new CoordinateManager, so the projection reflects the chart's axes at
        /// the time of the call.
        /// </summary>
        private IAxisProjection GetPixelToAxisProjection(ISupportQuantityUnit axisInfo)
        {
            return new PixelToAxisProjection(new CoordinateManager(_chartData), axisInfo);
        }

        private IAxisProjection GetAxisToFirstAxisProjection(ISupportQuantityUnit axisInfo)
        {
            return new AxisToFirstAxisProjection(new CoordinateManager(_chartData), axisInfo);
        } 

        /// <summary>
        /// Descriptors sized in pixels get a fixed-size projection; all others get an anchored one
        /// that scales with the axis.
        /// </summary>
        private IBoundsProjection GetBoundsProjection(AxisAnnotation axisAnn)
        {
            if (axisAnn.Descriptor.IsSizeInPixels)
            {
                return new FixedBoundsProjection(new CoordinateManager(_chartData), axisAnn.AnchorQuantity);
            }

            return new AnchoredBoundsProjection(new CoordinateManager(_chartData), axisAnn.AnchorQuantity);
        }

        [Description("Raised when SnapshotDataChanged.")]
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged;

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe in between
        /// cannot leave a null call; the event carries the snapshot that is active when it is
        /// raised.
        /// </summary>
        protected virtual void OnSnapshotDataChanged()
        {
            EventHandler<SnapshotPropertyEventArgs> handler = SnapshotDataChanged;
            if (handler != null)
            {
                handler(this, new SnapshotPropertyEventArgs(Snapshot));
            }
        }
    }
}
