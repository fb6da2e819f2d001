/*
 * Generates the manual's screenshots by driving the application's own forms through a fixed chain
 * of steps that each show a window or put the main form into a state, then capture a screen region
 * to PNG files. Most steps end by calling SaveSnaphotAndContinue, which stores the target file,
 * region and processors in fields and queues SaveSnaphotAndContinueDelayed; that capture then
 * queues the named next step, so only one capture is pending at a time and the steps run strictly
 * in sequence. Each capture is written at twice the screen size plus a ".Small" copy.
 * Preprocessors draw overlays on the raw capture and postprocessors draw numbered callouts on each
 * scaled output. The constructor resolves folders, loads overlay images and forces connection and
 * display settings, CreateFigures starts the chain, and the chain ends by tiling paired images and
 * calling Dispose, which restores the saved connection settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.TaskDialogs;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.RemoteConnection;
using Elsalix.PowerView.RemoteConnection.Plink;
using Elsalix.Updater;
using ReportPrinting;
using WeifenLuo.WinFormsUI.Docking;
using DataExplorer = Elsalix.PowerView.Analyzer.DataExplorer;
using System.IO;
using PSTaskDialog;

namespace Elsalix.PowerView.Analyzer
{
  internal class HelpFiguresGenerator
  {
    /// <summary>
    /// Main application form; its bounds give the default capture region, and it is refreshed
    /// before every capture.
    /// </summary>
    private readonly MDIParentForm _form;
    /// <summary>
    /// Opens, closes, activates and switches online the documents shown in the main form for the
    /// main-form figures.
    /// </summary>
    private readonly IGuiController _controller;
    /// <summary>
    /// Six sample data files chosen in the constructor, localized where available; figure steps
    /// pick them by fixed index, so the order of the name list matters.
    /// </summary>
    private readonly List<string> _filenames;
    /// <summary>
    /// Every overlay image loaded by the constructor, kept so Dispose can release them together.
    /// </summary>
    private readonly List<Image> _images;
    /// <summary>
    /// Scale of the full-size PNG relative to captured screen pixels, set to 2 in the constructor;
    /// it is also handed to postprocessors so callout positions given in screen pixels land on the
    /// same spot after scaling.
    /// </summary>
    private readonly float _oversample;

    /// <summary>
    /// Dock indicator overlay drawn in the drag-to-float figure.
    /// </summary>
    private Image _dockImg;
    /// <summary>
    /// Bottom-dock indicator overlay drawn in the drag-to-dock-bottom figure.
    /// </summary>
    private Image _dockBottomImg;
    /// <summary>
    /// Solid pointer drawn at the end of a simulated drag.
    /// </summary>
    private Image _mousePointerImg;
    /// <summary>
    /// Transparent pointer repeated along a simulated drag path.
    /// </summary>
    private Image _mousePointerTranspImg;
    /// <summary>
    /// Forms below are each opened by one figure step and closed and nulled by its cleanup step
    /// before the next figure starts.
    /// </summary>
    private MainSettings _mainSettings;
    private VoltageQualityCriteriaForm _voltQualityCriteriaForm;
    private UpdateFormSim _updater;
    private FirmwareUpdater _fwUpdater;
    private Form _instUpdateForm;
    private RemoteConnectionForm _remoteConnForm;
    private DummyTcpConnectionMgr _commManager;
    private SimpleReport _simpleReport;
    private Form _exportForm;
    private Form _repairRecForm;
    private TimeShift _timeShift;
    private SignalRescaling _signalRescaling;
    private InstrumentSelectionForm _instSelForm;
    /// <summary>
    /// Screen area of the record analyzer, valid only after StartMainFormFigures places the main
    /// form at 40,40 with size 1200 by 800.
    /// </summary>
    private Rectangle _recAnalyzerRect;
    /// <summary>
    /// These defaults are replaced in the constructor by folders derived from the executable
    /// location.
    /// </summary>
    private readonly string _samplesPath = @"V:\PowerView\software\trunk\Documentation\sampledata\";
    private readonly string _resourcesPath = @"V:\PowerView\software\trunk\Documentation\resources\";
    private readonly string _outputPath = @"V:\PowerView\software\trunk\Documentation\imagesRaw\";
    /// <summary>
    /// Connection type and baud rate as they were before the constructor forced its own values;
    /// Dispose writes them back.
    /// </summary>
    private ConnectionType _previousConnType = ConnectionType.Serial;
    private int _previousBaudRate = 921600;
    /// <summary>
    /// Download form shown by Figure20 to Figure22 and closed by CloseDownloadForm.
    /// </summary>
    private InstrumentInterfaceForm _download;
    /// <summary>
    /// Pending capture state: written by the Rectangle overload of SaveSnaphotAndContinue and read
    /// later by SaveSnaphotAndContinueDelayed, so a second request before the first runs would
    /// replace it.
    /// </summary>
    private string _pendingFilename;
    private ThreadStart _pendingMethod;
    private Rectangle _bounds;
    /// <summary>
    /// Progress bars currently placed in the download form; each download figure clears and refills
    /// this list.
    /// </summary>
    private readonly List<DownloadProgressBar> _dwProgressBars = new List<DownloadProgressBar>();

    /// <summary>
    /// Processors for the pending capture only; SaveSnapshot nulls each one after use, so they
    /// never carry over to the next image.
    /// </summary>
    private IImagePreprocessor _preProcessor;
    private IImagePostprocessor _postProcessor;

    /// <summary>
    /// Draws on the raw capture at screen resolution, before it is scaled into the output files.
    /// </summary>
    private interface IImagePreprocessor
    {
      void Process(Graphics g);
    }

    /// <summary>
    /// Draws on a scaled output image; oversample is the factor from screen pixels to output
    /// pixels, so screen coordinates must be multiplied by it.
    /// </summary>
    private interface IImagePostprocessor
    {
      void Process(Graphics g, float oversample);
    }

    /// <summary>
    /// Sequential processing of multiple operations with graphics objects
    /// </summary>
    private class SequentialPostProc : IImagePreprocessor
    {
      /// <summary>
      /// Run in enqueue order by Process, so later processors draw over earlier ones; Figure1e
      /// relies on this to put the pointer above the tinted area and dock image.
      /// </summary>
      private List<IImagePreprocessor> _processors;

      public SequentialPostProc()
      {
        _processors = new List<IImagePreprocessor>();
      }

      public void Enqueue(IImagePreprocessor processor)
      {
        _processors.Add(processor);
      }

      public void Process(Graphics g)
      {
        foreach (var processor in _processors)
          processor.Process(g);
      }
    }

    /// <summary>
    /// Draws navy discs numbered consecutively at points given in pixels of the captured region, in
    /// the order they were added.
    /// </summary>
    private class CalloutsPostProc : IImagePostprocessor
    {
      private List<Point> _points;
      /// <summary>
      /// First number drawn; Figure7 sets 2 so its single callout continues the numbering of the
      /// figure it is tiled beside.
      /// </summary>
      private int _startFrom = 1;

      public CalloutsPostProc()
      {
        _points = new List<Point>();
      }

      public void Add(Point p)
      {
        _points.Add(p);
      }

      public int StartFrom
      {
        get { return _startFrom; }
        set { _startFrom = value; }
      }

      /// <summary>
      /// Draw numbered callouts on the image
      /// </summary>
      /// <param name="g">Graphics for images.</param>
      public void Process(Graphics g, float oversample)
      {
        // High-quality modes give smooth disc edges and antialiased digits at every scale.
        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        g.SmoothingMode = SmoothingMode.HighQuality;
        g.CompositingQuality = CompositingQuality.HighQuality;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
        int counter = StartFrom;
        using (Brush redBrush = new SolidBrush(Color.Navy))
        {
          // Font size grows with the scale so the digit keeps its size relative to the 40-pixel
          // disc: at oversample 2 the font is 44 and the disc 80 pixels, at 0.6 they are 13.2 and
          // 24.
          using (Font font = new Font(SystemFonts.MessageBoxFont.FontFamily, oversample * 22, FontStyle.Bold))
          {
            foreach (Point p in _points)
            {
              // The text box is the disc's square moved 2 screen pixels up; for the point
              // (197,125) at oversample 2 the disc is drawn at (354,210) and the text box at
              // (354,206), both 80 by 80.
              Rectangle rect = new Rectangle((int)(oversample*(p.X - 20)), (int)(oversample*(p.Y - 22)),(int)(oversample*40), (int)(oversample*40));
              g.FillEllipse(redBrush, (int)(oversample*(p.X - 20)), (int)(oversample*(p.Y - 20)), (int)(oversample*40), (int)(oversample*40));
              // Centered in the box without padding, so the number sits in the middle of the disc.
              TextRenderer.DrawText(g, counter.ToString(), font, rect, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
              // Each point gets the next number, so adding order defines numbering.
              counter ++;
            }
          }
        }
      }
    }

    /// <summary>
    /// Postprocessor which calls a delegate
    /// </summary>
    private class DelegatePostProc : IImagePreprocessor
    {
      /// <summary>
      /// Callback shape for drawing on the raw capture.
      /// </summary>
      public delegate void ImageProcDelegate( Graphics g);

      private ImageProcDelegate _method;

      public DelegatePostProc( ImageProcDelegate method )
      {
        // A null callback is rejected here so Process can invoke without checking.
        if (method == null)
          throw new ArgumentNullException();

        _method = method;
      }

      public void Process(Graphics g)
      {
        _method.Invoke( g );
      }
    }

    /// <summary>
    /// Draw callout rectangle on the image
    /// </summary>
    private class RectanglePostProc : IImagePreprocessor
    {
      private readonly Color _color;
      private readonly float _width;
      private readonly Rectangle _rect;
      public RectanglePostProc( Color color, float width, Rectangle rectangle )
      {
        _color = color;
        _width = width;
        _rect = rectangle;
      }

      /// <summary>
      /// Used as a preprocessor, so the coordinates are in captured pixels and the stroke width
      /// scales with the output: width 5 becomes 10 pixels in the full-size image and 3 in the
      /// small copy.
      /// </summary>
      public void Process(Graphics g)
      {
        using( Pen pen = new Pen( _color, _width ) )
        {
          g.DrawRectangle( pen, _rect );
        }
      }
    }

    /// <summary>
    /// Draw filled rectangle on the image
    /// </summary>
    private class FilledRectanglePostProc : IImagePreprocessor
    {
      private readonly Color _color;
      private readonly Rectangle _rect;
      public FilledRectanglePostProc(Color color, Rectangle rectangle)
      {
        _color = color;
        _rect = rectangle;
      }

      public void Process(Graphics g)
      {
        using (Brush brush = new SolidBrush(_color))
        {
          // A colour with alpha, such as the alpha 128 fill in Figure1e, blends with the
          // screenshot under it and gives a translucent highlight.
          g.FillRectangle(brush, _rect);
        }
      }
    }

    /// <summary>
    /// Draw transparent image, using bitmap and starting at the top-left of provided point.
    /// Assumption is that the original image is correct (in sence of colors) and do not fix anything - just puts it where desired.
    /// </summary>
    private class BitmapOverlayPostProc : IImagePreprocessor
    {
      private readonly Image _img;
      private readonly Point _location;

      public BitmapOverlayPostProc(Image img, Point location)
      {
        _img = img;
        _location = location;
      }

      /// <summary>
      /// Places the image with its top-left corner at location; also used by MouseDragPostProc for
      /// every pointer copy.
      /// </summary>
      public static void DrawImage( Graphics g, Image img, Point location )
      {
        // Passing width and height draws the image at its own pixel size rather than a size
        // derived from its stored resolution.
        g.DrawImage(img, location.X, location.Y, img.Width, img.Height);
      }

      public void Process(Graphics g)
      {
        DrawImage(g, _img, _location);
      }
    }

    /// <summary>
    /// Change images between provided points (generate).
    /// </summary>
    private class MouseDragPostProc : IImagePreprocessor
    {
      private readonly Image _transp;
      private readonly Image _solid;
      private readonly Point _start;
      private readonly Point _end;
      /// <summary>
      /// Number of transparent pointer copies drawn along the path before the solid one.
      /// </summary>
      private readonly int _numberOfSteps;

      public MouseDragPostProc(Image transparent, Image solid, Point start, Point end, int numberOfSteps)
      {
        _transp = transparent;
        _solid = solid;
        _start = start;
        _end = end;
        _numberOfSteps = numberOfSteps;
      }

      /// <summary>
      /// For Figure1e, start (540,130) and end (847,219) over 6 steps give diffX 307 and diffY 89;
      /// step 1 lands at (591,144) and step 5 at (795,204).
      /// </summary>
      public void Process(Graphics g)
      {
        int diffX = _end.X - _start.X;
        int diffY = _end.Y - _start.Y;
        for (int i = 0; i < _numberOfSteps; i++)
        {
          // Copies sit at i/steps of the way for i from 0 to steps-1, so the first copy is at the
          // start and none at the end; the casts truncate each offset.
          Point p = new Point(_start.X + (int) ((double)diffX*i/_numberOfSteps), _start.Y + (int) ((double)diffY*i/_numberOfSteps));
          BitmapOverlayPostProc.DrawImage(g, _transp, p);
        }
        // The solid pointer is drawn last at the end point, so it covers any trail copy beneath
        // it.
        BitmapOverlayPostProc.DrawImage(g, _solid, _end);
      }
    }

    /// <summary>
    /// Report component used only to fill the print dialog
    /// </summary>
    private class DummyReportComponent : ISimpleReportComponent, IViewComponent
    {
      /// <summary>
      /// Only the name, default inclusion and print order feed the print dialog; the component adds
      /// nothing to a report.
      /// </summary>
      private readonly string _name;
      private readonly bool _shouldIncludeByDefault;
      private readonly int _componentPrintOrder;

      public DummyReportComponent(string name, bool shouldInclude, int order)
      {
        _name = name;
        _shouldIncludeByDefault = shouldInclude;
        _componentPrintOrder = order;
      }

      public string Name
      {
        get { return _name; }
      }

      /// <summary>
      /// Reports support for any record node.
      /// </summary>
      public bool IsRecordSupported(IDataNodeView recordNode)
      {
        return true;
      }

      public bool ShouldIncludeByDefault
      {
        get { return _shouldIncludeByDefault; }
      }

      /// <summary>
      /// Adds nothing to the report.
      /// </summary>
      public void AppendComponent(PrintReportBuilder reportBuilder)
      {
      }

      public int ComponentPrintOrder
      {
        get { return _componentPrintOrder; }
      }
    }

    /// <summary>
    /// Instrument update form which only provides the flash programmer form
    /// </summary>
    private class InstUpdateFormDummy : InstrumentUpdateForm
    {
      /// <summary>
      /// Exposes the base class's flash programmer form built for a fixed temporary folder, with
      /// the flag passed as false.
      /// </summary>
      public Form GetProgrammerForm()
      {
        string tempPath = @"C:\Users\Admin\AppData\Local\Temp\Elsalix\Updater\";
        return base.GetCurrentVersionFlashProgrammer(tempPath, false);
      }
    }

    /// <summary>
    /// Update form driven by a simulated background updater
    /// </summary>
    private class UpdateFormSim : UpdateForm
    {
      /// <summary>
      /// The manager and simulator are created once in the constructor, and the overrides hand back
      /// these same instances, so events raised on Updater by the figure steps reach this form.
      /// </summary>
      private readonly IUpdateManager _manager;
      private readonly BgUpdaterSim _updater;

      public BgUpdaterSim Updater
      {
        get { return _updater; }
      }

      public UpdateFormSim()
      {
        // Calls the base factory explicitly, since the override only returns the stored field.
        _manager = base.CreateUpdateManager();
        // The installed version given to the simulator is the running application's product
        // version.
        _updater = new BgUpdaterSim(_manager, new VersionInfo(Application.ProductVersion));
      }

      protected override IUpdateManager CreateUpdateManager()
      {
        return _manager;
      }

      /// <summary>
      /// The argument is ignored; the form always receives the simulator built in the constructor.
      /// </summary>
      protected override IBackgroundUpdate CreateBackgroundUpdater(IUpdateManager updateManager)
      {
        return _updater;
      }
    }

    /// <summary>
    /// Background updater which only raises the events it is asked to
    /// </summary>
    private class BgUpdaterSim : IBackgroundUpdate
    {
      /// <summary>
      /// Passed as the installed version in every version event raised below.
      /// </summary>
      private IVersionInfo _installedVersion;
      private readonly IUpdateManager _updManager;

      public IUpdateManager Manager
      {
        get { return _updManager; }
      }

      public BgUpdaterSim(IUpdateManager updateManager, IVersionInfo installedVersion)
      {
        _installedVersion = installedVersion;
        _updManager = updateManager;
      }

      /// <summary>
      /// The four work methods do nothing; the form's state changes only when a figure step calls
      /// one of the On methods.
      /// </summary>
      public void CheckForUpdates()
      {
      }

      public void DownloadNewVersion()
      {
      }

      public void Unzip()
      {
      }

      public void Stop()
      {
      }

      public event EventHandler<AppVersionEventArgs> LatestVersionAlreadyInstalled;

      public void OnLatestVersionAlreadyInstalled(object version)
      {
        // The handler is copied to a local before the null check, so a listener removed after the
        // check does not lead to a null invocation.
        EventHandler<AppVersionEventArgs> handler = LatestVersionAlreadyInstalled;
        if (handler != null)
          handler(this, new AppVersionEventArgs(version as IVersionInfo, _installedVersion));
      }

      public event EventHandler<AppVersionEventArgs> NewVersionAvailable;

      public void OnNewVersionAvailable(object version)
      {
        EventHandler<AppVersionEventArgs> handler = NewVersionAvailable;
        if (handler != null)
          handler(this, new AppVersionEventArgs(version as IVersionInfo, _installedVersion));
      }

      public event EventHandler<StatusEventArgs> ExceptionThrown;

      /// <summary>
      /// Arguments that are not strings become a null status text.
      /// </summary>
      public void OnError(object ex)
      {
        EventHandler<StatusEventArgs> handler = ExceptionThrown;
        if (handler != null)
          handler(this, new StatusEventArgs(ex as string));
      }

      public event EventHandler<DownloadEventArgs> DataDownloaded;

      public void OnDataDownloaded(object filename)
      {
        EventHandler<DownloadEventArgs> handler = DataDownloaded;
        if (handler != null)
          handler(this, new DownloadEventArgs(filename as string));
      }

      public event EventHandler<DownloadEventArgs> ZipExtracted;

      public void OnZipExtracted(object filename)
      {
        EventHandler<DownloadEventArgs> handler = ZipExtracted;
        if (handler != null)
          handler(this, new DownloadEventArgs(filename as string));
      }

      public event EventHandler<ProgressEventArgs> ProgressChanged;

      /// <summary>
      /// Convenience overload that builds the progress arguments from byte counts.
      /// </summary>
      public void OnProgressChanged(long bytesDownloaded, long bytesTotal)
      {
        EventHandler<ProgressEventArgs> handler = ProgressChanged;
        if (handler != null)
          handler(this, new ProgressEventArgs(bytesDownloaded, bytesTotal));
      }

      /// <summary>
      /// Raises the event with arguments the caller already built, as Figure001b does.
      /// </summary>
      public void OnProgressChanged(ProgressEventArgs e)
      {
        EventHandler<ProgressEventArgs> handler = ProgressChanged;
        if (handler != null)
          handler(this, e);
      }

      public event EventHandler<StatusEventArgs> StatusChanged;

      public void OnStatusChanged(object status)
      {
        EventHandler<StatusEventArgs> handler = StatusChanged;
        if (handler != null)
          handler(this, new StatusEventArgs(status as string));
      }

      /// <summary>
      /// Figure001bCleanup raises Done after closing the updater form.
      /// </summary>
      public event EventHandler Done;

      public void OnDone()
      {
        EventHandler handler = Done;
        if (handler != null)
          handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Construct the main object
    /// </summary>
    /// <param name="form">GUI form</param>
    /// <param name="controller">GUI controller object</param>
    public HelpFiguresGenerator(MDIParentForm form, IGuiController controller)
    {
      // Find samples folders based on the this exe location
      var assembly = System.Reflection.Assembly.GetExecutingAssembly();
      // The executable's folder is the starting point; documentation is looked for beside its
      // parent folder.
      var appPath = assembly.Location;
      var exePath = Path.GetDirectoryName(appPath);
      var dir = new DirectoryInfo(exePath);
      //Assumption is that docs folder is the root folder of main Repo
      var docPath = dir.Parent.FullName+ @"\Documentation\"; //Generate Manual Images is not placed in the HG folder and if needed parent folder must be removed
      _samplesPath = docPath + @"sampledata\";
      _resourcesPath = docPath + @"resources\";
      _outputPath = docPath + @"imagesRaw\";

      _form = form;
      _controller = controller;
      _oversample = 2.0f;
      // Filled below with exactly six names; steps index it up to 5.
      _filenames = new List<string>();

      // Use proper locale when searching for localized example files
      string locale = "." + Thread.CurrentThread.CurrentUICulture.Parent.Name;

      // Candidate names are SampleData.pwv and SampleData2.pwv through SampleData6.pwv.
      foreach (string cur in new[] { "", "2", "3", "4", "5", "6" })
      {
        string defaultfileName = _samplesPath + "SampleData" + cur + ".pwv";
        // With locale ".de", SampleData3.pwv becomes SampleData3.de.pwv, which is used when
        // present; otherwise the plain name is kept.
        var fileNameWithExtension = defaultfileName.Replace(".pwv",locale+".pwv");
        if (File.Exists(fileNameWithExtension))
          _filenames.Add(fileNameWithExtension);
        else
          _filenames.Add(defaultfileName);
      }

      // Every capture is saved into this folder, so it must exist before the first save.
      if (!Directory.Exists(_outputPath))
        Directory.CreateDirectory(_outputPath);


      _images = new List<Image>();
      {
        // Loaded images stay open until Dispose releases them through _images.
        _dockImg = Image.FromFile(_resourcesPath + "Dock.png");
        _images.Add(_dockImg);
        _dockBottomImg = Image.FromFile(_resourcesPath + "DockBottom.png");
        _images.Add(_dockBottomImg);
        _mousePointerImg = Image.FromFile(_resourcesPath + "Pointer.png");
        _images.Add(_mousePointerImg);
        _mousePointerTranspImg = Image.FromFile(_resourcesPath + "PointerTransparent.png");
        _images.Add(_mousePointerTranspImg);
      }

      // Any missing sample file stops construction with a message box and an exception, before any
      // setting below is changed.
      foreach (string fileName in _filenames)
      {
        if (!File.Exists(fileName))
        {
          string msg = "Sample file for figure generation not found!";
          MessageBox.Show(msg);
          throw new InvalidOperationException(msg);
        }
      }

      // Fixed screen rectangle matching the analyzer area once the main form has the layout set in
      // StartMainFormFigures.
      _recAnalyzerRect = new Rectangle(339, 144, 868, 664);

      // Force communication type to be local
      _previousConnType = SettingsHelper<ViewOptions>.Current.Connection.ConnectionType;
      _previousBaudRate = SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate;
      // The display switches that follow hide system channels, system records during download and
      // native events in the record analyzer for all figures; Dispose restores only the two
      // connection values.
      SettingsHelper<ViewOptions>.Current.Connection.ConnectionType = ConnectionType.Serial;
      SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate = 921600;
      SettingsHelper<ViewOptions>.Current.Display.ShowSystemChannels = false;
      SettingsHelper<ViewOptions>.Current.Display.ShowSystemRecordsWhenDownloading = false;
      SettingsHelper<ViewOptions>.Current.Display.ShowNativeEventsInRecordAnalyzer = false;
    }

    #region Destructor

    /// <summary>
    /// Destructor method
    /// </summary>
    ~HelpFiguresGenerator()
    {
      // The finalizer passes false, so no managed objects are touched on this path.
      Log.DestructorStarted(this);
      Dispose(false);
    }

    /// <summary>
    /// Dispose the class and GEC
    /// </summary>
    public void Dispose()
    {
      // Releases everything, then tells the runtime the finalizer is no longer needed.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose the class functions.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      // All releasing happens only on the explicit path; the finalizer path does nothing here.
      if (disposing)
      {
        // Releases the overlay images; the list is cleared so a second call finds nothing left to
        // dispose.
        foreach (Image img in _images)
        {
          if (img != null)
            img.Dispose();
        }
        _images.Clear();

        if (_mainSettings != null)
        {
          _mainSettings.Close();
          _mainSettings = null;
        }

        if (_download != null)
        {
          // Bars are removed from the form before the form itself is disposed.
          _download.Controller.RemoveAll();
          _download.Dispose();
          _download = null;
        }

        // Restore connection
        SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate = _previousBaudRate;
        SettingsHelper<ViewOptions>.Current.Connection.ConnectionType = _previousConnType;

        foreach (DownloadProgressBar progress in _dwProgressBars)
        {
          progress.Dispose();
        }
        _dwProgressBars.Clear();
      }
    }
    #endregion

    /// <summary>
    /// Writes number icons 1 to 9 as separate PNGs in two sizes: a 56-pixel icon at 600 dpi named
    /// Callout01.png and so on, and a 14-pixel icon named Callout01.Small.png.
    /// </summary>
    private void GetSmallCalloutIcons()
    {
      int bigSize = 56;
      // The small icon is a quarter of the big one: 56 / 4 = 14 pixels.
      int smSize = bigSize/4;

      for( int i = 1; i <= 9; i ++ )
      {
        using (Bitmap bmp = new Bitmap(bigSize, bigSize, PixelFormat.Format24bppRgb))
        {
          bmp.SetResolution(600, 600);
          using (Graphics g = Graphics.FromImage(bmp))
          {
            // The white fill reaches past every edge so all pixels outside the disc are white in
            // this format without transparency.
            g.FillRectangle(Brushes.White, new Rectangle(-2, -2, bigSize + 2, bigSize + 2));
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The big digit uses size 56 - 18 = 38 in the message box font family.
            using (Font font = new Font(SystemFonts.MessageBoxFont.FontFamily, bigSize - 18, FontStyle.Bold))
            {
              // The text box is shifted 9 pixels up and made 2 pixels wider than the bitmap,
              // moving the digit toward the disc's visual centre.
              Rectangle rect = new Rectangle(0, -9, bigSize + 2, bigSize + 2);
              // Disc inset by 1 pixel, giving a diameter of 54.
              g.FillEllipse(Brushes.Navy, 1, 1, bigSize - 2, bigSize - 2);
              TextRenderer.DrawText(g, i.ToString(), font, rect, Color.White,
                                  TextFormatFlags.NoClipping | TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
            // The format string pads the number to two digits, so 3 becomes Callout03.png.
            bmp.Save(string.Format(_outputPath + "Callout{0:00}.png", i), ImageFormat.Png);
          }
        }

        using (Bitmap bmp = new Bitmap(smSize, smSize, PixelFormat.Format24bppRgb))
        {
          using (Graphics g = Graphics.FromImage(bmp))
          {
            // The fill rectangle uses the big size, which still covers the whole 14-pixel bitmap.
            g.FillRectangle(Brushes.White, new Rectangle(-2, -2, bigSize + 2, bigSize + 2));
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            using (Font font = new Font(SystemFonts.MessageBoxFont.FontFamily, 10, FontStyle.Bold))
            {
              // Text box raised 3 pixels and widened by 2, for the same centring as the big icon.
              Rectangle rect = new Rectangle(-1, -3, smSize + 2, smSize);
              g.FillEllipse(Brushes.Navy, 0, 0, smSize - 1, smSize - 1);
              TextRenderer.DrawText(g, i.ToString(), font, rect, Color.White,
                                    TextFormatFlags.NoClipping | TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
          }
          // Saved after the Graphics object is disposed, so all drawing is flushed into the
          // bitmap.
          bmp.Save(string.Format(_outputPath + "Callout{0:00}.Small.png", i), ImageFormat.Png);
        }
      }
    }

    /// <summary>
    /// Entry point: clears the desktop and sets chart defaults, then queues Start with a delay of
    /// 500 so the first figure begins after that change.
    /// </summary>
    public void CreateFigures()
    {
      PrepareDesktop();
      GuiThreadQueue.Add(Start, 500);
    }

    private void Start() 
    {
      // Icons are written first; Figure0 then starts the chain that ends in AllDone.
      GetSmallCalloutIcons();
      Figure0();
    }

    /// <summary>
    /// Make settings window screenshot.
    /// </summary>
    private void Figure0()
    {
      _mainSettings = new MainSettings();
      // The form is shown before capture; the capture region is the form with a 15-pixel margin.
      _mainSettings.Show();

      SaveSnaphotAndContinue("SettingsWindow", null, null, _mainSettings, Figure0Cleanup);
    }

    /// <summary>
    /// Cleanup routine of Figure0.
    /// </summary>
    private void Figure0Cleanup()
    {
      // Closes the window so it does not appear in the next capture.
      if (_mainSettings != null)
      {
        _mainSettings.Close();
        _mainSettings = null;
      }

      Figure0b();
    }

    private void Figure0b()
    {
      // Force communication type to be TCP/IP
      SettingsHelper<ViewOptions>.Current.Connection.ConnectionType = ConnectionType.TcpIp;

      _mainSettings = new MainSettings();
      _mainSettings.Show();

      SaveSnaphotAndContinue("SettingsWindowTcpIp", null, null, _mainSettings, Figure0bCleanup);
    }

    private void Figure0bCleanup()
    {
      if (_mainSettings != null)
      {
        _mainSettings.Close();
        _mainSettings = null;
      }

      Figure001();
    }

    /// <summary>
    /// Make criteria window screenshot.
    /// </summary>
    private void Figure001()
    {
      // A criteria window built from the default criteria list and fresh analysis settings.
      ListCriteriaProvider criteriaProvider = EN50160DefaultCriteriaProvider.Default;
      var settings = new AnalysisSettings();
      // A dummy command manager is passed, so edits in this window reach no real command handling.
      _voltQualityCriteriaForm = new VoltageQualityCriteriaForm(settings, criteriaProvider, DummyCommandManager.Instance );
      _voltQualityCriteriaForm.Show();

      SaveSnaphotAndContinue("EN50160CriteriaListWindow", null, null, _voltQualityCriteriaForm, Figure001Cleanup);
    }

    /// <summary>
    /// Cleanup routine of Figure001.
    /// </summary>
    private void Figure001Cleanup()
    {
      if (_voltQualityCriteriaForm != null)
      {
        _voltQualityCriteriaForm.Close();
        _voltQualityCriteriaForm = null;
      }

      Figure001a();
    }

    private void Figure001a()
    {
      // The simulated updater lets the figure set the form's status text without any download.
      _updater = new UpdateFormSim();
      _updater.Show();
      _updater.Updater.OnStatusChanged(Localization.GetString("UpdaterDownloadingVersion"));

      // Queued with a delay so the form can show the new status before the capture is requested.
      GuiThreadQueue.Add(Figure001aSnapshot, 500);
    }

    private void Figure001aSnapshot()
    {
      SaveSnaphotAndContinue("UpdaterDownloadingVersion", null, null, _updater, Figure001b);
    }

    private void Figure001b()
    {
      _updater.Updater.OnStatusChanged(Localization.GetString("UpdaterDownloadingData"));
      // Shows 5,700,000 of 14,000,000 bytes, about 41 percent progress.
      _updater.Updater.OnProgressChanged(new ProgressEventArgs(5700000, 14000000));

      GuiThreadQueue.Add(Figure001bSnapshot, 500);
    }

    private void Figure001bSnapshot()
    {
      SaveSnaphotAndContinue("UpdaterDownloadingData", null, null, _updater, Figure001bCleanup);
    }

    private void Figure001bCleanup()
    {
      if (_updater != null)
      {
        // The form is closed first and Done is then raised on the simulator.
        _updater.Close();
        _updater.Updater.OnDone();
        _updater = null;
      }

      Figure001c();
    }

    private void Figure001c()
    {
      _fwUpdater = new FirmwareUpdater();
      _fwUpdater.Show();

      SaveSnaphotAndContinue("FirmwareUpdater", null, null, _fwUpdater, Figure001cCleanup);
    }

    /// <summary>
    /// Cleanup routine of Figure001c.
    /// </summary>
    private void Figure001cCleanup()
    {
      if (_fwUpdater != null)
      {
        _fwUpdater.Close();
        _fwUpdater = null;
      }

      Figure001d();
    }

    private void Figure001d()
    {
      // Uses the dummy subclass only to obtain the programmer form; the dummy itself is not shown.
      _instUpdateForm = new InstUpdateFormDummy().GetProgrammerForm();
      _instUpdateForm.Show();

      SaveSnaphotAndContinue("FlashProgrammer", null, null, _instUpdateForm, Figure001dCleanup);
    }

    /// <summary>
    /// Cleanup routine of Figure001d.
    /// </summary>
    private void Figure001dCleanup()
    {
      if (_instUpdateForm != null)
      {
        _instUpdateForm.Close();
        _instUpdateForm = null;
      }

      Figure001e();
    }

    private void Figure001e()
    {
      // Dummy connection manager and server notifier let the remote connection form show states
      // without a real network.
      _commManager = new DummyTcpConnectionMgr();
      DummyServerNotifier srvNotifier = new DummyServerNotifier();
      // PlinkManager is given plink.exe in the application folder.
      string plinkpath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "plink.exe");
      _remoteConnForm = new RemoteConnectionForm(_commManager, () => srvNotifier, SettingsHelper<ViewOptions>.Current.Connection,
                                                 new PlinkManager(plinkpath, 20, Log.WriteLine, new PlinkOptions()));
      _remoteConnForm.Show();

      // These three values make the form show a listening port with a successful port forward and
      // server callback.
      _commManager.State = TcpManagerState.Listening; //to simulate portforward
      _commManager.PortForwardedSuccessfully = true; //to simulate portforward success
      _commManager.LastServerCallbackResult = ResultType.Success;
      // A successful registration result with a sample address is pushed to the form through
      // FireDataReceived.
      srvNotifier.State = new ServerRegistrationResult(ResultType.Success, "Success", "203.0.113.10");  //remote address fake
      srvNotifier.FireDataReceived(srvNotifier.State);

      // Region is the form plus a 15-pixel margin, the same as the Form overload would compute.
      SaveSnaphotAndContinue("RemoteConnection", null, null, new Rectangle(_remoteConnForm.Left - 15, _remoteConnForm.Top - 15, _remoteConnForm.Width + 30, _remoteConnForm.Height + 30),Figure001ePart2);
    }

    private void Figure001ePart2()
    {
      // Changing only the manager state gives the second, online picture of the same form.
      _commManager.State = TcpManagerState.Connected;
      SaveSnaphotAndContinue("RemoteConnectionOnline", null, null, new Rectangle(_remoteConnForm.Left - 15, _remoteConnForm.Top - 15, _remoteConnForm.Width + 30, _remoteConnForm.Height + 30), Figure001eCleanup);
    }

    private void Figure001eCleanup()
    {
      if (_remoteConnForm != null)
      {
        // The manager is set idle and closed before its form is closed.
        _commManager.State = TcpManagerState.Idle;
        _commManager.Close();
        _commManager = null;

        _remoteConnForm.Close();
        _remoteConnForm = null;
      }

      Figure002();
    }

    private void Figure002()
    {
      // Four dummy parts, all included by default with print orders 1 to 4, fill the print
      // dialog's list.
      List<ISimpleReportComponent> parts = new List<ISimpleReportComponent>();
      parts.Add(new DummyReportComponent(Localization.GetString("ViewNameProperties"), true, 1));
      parts.Add(new DummyReportComponent(Localization.GetString("ViewNameChartVoltageQuality"), true, 2));
      parts.Add(new DummyReportComponent(Localization.GetString("ViewNameChartLogging"), true, 3));
      parts.Add(new DummyReportComponent(Localization.GetString("ViewNameTabularData"), true, 4));

      //Create dummy print dialog
      _simpleReport = new SimpleReport(parts);
      _simpleReport.Show();

      SaveSnaphotAndContinue("PrintDialog", null, null,
        new Rectangle(_simpleReport.Left - 15, _simpleReport.Top - 15, _simpleReport.Width + 30, _simpleReport.Height + 30),
        Figure002Cleanup);
    }

    private void Figure002Cleanup()
    {
      if (_simpleReport != null)
      {
        _simpleReport.Close();
        _simpleReport = null;
      }

      Figure003();
    }

    private void Figure003()
    {
      // Export formats become the dialog's command buttons.
      ExportDialog.ExportInfoList exportInfo = ExportDialog.GetSupportedTypes();

      // An emulated task dialog form is shown non-modally so it can be captured, with only a
      // Cancel button and question icons.
      _exportForm = TaskDialogManager.CreateEmulatedTaskDialogForm(
                       Localization.GetString("ExportDialogWindowTitle"), 
                       Localization.GetString("ExportDialogTitle"),
                       Localization.GetString("ExportDialogDescription"), "", "", "", "",
                       VistaOptionsInputAdapter.GetCommandButtons(exportInfo.ToCommandButtonInfoArray()),
                       eTaskDialogButtons.Cancel, eSysIcons.Question, 
                       eSysIcons.Question, null);

      _exportForm.Show();

      SaveSnaphotAndContinue("ExportForm", null, null,
        new Rectangle(_exportForm.Left - 15, _exportForm.Top - 15, _exportForm.Width + 30, _exportForm.Height + 30),
        Figure003Cleanup);
    }

    private void Figure003Cleanup()
    {
      if (_exportForm != null)
      {
        _exportForm.Close();
        _exportForm = null;
      }

      Figure003a();
    }

    private void Figure003a()
    {
      // The two repair commands, time shift and signal rescaling, become command buttons.
      List<ICommandButtonInfo> buttons = new List<ICommandButtonInfo>();
      buttons.Add(new CommandButtonInfo(Localization.GetString("RepairRecordCmdShiftTimeTxt"), Localization.GetString("RepairRecordCmdShiftTimeInfo")));
      buttons.Add(new CommandButtonInfo(Localization.GetString("RepairRecordCmdRescaleSignalsTxt"), Localization.GetString("RepairRecordCmdRescaleSignalsInfo")));

      _repairRecForm = TaskDialogManager.CreateEmulatedTaskDialogForm(
                       Localization.GetString("RepairRecordFormTxt"),
                       Localization.GetString("RepairRecordFormTxt"),
                       Localization.GetString("RepairRecordLblHelpTxt") + "\n\n" + 
                       Localization.GetString("RepairRecordLabel1Txt"), "", "", "", "",
                       VistaOptionsInputAdapter.GetCommandButtons(buttons),
                       eTaskDialogButtons.Cancel, eSysIcons.Question, 
                       eSysIcons.Question, Utility.GetIconFromBitmap(Analyzer.Properties.Resources.Rescue));

      _repairRecForm.Show();

      SaveSnaphotAndContinue("RepairRecord", null, null,
        new Rectangle(_repairRecForm.Left - 15, _repairRecForm.Top - 15, _repairRecForm.Width + 30, _repairRecForm.Height + 30),
        Figure003aCleanup);
    }

    private void Figure003aCleanup()
    {
      if (_repairRecForm != null)
      {
        _repairRecForm.Close();
        _repairRecForm = null;
      }

      Figure004();
    }

    private void Figure004()
    {
      _timeShift = new TimeShift();
      _timeShift.Show();

      SaveSnaphotAndContinue("TimeShift", null, null,
        new Rectangle(_timeShift.Left - 15, _timeShift.Top - 15, _timeShift.Width + 30, _timeShift.Height + 30),
        Figure004Cleanup);
    }


    private void Figure004Cleanup()
    {
      if (_timeShift != null)
      {
        _timeShift.Close();
        _timeShift = null;
      }

      Figure005();
    }

    private void Figure005()
    {
      // Builds an in-memory record with voltage and current channels on phase A for harmonic
      // orders 0 to 3, giving 8 channels, for the rescaling dialog to list.
      PQDataSingleRecord pqSingleRec = new PQDataSingleRecord();
      var rec = new PQRecord();
      foreach (QuantityType type in new[] { QuantityType.Voltage, QuantityType.Current })
      {
        for (int harm = 0; harm <= 3; ++harm)
        {
          rec.AddChannel(new PQChannel(new QuantityInfo(type,PhaseType.A,harm),
                                       new PQMeasurement(IntervalType.MinMaxAvg200ms)));
        }
      }
      pqSingleRec.PQRecord = rec;
      // The record is named with the standard RMS logger description.
      pqSingleRec.PQRecordProperties.Name = Localization.GetRecordDescription(RecordMainType.Logger, RecordSubType.RMS, RecordComplexity.Standard);

      _signalRescaling = new SignalRescaling(pqSingleRec);
      _signalRescaling.Show();

      SaveSnaphotAndContinue("SignalRescaling", null, null,
        new Rectangle(_signalRescaling.Left - 15, _signalRescaling.Top - 15, _signalRescaling.Width + 30, _signalRescaling.Height + 30),
        Figure005Cleanup);
    }

    private void Figure005Cleanup()
    {
      if (_signalRescaling != null)
      {
        _signalRescaling.Close();
        _signalRescaling = null;
      }

      Figure006();
    }

    private void Figure006()
    {
      // Three known instruments with dates relative to now so the list always shows recent
      // entries; the first is passed as the selection.
      List<KnownInstrument> knowninstruments =
        new List<KnownInstrument>(
          new[]
            {
              new KnownInstrument("12345678", "38610123456", "0000", DateTime.Now.AddMonths(-5),
                                  DateTime.Now.AddMonths(-5), "v11.0.501", "Test PQ4+"),
              new KnownInstrument("00000000", "38610010101", "1122", DateTime.Now.AddMonths(-6).AddDays(-5),
                                  DateTime.Now.AddMonths(-6).AddDays(-5), "v10.0.411", "Test PQ4"),
              new KnownInstrument("02102102", "38610123456", "8888", DateTime.Now.AddMonths(-6).AddDays(-5),
                                  DateTime.Now.AddMonths(-6).AddDays(-5), "v9.2.307", "Test PQ")
            });

      _instSelForm = new InstrumentSelectionForm(knowninstruments, knowninstruments[0]);
      _instSelForm.Show();

      SaveSnaphotAndContinue("InstrumentSelection", null, null,
        new Rectangle(_instSelForm.Left - 15, _instSelForm.Top - 15, _instSelForm.Width + 30, _instSelForm.Height + 30),
        Figure006Cleanup);
    }

    private void Figure006Cleanup()
    {
      if (_instSelForm != null)
      {
        _instSelForm.Close();
        _instSelForm = null;
      }

      StartMainFormFigures();
    }
    
    private void StartMainFormFigures()
    {
      // The main-form figures depend on this fixed placement, since callout points and
      // _recAnalyzerRect are fixed coordinates.
      _form.Activate();
      _form.WindowState = FormWindowState.Normal;
      SetFormDimensions(_form, 40, 40, 1200, 800);

      // All interval types are shown and harmonic analysis is turned off for the following
      // figures.
      SettingsHelper<ViewOptions>.Current.Display.IntervalTypesToFilter = IntervalType.AllIntervals;
      SettingsHelper<ViewOptions>.Current.Display.ShowHarmonicAnalysis = false;

      Figure010a();
    }

    /// <summary>
    /// Record thumbnails
    /// </summary>
    private void Figure010a()
    {
      // Tree paths below depend on the content of the chosen sample file; Children[0].Children[0]
      // is taken as the file node.
      _controller.CloseAll();
      _controller.OpenFile(_filenames[4]);
      DocumentParent doc = _controller.GetActiveDocument();

      var root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv rootFileNode = root.Children[0].Children[0];
      rootFileNode.Expand();
      rootFileNode.Children[0].Expand();
      TreeNodeAdv snapshotNode = rootFileNode.Children[0].Children[0];
      // Opens the snapshot view of the first snapshot record; the call is made twice with the same
      // node.
      doc.DataExplorer.SwitchToViewSnapshot(new DataExplorer.ViewSnapshotEventArgs(snapshotNode.DataNode));
      doc.DataExplorer.SwitchToViewSnapshot(new DataExplorer.ViewSnapshotEventArgs(snapshotNode.DataNode));

      // The second child of the file node is expanded so the capture shows its contents.
      TreeNodeAdv trendNode = rootFileNode.Children[1];
      trendNode.Expand();

      SaveSnaphotAndContinue("Annotations", null, null, Figure010d);
    }

    /// <summary>
    /// Make report
    /// </summary>
    private void Figure010d()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      var root = doc.DataExplorer.TreeView.Root;
      // Make a report
      doc.CreateReport();

      doc.GetActiveAnalyzer().SetActiveTab(s => s.StartsWith(Localization.GetString("ReportTabName")));

      SaveSnaphotAndContinue("Report", null, null, Figure010e);
    }

    /// <summary>
    /// Waveform annotations
    /// </summary>
    private void Figure010e()
    {
      _controller.CloseAll();
      _controller.OpenFile( _filenames[5] );
      _controller.ActivateDocument(0);
      DocumentParent doc = _controller.GetActiveDocument();

      var root = doc.DataExplorer.TreeView.Root;
      // Every node is expanded first so the child indexes below can be reached.
      doc.DataExplorer.TreeView.ExpandAll();
      TreeNodeAdv eventNodeRoot = root.Children[0].Children[0];
      TreeNodeAdv evtRecNode = eventNodeRoot.Children[0];

      // Multiple panes and no tabular data for the transient view; later figures change these
      // flags again.
      SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes = true;
      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = false;

      // Checking the first channel of two event records opens them in the analyzer.
      evtRecNode.Children[0].Children[0].DataNode.CheckState = ChkState.Checked;
      evtRecNode.Children[1].Children[0].DataNode.CheckState = ChkState.Checked;

      CalloutsPostProc proc = new CalloutsPostProc();
      // The shift moves all three callouts by 25 pixels, giving points (345,141), (575,491) and
      // (295,341) inside the captured analyzer area.
      int shift = 25;
      proc.Add(new Point(320 + shift, 116 + shift));
      proc.Add(new Point(550 + shift, 466 + shift));
      proc.Add(new Point(270 + shift, 316 + shift));

      // Callout points are relative to the captured region, here _recAnalyzerRect, not to the
      // screen.
      SaveSnaphotAndContinue("ViewTransients", null, proc, _recAnalyzerRect, Figure010);
    }

    /// <summary>
    /// All downloaded records
    /// </summary>
    private void Figure010()
    {
      _controller.CloseAll();
      // Opens the sample as an online document and switches online mode on for the online view
      // figure.
      _controller.OpenAsOnline( _filenames[3] );
      _controller.SetOnline(true);
      _controller.ActivateDocument(0);
      DocumentParent doc = _controller.GetActiveDocument();

      var root = doc.DataExplorer.TreeView.Root;
      doc.DataExplorer.TreeView.ExpandAll();
      TreeNodeAdv oneMinuteNodeRoot = root.Children[0].Children[0].Children[0];
      TreeNodeAdv rmsNode = oneMinuteNodeRoot.Children[0];
      TreeNodeAdv firstrec = rmsNode.Children[0];
      // Three records of the RMS folder are checked so they appear in the online view.
      rmsNode.Children[0].DataNode.CheckState = ChkState.Checked;
      rmsNode.Children[1].DataNode.CheckState = ChkState.Checked;
      rmsNode.Children[2].DataNode.CheckState = ChkState.Checked;

      SaveSnaphotAndContinue("OnlineView", null, null, Figure1);
    }

    /// <summary>
    /// Data explorer example
    /// </summary>
    private void Figure1()
    {
      _controller.CloseAll();
      // Online mode is switched off again before the offline sample is opened.
      _controller.SetOnline(false);
      _controller.OpenFile(_filenames[0]);
      _controller.ActivateDocument(0);
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      // Expands two levels below the root; the paths further down depend on that.
      foreach (var child in root.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Expand();
      }
      var oneminNode = root.Children[0].Children[0].Children[0];
      var rmsNode = oneminNode.Children[0];
      var firstrec = rmsNode.Children[0];

      var dockContent = doc.DataExplorer.DockPanel.ActiveDocument;
      // Closes the active document when it is a form other than the data explorer, leaving the
      // explorer on its own for the capture.
      if (dockContent is Form && dockContent is DataExplorer == false)
        ((Form)(object)dockContent).Close();

      SaveSnaphotAndContinue("DataExplorerExample", null, null, Figure1aa);
    }

    private void Figure1aa()
    {
      // Reuses the state left by Figure1 and only adds a red 5-pixel frame around the explorer
      // plus three callouts.
      CalloutsPostProc clt = new CalloutsPostProc();
      clt.Add(new Point(197, 125));
      clt.Add(new Point(259, 155));
      clt.Add(new Point(263, 319));

      RectanglePostProc rec = new RectanglePostProc(Color.Red, 5, new Rectangle(23, 115, 290, 670));
      SaveSnaphotAndContinue("DataExplorerMainItems", rec, clt, Figure1b);
    }

    private void Figure1b()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      foreach (var child in root.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Expand();
      }

      var oneminNode = root.Children[0].Children[0].Children[0];
      var rmsNode = oneminNode.Children[0];
      var firstrec = rmsNode.Children[0];
      TreeNodeAdv channel = firstrec.Children[0];
      // The first entry of the first channel is checked and unchecked again, leaving it unchecked
      // for the capture.
      channel.Children[0].DataNode.CheckState = ChkState.Checked;
      channel.Children[0].DataNode.CheckState = ChkState.Unchecked;

      CalloutsPostProc clt = new CalloutsPostProc();
      clt.Add(new Point(490, 130));
      clt.Add(new Point(450, 155));

      // The red frame marks the record area, drawn on the raw capture before scaling.
      RectanglePostProc rec = new RectanglePostProc(Color.Red, 5, new Rectangle(310, 114, 872, 667));
      SaveSnaphotAndContinue("DataExplorerRecordOpen", rec, clt, Figure1c);
    }

    private void Figure1c()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      foreach (var child in root.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Expand();
      }
      var oneminNode = root.Children[0].Children[0].Children[0];
      oneminNode.Expand();
      var rmsNode = oneminNode.Children[0];
      rmsNode.Expand();
      var firstrec = rmsNode.Children[0];
      firstrec.Expand();
      TreeNodeAdv channel = firstrec.Children[0];
      channel.Expand();
      // Checking the first channel entry shows its data in the open record view.
      channel.Children[0].DataNode.CheckState = ChkState.Checked;
      SaveSnaphotAndContinue("DataExplorerChannelsChecked", null, null, Figure1d);
    }

    /// <summary>
    /// Two records open
    /// </summary>
    private void Figure1d()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      foreach (var child in root.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Expand();
      }
      var oneminNode = root.Children[0].Children[0].Children[0];
      // The one-minute branch is collapsed and a record of the ten-minute branch opened, so two
      // records are open.
      oneminNode.Collapse();
      var tenminNode = root.Children[0].Children[0].Children[1];
      tenminNode.Expand();
      var rmsNode = tenminNode.Children[0];
      rmsNode.Expand();
      var firstrec = rmsNode.Children[1];
      firstrec.Expand();
      TreeNodeAdv channel = firstrec.Children[1];
      channel.DataNode.CheckState = ChkState.Checked;
      SaveSnaphotAndContinue("DataExplorerTwoRecordsOpen", null, null, Figure1ee);
    }

    private void Figure1ee()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;

      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = false;
      var activeContent = doc.DataExplorer.DockPanel.ActiveDocument;
      TreeNodeAdv oneminNode = root.Children[0].Children[0].Children[0];
      oneminNode.Collapse();
      TreeNodeAdv tenminNode = root.Children[0].Children[0].Children[1];
      tenminNode.Collapse();
      TreeNodeAdv oneminfolder = root.Children[0].Children[0].Children[2];
      // Checks three records under the third folder so the capture shows several docked content
      // windows.
      oneminfolder.Children[0].Children[0].Children[0].DataNode.CheckState = ChkState.Checked;
      oneminfolder.Children[0].Children[0].Children[1].DataNode.CheckState = ChkState.Checked;
      oneminfolder.Children[0].Children[0].Children[2].DataNode.CheckState = ChkState.Checked;
      oneminfolder.Collapse();
      // Taken from the first child of the collapsed one-minute node.
      var tenminfolder = oneminNode.Children[0];
      tenminfolder.Children[0].Children[0].DataNode.CheckState = ChkState.Checked;
      tenminfolder.Children[0].Children[1].DataNode.CheckState = ChkState.Checked;
      tenminfolder.Children[0].Children[2].DataNode.CheckState = ChkState.Checked;

      CalloutsPostProc clt = new CalloutsPostProc();
      // Five callouts; the first lies in the tab area near the top of the window.
      clt.Add(new Point(470, 25));
      clt.Add(new Point(170, 100));
      clt.Add(new Point(437, 115));
      clt.Add(new Point(570, 115));
      clt.Add(new Point(700, 115));
      SaveSnaphotAndContinue("ContentWindowsDocked", null, clt, Figure1e);
    }

    private void Figure1e()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;

      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = false;
      var activeContent = doc.DataExplorer.DockPanel.ActiveDocument;
      TreeNodeAdv oneminNode = root.Children[0].Children[0].Children[0];
      oneminNode.Collapse();
      TreeNodeAdv tenminNode = root.Children[0].Children[0].Children[1];
      tenminNode.Collapse();

      // No real drag happens: the capture shows the unchanged window, and the tinted area, dock
      // indicator and pointer trail are drawn over it in that order.
      SequentialPostProc proc = new SequentialPostProc();

      // Half-transparent blue over the region a floating window would occupy.
      proc.Enqueue( new FilledRectanglePostProc(Color.FromArgb(128, 96, 140, 192), new Rectangle(557, 209, 580, 540)));
      proc.Enqueue( new BitmapOverlayPostProc(_dockImg, new Point(719, 428)));
      proc.Enqueue( new MouseDragPostProc(_mousePointerTranspImg, _mousePointerImg, new Point(540, 130), new Point(847, 219), 6));

      SaveSnaphotAndContinue("DataExplorerRecordDragToFloat", proc, null, Figure1f);
    }

    private void Figure1f()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;

      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = false;
      var activeContent = doc.DataExplorer.DockPanel.ActiveDocument;
      TreeNodeAdv oneminNode = root.Children[0].Children[0].Children[0];
      oneminNode.Collapse();
      TreeNodeAdv tenminNode = root.Children[0].Children[0].Children[1];
      tenminNode.Collapse();

      SequentialPostProc proc = new SequentialPostProc();

      // Same drag picture, but the tinted area covers the lower part of the analyzer and the
      // pointer ends on the bottom-dock indicator.
      proc.Enqueue(new FilledRectanglePostProc(Color.FromArgb(128, 96, 140, 192), new Rectangle(317, 460, 866, 320)));
      proc.Enqueue(new BitmapOverlayPostProc(_dockBottomImg, new Point(719, 428)));
      proc.Enqueue(new MouseDragPostProc(_mousePointerTranspImg, _mousePointerImg, new Point(540, 130), new Point(768, 493), 6));

      SaveSnaphotAndContinue("DataExplorerRecordDragToDockBottom", proc, null, Figure1g);
    }

    private void Figure1g()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv tenminNode = root.Children[0].Children[0].Children[1];
      TreeNodeAdv tenminfolder = tenminNode.Children[0];
      tenminfolder.Children[0].Children[0].DataNode.CheckState = ChkState.Checked;

      tenminNode.Collapse();

      // Really docks the active analyzer at the bottom of its own pane, showing the result of the
      // simulated drag.
      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;
      view.DockHandler.DockTo( view.Pane, DockStyle.Bottom, -1 );

      SaveSnaphotAndContinue("DataExplorerRecordDockBottom", null, null, Figure2);
    }

    /// <summary>
    /// Application screenshot
    /// </summary>
    private void Figure2()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      foreach (var child in root.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Expand();
      }

      var oneminNode = root.Children[0].Children[0].Children[0];
      oneminNode.Expand();
      var rmsNode = oneminNode.Children[0];
      rmsNode.Expand();
      var firstrec = rmsNode.Children[0];
      firstrec.Expand();

      // The first three entries of the first record are checked for the application overview
      // capture.
      firstrec.Children[0].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[1].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[2].DataNode.CheckState = ChkState.Checked;

      SaveSnaphotAndContinue("ApplicationScreenshot", null, null, Figure2a);
    }

    private void Figure2a()
    {
      // Reuses the previous screen state and only adds five callouts.
      CalloutsPostProc clt = new CalloutsPostProc();
      clt.Add(new Point(170, 110));
      clt.Add(new Point(250, 320));
      clt.Add(new Point(460, 130));
      clt.Add(new Point(517, 154));
      clt.Add(new Point(1184, 220));

      SaveSnaphotAndContinue("ApplicationWorkspace", null, clt, Figure2b);
    }

    private void Figure2b()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      TreeNodeAdv oneminNodeRoot = root.Children[0];
      // Expands the first level under the root's first child and collapses the level below it.
      foreach (var child in oneminNodeRoot.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Collapse();
      }

      // Open float form
      doc.DockHandler.DockState = DockState.Float;
      doc.DockHandler.FloatAt( new Rectangle( 100, 130, 1100, 750 ) );
      // make all child forms floating
      {
        const int startX = 0;
        const int startY = 0;

        int x = startX;
        int y = startY;

        // Each analyzer window is floated in turn, cascaded by 20 pixels right and 40 down: the
        // first at (400,250), the second at (420,290), the third at (440,330), each 900 by 600.
        foreach (IDockContent cnt in doc.DataExplorer.DockPanel.Contents)
        {
          DockContent dockContent = (DockContent)cnt;

          RecordAnalyzer child = dockContent as RecordAnalyzer;
          if (child != null)
          {
            child.DockState = DockState.Float;
            Thread.Sleep(0);
            child.DockHandler.FloatAt(new Rectangle(400 + x, 250 + y, 900, 600));
            // Make window go slightly in front to the next window
            x = x + 20;
            y = y + 40;
          }
        }

        // Processes pending messages so the floating windows are laid out before the capture is
        // requested.
        Application.DoEvents();
      }

      CalloutsPostProc clt = new CalloutsPostProc();
      clt.Add(new Point(530, 25));
      clt.Add(new Point(600, 120));
      clt.Add(new Point(750, 233));
      clt.Add(new Point(850, 273));
      clt.Add(new Point(950, 313));

      // A fixed 1333 by 922 region from the form's corner less 15 pixels covers the floating
      // windows.
      SaveSnaphotAndContinue("ContentWindowsFloating", null, clt, new Rectangle(_form.Left - 15, _form.Top - 15, 1333, 922), Figure3);
    }

    /// <summary>
    /// Explorer nodes thumbnails
    /// </summary>
    private void Figure3()
    {
      _controller.CloseAll();
      _controller.OpenFile( _filenames[1] );
      _controller.ActivateDocument(0);
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      // Expand all nodes
      root.Expand();
      foreach (var child in root.Children)
      {
        child.Expand();
        foreach (var subChild in child.Children)
          subChild.Expand();
      }

      // Captures only the explorer tree area of the form, 238 by 164 pixels.
      SaveSnaphotAndContinue("ExampleRecordNodes", null, null, new Rectangle(_form.Left + 19, _form.Top + 160, 238, 164), Figure4);
    }

    private void Figure4()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv oneminNode = root.Children[0].Children[0].Children[0];
      TreeNodeAdv tenminNode = root.Children[0].Children[1];
      tenminNode.Collapse();
      oneminNode.Expand();
      TreeNodeAdv oneminfolder = oneminNode.Children[0];
      oneminfolder.Expand();
      TreeNodeAdv firstrec = oneminfolder.Children[0];
      firstrec.Expand();
      // Same origin as the previous figure but 341 pixels high, so the expanded record fits.
      SaveSnaphotAndContinue("ExampleRecordNodesExpanded", null, null, new Rectangle(_form.Left + 19, _form.Top + 160, 238, 341), Figure5);
    }

    private void Figure5()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv oneminNode = root.Children[0].Children[0].Children[0];
      TreeNodeAdv tenminNode = root.Children[0].Children[1];
      tenminNode.Collapse();
      TreeNodeAdv oneminfolder = oneminNode.Children[0];
      TreeNodeAdv firstrec = oneminfolder.Children[0];
      firstrec.Children[0].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[1].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[2].DataNode.CheckState = ChkState.Checked;
      // Same region as the expanded figure, so the two captures line up when tiled in
      // ArrangeImages.
      SaveSnaphotAndContinue("ExampleRecordNodesSelected", null, null, new Rectangle(_form.Left + 19, _form.Top + 160, 238, 341), Figure6);
    }

    private void Figure6()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      // The explorer is shown docked on the left for the first of the paired tool window captures.
      doc.DataExplorer.DockState = DockState.DockLeft;

      CalloutsPostProc clt = new CalloutsPostProc();
      clt.Add(new Point(222, 125));

      SaveSnaphotAndContinue("ToolWindowShown", null, clt, new Rectangle(_form.Left - 15, _form.Top - 15, 512, 548), Figure7);
    }

    private void Figure7()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      // The auto-hide state leaves only a tab at the left edge, which the callout marks.
      doc.DataExplorer.DockState = DockState.DockLeftAutoHide;

      CalloutsPostProc clt = new CalloutsPostProc();
      clt.Add(new Point(35, 244));
      // Numbering starts at 2 so the tiled pair reads 1 then 2.
      clt.StartFrom = 2;

      // Lets the auto-hide change take effect before the capture is requested.
      Application.DoEvents();

      SaveSnaphotAndContinue("ToolWindowHidden", null, clt, new Rectangle(_form.Left - 15, _form.Top - 15, 512, 548), Figure8);
    }

    /// <summary>
    /// ChartFillMinMaxArea
    /// </summary>
    private void Figure8()
    {
      DocumentParent doc = _controller.GetActiveDocument();
      // Restores the left-docked explorer that Figure7 set to auto-hide.
      doc.DataExplorer.DockState = DockState.DockLeft;

      // The following figures form on/off pairs of one display option each, captured over the
      // analyzer area and tiled by ArrangeImages.
      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = false;
      SettingsHelper<ViewOptions>.Current.Display.ChartFillMinMaxArea = true;
      Application.DoEvents();

      SaveSnaphotAndContinue("ChartFillMinMaxAreaOn", null, null,
                             _recAnalyzerRect,
                             Figure9);
    }

    /// <summary>
    /// ChartFillMinMaxArea
    /// </summary>
    private void Figure9()
    {
      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = false;
      SettingsHelper<ViewOptions>.Current.Display.ChartFillMinMaxArea = false;
      Application.DoEvents();

      SaveSnaphotAndContinue("ChartFillMinMaxAreaOff", null, null,
                             _recAnalyzerRect,
                             Figure10);
    }

    /// <summary>
    /// ChartShowMarkers
    /// </summary>
    private void Figure10()
    {
      // Only short intervals are shown, so individual markers can be told apart.
      SettingsHelper<ViewOptions>.Current.Display.IntervalTypesToFilter = IntervalType.ShortInterval;
      SettingsHelper<ViewOptions>.Current.Display.ChartShowMarkers = true;
      Application.DoEvents();

      SaveSnaphotAndContinue("ChartShowMarkersOn", null, null,
                             _recAnalyzerRect,
                             Figure11);
    }

    /// <summary>
    /// ChartShowMarkers Off
    /// </summary>
    private void Figure11()
    {
      SettingsHelper<ViewOptions>.Current.Display.ChartShowMarkers = false;
      Application.DoEvents();

      SaveSnaphotAndContinue("ChartShowMarkersOff", null, null,
                             _recAnalyzerRect,
                             Figure11b);
    }

    /// <summary>
    /// ChartShowDataInMultiplePanes Off
    /// </summary>
    private void Figure11b()
    {
      // Markers are turned back on and multiple panes off for the pane comparison pair.
      SettingsHelper<ViewOptions>.Current.Display.ChartShowMarkers = true;
      SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes = false;

      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv rootFileNode = root.Children[0].Children[0].Children[0];
      TreeNodeAdv rms = rootFileNode.Children[0];
      TreeNodeAdv firstrec = rms.Children[0];
      TreeNodeAdv oneminfolder = rms.Children[1];

      // Only the first channel of the first record plus one entry from the second folder are
      // checked for the single-pane picture.
      firstrec.Children[0].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[1].DataNode.CheckState = ChkState.Unchecked;
      firstrec.Children[2].DataNode.CheckState = ChkState.Unchecked;

      oneminfolder.Children[1].DataNode.CheckState = ChkState.Checked;

      SaveSnaphotAndContinue("ChartMultiplePanesOff", null, null,
                             _recAnalyzerRect,
                             Figure11c);
    }

    /// <summary>
    /// ChartShowDataInMultiplePanes On
    /// </summary>
    private void Figure11c()
    {
      SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes = true;
      Application.DoEvents();

      SaveSnaphotAndContinue("ChartMultiplePanesOn", null, null,
                             _recAnalyzerRect,
                             Figure11d);
    }

    /// <summary>
    /// ChartShowEN50160CriteriaRegions Off
    /// </summary>
    private void Figure11d()
    {
      SettingsHelper<ViewOptions>.Current.Display.ChartShowEN50160CriteriaRegions = false;

      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv rootFileNode = root.Children[0].Children[0].Children[2];
      TreeNodeAdv oneSecFolder = rootFileNode.Children[0];
      TreeNodeAdv rec = oneSecFolder.Children[0];

      // A record from the third branch is shown to display the criteria regions.
      rec.Children[0].DataNode.CheckState = ChkState.Checked;
      rec.Children[1].DataNode.CheckState = ChkState.Checked;
      rec.Children[2].DataNode.CheckState = ChkState.Checked;

      SaveSnaphotAndContinue("ChartShowEN50160CriteriaRegionsOff", null, null,
                             _recAnalyzerRect,
                             Figure11e);
    }

    /// <summary>
    /// ChartShowEN50160CriteriaRegions On
    /// </summary>
    private void Figure11e()
    {
      SettingsHelper<ViewOptions>.Current.Display.ChartShowEN50160CriteriaRegions = true;
      Application.DoEvents();

      SaveSnaphotAndContinue("ChartShowEN50160CriteriaRegionsOn", null, null,
                             _recAnalyzerRect,
                             Figure12);
    }

    /// <summary>
    /// Record info
    /// </summary>
    private void Figure12()
    {
      SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes = false;

      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv rootFileNode = root.Children[0].Children[0].Children[0];
      TreeNodeAdv rms = rootFileNode.Children[0];
      TreeNodeAdv firstrec = rms.Children[0];
      TreeNodeAdv oneminfolder = rms.Children[1];

      // Unchecks the entry added for the pane figures and checks the first record's three channels
      // again.
      oneminfolder.Children[1].DataNode.CheckState = ChkState.Unchecked;

      firstrec.Children[0].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[1].DataNode.CheckState = ChkState.Checked;
      firstrec.Children[2].DataNode.CheckState = ChkState.Checked;

      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;

      // The tab is chosen by its localized name.
      view.SetActiveTab(Localization.GetString("ViewNameProperties"));

      SaveSnaphotAndContinue("ViewRecordInformation", null, null,
                             _recAnalyzerRect,
                             Figure13);
    }

    /// <summary>
    /// Trend chart
    /// </summary>
    private void Figure13()
    {
      // Enables one-second intervals again, which Figure10 filtered out.
      SettingsHelper<ViewOptions>.Current.Display.IntervalTypeEnable(IntervalType.Interval1Second);

      SettingsHelper<ViewOptions>.Current.Display.ChartFillMinMaxArea = true;

      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;

      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;

      view.SetActiveTab(Localization.GetString("ViewNameChartLogging"));

      SaveSnaphotAndContinue("ViewTrendChart", null, null,
                             _recAnalyzerRect,
                             Figure14);
    }

    /// <summary>
    /// Tabular data
    /// </summary>
    private void Figure14()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;

      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;

      view.SetActiveTab(Localization.GetString("ViewNameTabularData"));

      SaveSnaphotAndContinue("ViewTabularData", null, null,
                             _recAnalyzerRect,
                             Figure15);
    }

    /// <summary>
    /// Meter screenshot
    /// </summary>
    private void Figure15()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv rootFileNode = root.Children[0].Children[0].Children[1];
      // Checking this branch node adds its data to the active analyzer.
      rootFileNode.DataNode.CheckState = ChkState.Checked;
      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;

      view.SetActiveTab(Localization.GetString("ViewNameRmsValues"));

      SaveSnaphotAndContinue("ViewMeter", null, null,
                             _recAnalyzerRect,
                             Figure16);
    }

    private void Figure16()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;

      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;

      view.SetActiveTab(Localization.GetString("ViewNameVectorDiagram"));

      SaveSnaphotAndContinue("ViewVectorDiagram", null, null,
                             _recAnalyzerRect,
                             Figure17);
    }

    /// <summary>
    /// EN50160 chart
    /// </summary>
    private void Figure17()
    {
      DocumentParent doc = _controller.GetActiveDocument();

      TreeNodeAdv root = doc.DataExplorer.TreeView.Root;
      TreeNodeAdv rootFileNode = root.Children[0].Children[0].Children[2];
      // The third branch is checked while the three channels of its first record are unchecked
      // before the voltage quality tab is shown.
      rootFileNode.DataNode.CheckState = ChkState.Checked;

      TreeNodeAdv oneSecondFolder = rootFileNode.Children[0];
      TreeNodeAdv algorithmRec = oneSecondFolder.Children[0];

      algorithmRec.Children[0].DataNode.CheckState = ChkState.Unchecked;
      algorithmRec.Children[1].DataNode.CheckState = ChkState.Unchecked;
      algorithmRec.Children[2].DataNode.CheckState = ChkState.Unchecked;
      RecordAnalyzer view = doc.DataExplorer.DockPanel.ActiveDocument as RecordAnalyzer;

      view.SetActiveTab(Localization.GetString("ViewNameChartVoltageQuality"));

      SaveSnaphotAndContinue("ViewEN50160", null, null, _recAnalyzerRect, Figure20);
    }

    /// <summary>
    /// Download screenshots
    /// </summary>
    private void Figure20()
    {
      // The main form is minimized so only the download form appears in the capture.
      _form.WindowState = FormWindowState.Minimized;

      _download = new InstrumentInterfaceForm();

      _dwProgressBars.Add(new DownloadProgressBar(DownloadProgressBar.ProgressBarType.ShowDownloadUnits, Localization.GetString("DownloadDetectingInstrument"), Localization.GetUnit(Unit.Bytes), 0));
      _download.Controller.AddProgressBar(_dwProgressBars[0]);
      _download.Show();

      _download.Width = 800;
      // Height is 0.65 of the width: 800 by 520.
      _download.Height = (int)(_download.Width * 0.65);

      // Queued with a delay so the new form can paint before the capture is requested.
      GuiThreadQueue.Add(Figure20Delayed, 500);
    }

    /// <summary>
    /// Download screenshots
    /// </summary>
    private void Figure20Delayed()
    {
      SaveSnaphotAndContinue("DownloadDetectingInstrument", null, null, _download, Figure21);
    }

    /// <summary>
    /// Download screenshots
    /// </summary>
    private void Figure21()
    {
      // Bars are removed from the form and the list emptied before the instrument bars are added.
      _download.Controller.RemoveAll();

      // Show connected instrument
      _dwProgressBars.Clear();
      
      DownloadProgressBar instBar = new DownloadProgressBar(DownloadProgressBar.ProgressBarType.InstrumentInfo, string.Empty);
      // Show some instrument
      PQInstrument testInst = new PQInstrument();
      testInst.Family = Family.PowerQ4Plus;
      testInst.FirmwareVersionSimple = 92;
      testInst.BuildVersionSimple = 920;
      testInst.BuildVersionExtended = "920";
      testInst.FirmwareVersionExtended = "10.0";
      testInst.HardwareVersionExtended = "10.0";
      testInst.HardwareVersionSimple = 100;
      testInst.SerialNumber = "32213434";
      testInst.UserData = ".......";
      testInst.Description = "";
      instBar.ShowInstrumentInfo(testInst);

      _dwProgressBars.Add(instBar);
      _dwProgressBars.Add(new DownloadProgressBar(DownloadProgressBar.ProgressBarType.ShowDownloadUnits, Localization.GetString("DownloadRetrievingRecordList"), Localization.GetUnit(Unit.Bytes), 0));
      _download.Controller.AddMultipleBars(_dwProgressBars);

      GuiThreadQueue.Add(Figure21Delayed, 500);
    }

    /// <summary>
    /// Download screenshots
    /// </summary>
    private void Figure21Delayed()
    {
      SaveSnaphotAndContinue("DownloadDownloadingList", null, null, _download, Figure22);
    }

    /// <summary>
    /// Download screenshots
    /// </summary>
    private void Figure22()
    {
      _download.Controller.RemoveAll();
      _dwProgressBars.Clear();

      // A single empty site is offered to each record bar.
      List<ISiteNodeInfo> sites = new List<ISiteNodeInfo>(new[] { DocumentSite.Empty });

      foreach (var intermediateData in CreateSampleIntermediateDataList())
      {
        // Each bar is labelled with the entry number plus one, so the three sample records read 1,
        // 2 and 3.
        DownloadProgressBar prog = new DownloadProgressBar(intermediateData, (intermediateData.EntryNumber + 1).ToString(), sites);
        _dwProgressBars.Add(prog);
        _download.Controller.AddProgressBar(prog);
      }

      _download.Controller.PrepareForStartDownload();


      // The first two records are marked as selected.
      _dwProgressBars[0].Selected = true;
      _dwProgressBars[1].Selected = true;

      _download.Controller.PrepareForStartDownload();

      SaveSnaphotAndContinue("DownloadRecordList", null, null, _download, Figure23);
    }

    /// <summary>
    /// Builds three sample download entries numbered 0 to 2.
    /// </summary>
    private List<IntermediateData> CreateSampleIntermediateDataList()
    {
      List<IntermediateData> result = new List<IntermediateData>();
      IntermediateData dataRec = new IntermediateData();
      dataRec.Properties.MainType = RecordMainType.Logger;
      dataRec.Properties.SubType = RecordSubType.RMS;
      // Logger RMS record covering the last 7 days, 1 hour and 20 minutes up to now.
      dataRec.Properties.ActualStartTime = DateTime.Now.Subtract(new TimeSpan(7, 1, 20, 00, 00));
      dataRec.Properties.ActualStopTime = DateTime.Now;
      dataRec.Properties.NumberOfChannels = 35;
      dataRec.EntryNumber = 0;
      result.Add(dataRec);

      IntermediateData eventTable = new IntermediateData();
      eventTable.Properties.MainType = RecordMainType.VoltageEventTable;
      eventTable.Properties.SubType = RecordSubType.None;
      // Event table spanning 17 days 5 hours 40 minutes ago to 10 days 5 hours 40 minutes ago.
      eventTable.Properties.ActualStartTime = DateTime.Now.Subtract(new TimeSpan(17, 5,40, 00, 00));
      eventTable.Properties.ActualStopTime = DateTime.Now.Subtract(new TimeSpan(10, 5, 40, 00, 00));
      eventTable.Properties.NumberOfChannels = 35;
      eventTable.EntryNumber = 1;
      result.Add(eventTable);

      IntermediateData transients = new IntermediateData();
      transients.Properties.MainType = RecordMainType.WaveformEvent;
      transients.Properties.SubType = RecordSubType.Transients_50Hz;
      // Transient record 200 ms long, ending 10 days, 1 hour and 20 minutes ago, with 1024
      // intervals at 50 Hz.
      transients.Properties.ActualStartTime = DateTime.Now.Subtract(new TimeSpan(10, 1, 20, 00, 200));
      transients.Properties.ActualStopTime = DateTime.Now.Subtract(new TimeSpan(10, 1, 20, 00, 00));
      transients.Properties.NumberOfChannels = 35;
      transients.Properties.NumberOfIntervals = 1024;
      transients.Properties.SnapshotFrequencyHz = 50;
      transients.EntryNumber = 2;

      result.Add(transients);

      return result;
    }

    /// <summary>
    /// Download screenshots
    /// </summary>
    private void Figure23()
    {
      // The last figure; tiling and shutdown follow.
      ArrangeImages();
    }

    private void ArrangeImages()
    {
      // The download form is closed before the tiled images are built.
      CloseDownloadForm();

      // Each pair is tiled from files already saved by earlier figures, so the names must match
      // the capture names exactly.
      TileImages("ExampleRecordNodesExpanded", "ExampleRecordNodesSelected", "ExampleRecordNodesExpandedSelected");
      // Pairs given 0.65 have their small tiled copy shrunk to 65 percent; the full-size tile is
      // never scaled.
      TileImages("ToolWindowShown", "ToolWindowHidden", "ToolWindowShownHidden", 0.65f);
      TileImages("ChartShowMarkersOn", "ChartShowMarkersOff", "ChartShowMarkersOnOff", 0.65f);
      TileImages("ChartFillMinMaxAreaOn", "ChartFillMinMaxAreaOff", "ChartFillMinMaxAreaOnOff", 0.65f);
      TileImages("ChartMultiplePanesOn", "ChartMultiplePanesOff", "ChartMultiplePanesOnOff", 0.65f);
      TileImages("ChartShowEN50160CriteriaRegionsOn", "ChartShowEN50160CriteriaRegionsOff", "ChartShowEN50160CriteriaRegionsOnOff", 0.65f);

      AllDone();
    }

    private void AllDone()
    {
      // Announces completion, then releases images and restores connection settings.
      MessageBox.Show(Localization.GetString("Done"));
      Dispose();
    }

    private void CloseDownloadForm()
    {
      _download.Controller.RemoveAll();
      // Show instrument info
      _dwProgressBars.Clear();

      // The form is closed and the field cleared.
      _download.Close();
      _download = null;

      foreach (DownloadProgressBar progress in _dwProgressBars)
      {
        progress.Dispose();
      }
      _dwProgressBars.Clear();
    }

    private void TileImages(string left, string right, string output)
    {
      // Scale 1 keeps both tiled versions at their original size.
      TileImages(left, right, output, 1f);
    }

    private void TileImages(string left, string right, string output, float scale)
    {
      if (!left.EndsWith(".png"))
        left += ".png";
      if (!right.EndsWith(".png"))
        right += ".png";
      if (!output.EndsWith(".png"))
        output += ".png";

      // Full-size images are joined with a 25-pixel gap and no scaling.
      TileImagesInternal(left, right, output, 25, 1.0f);
      // checkboxes are put together cutely
      left = left.Replace(".png", ".Small.png");
      right = right.Replace(".png", ".Small.png");
      output = output.Replace(".png", ".Small.png");
      TileImagesInternal(left, right, output, 10, scale);
    }

    private void TileImagesInternal(string left, string right, string output, int distance, float scale)
    {
      if (!left.EndsWith(".png"))
        left += ".png";
      if (!right.EndsWith(".png"))
        right += ".png";
      if (!output.EndsWith(".png"))
        output += ".png";

      // Both source files are read from the output folder and must already exist.
      using (Bitmap lt = new Bitmap(_outputPath+left))
      {
        using (Bitmap rt = new Bitmap(_outputPath+right))
        {
          // With two images 500 wide and 400 high, gap 10 and scale 0.65, the result is (int)(0.65
          // * 1010) = 656 wide and 260 high.
          int width = (int)(scale * (lt.Width + distance + rt.Width));
          int height = (int)(scale * Math.Max(lt.Height, rt.Height));

          using (Bitmap dest = new Bitmap(width, height, PixelFormat.Format24bppRgb))
          {
            using (Graphics g = Graphics.FromImage(dest))
            {
              // Bicubic interpolation is set only when the images are resized.
              if (scale != 1.0f)
              {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
              }
              // White background fills any gap and the area under a shorter image.
              g.FillRectangle(Brushes.White, new Rectangle(-4, -4, width + 8, height + 8));
              g.DrawImage(lt, 0, 0, lt.Width * scale, lt.Height * scale);
              // The right image starts after the scaled left width and gap, 0.65 * 510 = 331.5 in
              // the example above.
              g.DrawImage(rt, scale * (lt.Width + distance), 0, rt.Width * scale, rt.Height * scale);
            }
            dest.Save(_outputPath + output, ImageFormat.Png);
          }
        }
      }
    }

    /// <summary>
    /// Save bitmap snapshot of the main form and continue to the next method
    /// </summary>
    private void SaveSnaphotAndContinue(string fileName, IImagePreprocessor preProcessor, IImagePostprocessor postProcessor, ThreadStart nextMethod)
    {
      // The main form's bounds are used as the capture region.
      Rectangle rect = _form.Bounds;

      // Grows each side by 15 pixels horizontally and 16 vertically, then adds 2 to the width;
      // bounds (40,40,1200,800) give (25,24,1232,832).
      rect.Inflate(15, 16);
      rect.Width = rect.Width + 2;

      SaveSnaphotAndContinue(fileName, preProcessor, postProcessor, rect, nextMethod);
    }

    /// <summary>
    /// Save bitmap snapshot of a form and continue to the next method
    /// </summary>
    private void SaveSnaphotAndContinue(string fileName, IImagePreprocessor preProcessor, IImagePostprocessor postProcessor, Form frm, ThreadStart nextMethod)
    {
      // The form's rectangle with a 15-pixel margin on every side.
      Rectangle rect = new Rectangle(frm.Left - 15, frm.Top - 15, frm.Width + 30, frm.Height + 30);

      SaveSnaphotAndContinue(fileName, preProcessor, postProcessor, rect, nextMethod);
    }

    /// <summary>
    /// Save bitmap snapshot of a form and continue to the next method
    /// </summary>
    private void SaveSnaphotAndContinue(string fileName, IImagePreprocessor preProcessor, IImagePostprocessor postProcessor, Rectangle bounds, ThreadStart nextMethod)
    {
      // Everything needed for the capture is stored in fields because the capture runs later from
      // the queue.
      _pendingFilename = _outputPath + fileName;
      _pendingMethod = nextMethod;
      _bounds = bounds;
      _preProcessor = preProcessor;
      _postProcessor = postProcessor;
      // The form is repainted and pending messages processed before the capture is queued with a
      // delay of 1000.
      _form.Refresh();

      Application.DoEvents();
      GuiThreadQueue.Add(SaveSnaphotAndContinueDelayed, 1000);
    }

    private void SaveSnaphotAndContinueDelayed()
    {
      // The capture uses the fields stored by the previous request.
      SaveSnapshot(_pendingFilename, _bounds);

      if (_pendingMethod != null)
      {
        // The next step is queued, not called directly, so it runs from the queue like every step.
        GuiThreadQueue.Add(_pendingMethod, 0);
      }
      else
      {
        // Without a next step the chain ends and resources are released.
        Dispose();
      }
    }

    private void SaveSnapshot(string fileName, Rectangle bounds)
    {
      // Copies the given screen area; the capture includes anything visible there, not only the
      // application's windows.
      using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb))
      {
        using (Graphics g = Graphics.FromImage(bmp))
        {
          g.CopyFromScreen(bounds.Location.X, bounds.Location.Y, 0, 0, bounds.Size, CopyPixelOperation.SourceCopy);
          // The preprocessor draws in captured pixel coordinates, before any scaling.
          if (_preProcessor != null)
          {
            _preProcessor.Process(g);
            _preProcessor = null;
          }
        }
        // The full-size image is the capture times _oversample: 1232 by 832 becomes 2464 by 1664.
        using (Bitmap outBmp = new Bitmap((int)(bounds.Width * _oversample), (int)(bounds.Height * _oversample), PixelFormat.Format24bppRgb))
        {
          outBmp.SetResolution(400, 400);
          using (Graphics g = Graphics.FromImage(outBmp))
          {
            // Nearest-neighbour scaling duplicates pixels, so text and lines stay sharp at twice
            // the size.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.FillRectangle(Brushes.White, new Rectangle(-2, -2, outBmp.Width + 4, outBmp.Height + 4));
            g.DrawImage(bmp, 0, 0, outBmp.Width, outBmp.Height);
            // Switched to bicubic before callouts are drawn on the scaled image.
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (_postProcessor != null)
              _postProcessor.Process(g, _oversample);
          }
          if (!fileName.EndsWith(".png"))
            fileName += ".png";
          outBmp.Save(fileName, ImageFormat.Png);

          // Captures 800 pixels wide or more are reduced to 60 percent; narrower ones keep their
          // size.
          float resizeFactor = 0.6f;
          if (bounds.Width < 800)
            resizeFactor = 1.0f;

          // Resize for manual
          using (Bitmap smallBmp = new Bitmap((int)(bounds.Width * resizeFactor), (int)(bounds.Height * resizeFactor), PixelFormat.Format24bppRgb))
          {
            using (Graphics g = Graphics.FromImage(smallBmp))
            {
              g.FillRectangle(Brushes.White, new Rectangle(-4, -4, smallBmp.Width + 8, smallBmp.Height + 8));
              g.InterpolationMode = InterpolationMode.HighQualityBicubic;
              g.DrawImage(bmp, 0, 0, smallBmp.Width, smallBmp.Height);
              // Global post-processing may be done at this point.
              if (_postProcessor != null)
                _postProcessor.Process(g, resizeFactor);
            }
            // The small file name is the full name with .png replaced by .Small.png.
            smallBmp.Save(fileName.Replace(".png", ".Small.png"));
          }
        }
      }
      // Cleared after both outputs so the next capture starts without callouts.
      _postProcessor = null;

      // A generation-0 collection is requested after each capture.
      GC.Collect(0);
    }

    private void SetFormDimensions(Form frm, int top, int left, int width, int height)
    {
      // Layout is suspended while the four values are set and resumed afterwards.
      frm.SuspendLayout();
      frm.Top = top;
      frm.Left = left;
      frm.Width = width;
      frm.Height = height;
      frm.ResumeLayout();
    }

    private void PrepareDesktop()
    {
      // Shows the desktop, then sets chart display defaults that the figures assume before the
      // main-form steps change them.
      DesktopHelper.ShowDesktop();
      SettingsHelper<ViewOptions>.Current.Display.ChartFillMinMaxArea = true;
      SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes = false;
      SettingsHelper<ViewOptions>.Current.Display.ChartShowMarkers = false;
      SettingsHelper<ViewOptions>.Current.Display.ChartShowTabularData = true;
      SettingsHelper<ViewOptions>.Current.Display.ChartUseTransparency = true;

      // Invalidates the main form so it repaints with the new settings.
      _form.Invalidate();
    }
  }
}
