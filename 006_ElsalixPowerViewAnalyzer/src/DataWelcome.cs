/*
 * Draws a welcome page with a gradient background, a logo and localized heading and footer text,
 * and hosts three image buttons and three link lists: sample files, recent files and an RSS feed.
 * Button clicks and clicks on either file list become a command string raised through the static
 * CommandClicked event. RSS links either open an update window or pass scheme and extension checks
 * before Process.Start opens them. A composite message filter over the three lists is registered
 * application-wide from Load until FormClosing. Handlers attached in the constructor are removed
 * again in Dispose.
 */
namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView.Analyzer.Properties;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Controls;
    using Elsalix.PowerView.Presentation;
    using Elsalix.Updater;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Threading;
    using System.Windows.Forms;

    public class DataWelcome : BaseDocument
    {
        /// <summary>
        /// Holds one ScrollPanelMessageFilter per list. It is added in DataWelcome_Load and removed
        /// in DataWelcome_FormClosing, so it is active only while the form is open.
        /// </summary>
        private readonly IMessageFilter _filter;
        /// <summary>
        /// Set once in the constructor. OnPaint blends them diagonally, with GradientLight at the
        /// top-left and GradientDark at the bottom-right.
        /// </summary>
        private readonly Color GradientDark;
        private readonly Color GradientLight;
        private IContainer components;
        private AnimatedButton btnOpen;
        private AnimatedButton btnDownload;
        private RssListView rssView;
        private MruListView sampleFilesList;
        private MruListView recentFilesList;
        private AnimatedButton btnHelp;
        /// <summary>
        /// The event is static, so the class keeps every subscriber referenced beyond any single
        /// instance, and a subscriber receives commands from every DataWelcome.
        /// </summary>
        public static event CommandClickedDelegate CommandClicked;

        protected static void OnCommandClicked(string commandType)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            CommandClickedDelegate handler = CommandClicked;
            if(handler != null)
            {
                handler(commandType);
            }
        }

        #region constructors
        /// <summary>
        /// Chains to the parameterless constructor first, so the list controls exist before their
        /// providers are set.
        /// </summary>
        public DataWelcome(IFileListProvider fileListProvider, IFileListProvider samplesProvider)
            : this()
        {
            recentFilesList.SetListProvider(fileListProvider);
            sampleFilesList.SetListProvider(samplesProvider);
            rssView.SetRssFeed(SettingsHelper<ViewOptions>.Current.Environment.RssFeed);
        }

        public DataWelcome()
        {
            GradientDark = Color.FromArgb(31, 69, 161);
            GradientLight = Color.FromArgb(138, 186, 242);
            Font = SystemFonts.MessageBoxFont;
            AutoScaleMode = AutoScaleMode.None;
            // This must run before the filter is built and before AttachHandlers, because both
            // dereference the list controls it creates.
            InitializeComponent();
            // Painting happens entirely in OnPaint into a back buffer. ResizeRedraw is needed
            // because the gradient and the bottom-anchored footer depend on the client size.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            _filter = new CompositeMessageFilter(new ScrollPanelMessageFilter(recentFilesList), new ScrollPanelMessageFilter(sampleFilesList), new ScrollPanelMessageFilter(rssView));
            // Runs after InitializeComponent has applied resources, so any resource text is
            // overwritten and the buttons show only their images.
            btnDownload.Text = btnHelp.Text = btnOpen.Text = "";
            AttachHandlers();
            rssView.SetRssFeed(SettingsHelper<ViewOptions>.Current.Environment.RssFeed);
        }

        #endregion constructors

        private void AttachHandlers()
        {
            recentFilesList.LinkClicked += mruList_LinkClicked;
            sampleFilesList.LinkClicked += mruList_LinkClicked;
            rssView.LinkClicked += rssView_LinkClicked;
            // Subscribes to a settings object that can outlive this form, which is why
            // DetachHandlers removes this subscription in Dispose.
            SettingsHelper<ViewOptions>.Current.Environment.DataChanged += Environment_DataChanged;
            Load += DataWelcome_Load;
            FormClosing += DataWelcome_FormClosing;
        }

        private void DetachHandlers()
        {
            recentFilesList.LinkClicked -= mruList_LinkClicked;
            sampleFilesList.LinkClicked -= mruList_LinkClicked;
            rssView.LinkClicked -= rssView_LinkClicked;
            SettingsHelper<ViewOptions>.Current.Environment.DataChanged -= Environment_DataChanged;
            Load -= DataWelcome_Load;
            FormClosing -= DataWelcome_FormClosing;
        }

        #region handlers
        private void Environment_DataChanged(object sender, DataChangedEventArgs e)
        {
            // DataChanged can arrive on another thread. The call is re-posted to the UI thread,
            // where InvokeRequired is false and the body below runs.
            if(InvokeRequired)
            {
                BeginInvoke( // not an InvokeAsync - because we have disposed Invoker
                    new EventHandler<DataChangedEventArgs>(Environment_DataChanged),
                    sender,
                    e);
                return;
            }
            // Only a change to the RssFeed property reloads the feed; other setting changes are
            // ignored.
            if(e.PropertyName == "RssFeed")
            {
                rssView.SetRssFeed(SettingsHelper<ViewOptions>.Current.Environment.RssFeed);
            }
        }

        private void rssView_LinkClicked(object sender, ScrollableLinkList.LinkClickedEventArgs e)
        {
            if(string.IsNullOrEmpty(e.Link)) return;
            string link = e.Link;
            //if we have nwe version, show updater
            if(link.StartsWith("INTERNAL:NewVersion"))
            {
                // Links with this prefix are never sent to the browser. The return skips the
                // checks below, and the update window is shown through GuiThreadQueue.
                GuiThreadQueue.Add(new ThreadStart(delegate { new UpdateForm().Show(); }), 10);
                return;
            }
            //this so it cant be used form some 3rd party stuff
            if(IsLinkSafe(link))
            {
                try
                {
                    // The Uri is rebuilt from the trimmed text and its AbsoluteUri is passed on.
                    // Any failure, such as a malformed link or no registered handler, is logged
                    // instead of being thrown from the click.
                    Process.Start(new Uri(link.Trim(), UriKind.Absolute).AbsoluteUri);
                }
                catch(Exception exception)
                {
                    Log.WriteException(this, exception);
                }
            }
        }

        private bool IsLinkSafe(string link)
        {
            //These are some rudimentary tests to ensure that links are not insecure or can be used to harm end user
            link = link.Trim();
            Uri uri;
            if(!Uri.TryCreate(link, UriKind.Absolute, out uri)) return false;
            if(uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return false;//must be an http or https address (we only allow web links)

            //disallow dangerous extentions
            foreach(string s in new[] { "bat", "exe", "com" })
                if(link.EndsWith(s, StringComparison.OrdinalIgnoreCase))
                    return false;
            return true;
        }

        /// <summary>
        /// The clicked entry's Link string itself is the command, so listeners must tell it apart
        /// from the fixed "Open", "Download" and "Help" commands.
        /// </summary>
        private void mruList_LinkClicked(object sender, ScrollableLinkList.LinkClickedEventArgs e)
        {
            OnCommandClicked(e.Link);
        }

        private void DataWelcome_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.RemoveMessageFilter(_filter);
        }

        private void DataWelcome_Load(object sender, EventArgs e)
        {
            Application.AddMessageFilter(_filter);
        }

        /// <summary>
        /// The whole drawing sequence is wrapped so that a failure is logged instead of escaping
        /// from the paint cycle.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                using (var backgroundGradientBrush = new LinearGradientBrush(ClientRectangle, GradientLight, GradientDark, LinearGradientMode.ForwardDiagonal))
                {
                    //fill background
                    e.Graphics.FillRectangle(backgroundGradientBrush, ClientRectangle);
                    int width = ClientRectangle.Width;

                    //draw our logo on the top left corner
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    Bitmap logo = VendorImages.Logo_72x72;
                    e.Graphics.DrawImage(logo, 20, 20, 72, 72);
                    // The text column starts to the right of the logo: its left edge at 20 plus
                    // its 72-pixel width plus a 13-pixel gap gives x = 105.
                    const int xofs = 20 + 72 + 13;
                    const int yofs = 18;
                    Size tsize = Size.Empty;
                    Color c1 = Color.FromArgb(200, 11, 51, 129);
                    Color c2 = Color.FromArgb(190, 11, 61, 120);

                    using (var bigBoldFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 30, FontStyle.Bold, GraphicsUnit.Pixel))
                    {
                        // The returned size of the bold text positions what follows. The regular
                        // title starts at xofs + tsize.Width, and the description lines sit
                        // tsize.Height below yofs.
                        tsize = e.Graphics.DrawStringWithKerning(VendorInfo.CompanyShort, bigBoldFont,
                            new Rectangle(xofs - 8, yofs, width, yofs + 50), c1, TextFormatFlags.Default, -1);
                    }
                    using (Font bigFont2 = new Font(SystemFonts.MessageBoxFont.FontFamily, 30, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        e.Graphics.DrawStringWithKerning(VendorInfo.AppNameShort + " " + Localization.GetString("WelcomeFormQuickStart"), bigFont2,
                          new Rectangle(xofs + tsize.Width, yofs, width - 180, yofs + 50), c1, TextFormatFlags.Default, -2);
                    }
                    using (Font plainMediumFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 14, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        e.Graphics.DrawString(Localization.WelcomeText, plainMediumFont, new Point(xofs - 5, yofs - 7 + tsize.Height), c2);
                        e.Graphics.DrawString(Localization.GetString("WelcomeFormQuickStartDescription"), plainMediumFont, new Point(xofs - 5, yofs + 8 + tsize.Height), c2);
                    }
                    // Builds that are not official get an extra dark red line below the heading,
                    // showing the working-copy path and the build number.
                    if (!SvnBuild.IsOfficial)
                    {
                        using (Font plainMediumFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 16, FontStyle.Regular, GraphicsUnit.Pixel))
                        {
                            e.Graphics.DrawString(
                                string.Format("Unofficial build ({0}, rev. {1}) ", SvnBuild.WorkingCopyProjectPath, Localization.BuildNo)
                                , plainMediumFont, new Point(xofs - 5, tsize.Height + 44), Color.DarkRed);
                        }
                    }
                    using (Font plainMediumFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 12, FontStyle.Bold, GraphicsUnit.Pixel))
                    using (Font plainSmallFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 11, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        // The vertical separator is drawn only when the client height exceeds 250.
                        // It runs from y = 115 down to 70 pixels above the bottom, so a height of
                        // 400 ends it at 330.
                        if (170 < ClientRectangle.Height - 80)
                        {
                            using (var p = new Pen(c2)) e.Graphics.DrawLine(p, new Point(490, 115), new Point(490, ClientRectangle.Height - 70));
                        }
                        int x = 23;
                        int y = 270;
                        e.Graphics.DrawString(Localization.GetString("WelcomeFormSampleDocuments"), plainMediumFont, new Point(x, y), c2);
                        // The recent-documents heading follows the sample list. With 3 samples it
                        // lands at 270 + 30 + 60 = 360; with none it lands at 270 + 30 + 20 = 320,
                        // because of the extra gap for the empty list.
                        y += 30 + sampleFilesList.Count * 20;
                        if (sampleFilesList.Empty) y += 20;
                        e.Graphics.DrawString(Localization.GetString("WelcomeFormRecentDocuments"), plainMediumFont, new Point(x, y), c2);
                        e.Graphics.DrawString(Localization.GetApplicationNameAndFullVersion(), plainMediumFont, new Point(20, ClientRectangle.Height - 54), c2);
                        e.Graphics.DrawString("©2008-2013 " + VendorInfo.Copyright, plainSmallFont, new Point(20, ClientRectangle.Height - 38), c2);
                    }
                }
            }
            catch (Exception w)
            {
                Log.WriteException(this, w);
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OnCommandClicked("Open");
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            OnCommandClicked("Download");
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            OnCommandClicked("Help");
        }

        #endregion handlers

        /// <summary>
        /// Handlers are detached before base disposal, so the settings object and the lists no
        /// longer reference this form once it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DetachHandlers();
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region component designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (DataWelcome));
          this.btnDownload = new AnimatedButton();
          this.btnOpen = new AnimatedButton();
          this.btnHelp = new AnimatedButton();
          this.recentFilesList = new MruListView();
          this.sampleFilesList = new MruListView();
          this.rssView = new RssListView();
          this.SuspendLayout();
          this.btnDownload.ActiveTextColor = Color.FromArgb(200, 11, 51, 129);
          this.btnDownload.BackColor = Color.Transparent;
          this.btnDownload.Cursor = Cursors.Hand;
          this.btnDownload.Image = (Image) resources.GetObject("btnDownload.Image");
          this.btnDownload.InactiveTextColor = Color.FromArgb(200, 11, 51, 129);
          resources.ApplyResources(this.btnDownload, "btnDownload");
          this.btnDownload.Name = "btnDownload";
          this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
          this.btnOpen.ActiveTextColor = Color.FromArgb(200, 11, 51, 129);
          this.btnOpen.BackColor = Color.Transparent;
          this.btnOpen.Cursor = Cursors.Hand;
          this.btnOpen.Image = (Image) resources.GetObject("btnOpen.Image");
          this.btnOpen.InactiveTextColor = Color.FromArgb(200, 11, 51, 129);
          resources.ApplyResources(this.btnOpen, "btnOpen");
          this.btnOpen.Name = "btnOpen";
          this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
          this.btnHelp.ActiveTextColor = Color.FromArgb(200, 11, 51, 129);
          this.btnHelp.BackColor = Color.Transparent;
          this.btnHelp.Cursor = Cursors.Hand;
          this.btnHelp.Image = (Image) resources.GetObject("btnHelp.Image");
          this.btnHelp.InactiveTextColor = Color.FromArgb(200, 11, 51, 129);
          resources.ApplyResources(this.btnHelp, "btnHelp");
          this.btnHelp.Name = "btnHelp";
          this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
          resources.ApplyResources(this.recentFilesList, "recentFilesList");
          this.recentFilesList.BackColor = Color.Transparent;
          this.recentFilesList.Cursor = Cursors.Hand;
          this.recentFilesList.ForeColor = Color.FromArgb(190, 11, 61, 120);
          this.recentFilesList.Name = "recentFilesList";
          this.sampleFilesList.BackColor = Color.Transparent;
          this.sampleFilesList.Cursor = Cursors.Hand;
          this.sampleFilesList.ForeColor = Color.FromArgb(190, 11, 61, 120);
          resources.ApplyResources(this.sampleFilesList, "sampleFilesList");
          this.sampleFilesList.Name = "sampleFilesList";
          resources.ApplyResources(this.rssView, "rssView");
          this.rssView.BackColor = Color.Transparent;
          this.rssView.Cursor = Cursors.Hand;
          this.rssView.ForeColor = Color.FromArgb(190, 11, 61, 120);
          this.rssView.Name = "rssView";
          this.AutoScaleMode = AutoScaleMode.None;
          this.BackColor = Color.FromArgb(138, 186, 242);
          resources.ApplyResources(this, "$this");
          this.Controls.Add(this.rssView);
          this.Controls.Add(this.sampleFilesList);
          this.Controls.Add(this.recentFilesList);
          this.Controls.Add(this.btnHelp);
          this.Controls.Add(this.btnDownload);
          this.Controls.Add(this.btnOpen);
          this.Name = "DataWelcome";
          this.ResumeLayout(false);
        }

        #endregion component designer generated code

        public enum MessageType
        {
            FileLoading,
            Welcome
        }

        /// <summary>
        /// Signature for CommandClicked, carrying either a fixed button command or a clicked list
        /// entry's link.
        /// </summary>
        public delegate void CommandClickedDelegate(string commandType);
    }
}
