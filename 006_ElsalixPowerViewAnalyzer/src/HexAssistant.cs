/*
 * Opens a binary capture file the user picks and shows it as a hex dump in a rich text box. Each
 * row gives an offset, sixteen printable-or-dot characters and the sixteen byte values in hex. The
 * whole file is loaded into a BinaryQueue, which the open handler then drains byte by byte.
 * Whenever the queue starts with one of the bracketed marker strings, the current partial row is
 * flushed, the marker is written on its own line, its bytes are skipped and the row offset
 * restarts at zero. The finished text is wrapped in a single RTF paragraph and assigned to the
 * box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Reporting;
using DW.RtfWriter;

namespace Elsalix.PowerView.Analyzer
{
    public class HexAssistant : Form
    {
        private bool InitSuccess;
        /// <summary>
        /// Marker texts recognised in the byte stream; they are checked in list order and the first
        /// match wins.
        /// </summary>
        private readonly List<string> _messages; 

        public HexAssistant()
        {
            InitializeComponent();
            _messages = new List<string>
                {
                    "[RECEIVING]",
                    "[SENDING]",
                    "[CLEARING]"
                };
        }

        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Maps one byte to display text: 0x20 through 0x7F become that character and every other
        /// value becomes a dot, so 0x41 gives "A" and 0x0A gives ".".
        /// </summary>
        private static string getAscii(byte buffer)
        {
            if (buffer > 0x1F && buffer <= 0x7F)
            {
                return ((char) buffer).ToString();
            }
            return ".";
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Cleared first so that a cancelled or failed open leaves no earlier success flag for
            // the rendering check below.
            InitSuccess = false;
            BinaryQueue queue = null;

            var oDialog = new OpenFileDialog();
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (System.IO.Directory.Exists(path + "\\Elsalix\\PowerView\\Bin"))
            {
                path += "\\Elsalix\\PowerView\\Bin";
            }
            oDialog.InitialDirectory = path + "\\Elsalix\\Bin";

            oDialog.Filter = "Binary Files (*.bin)|*.bin|" +
                "Temporary Files (*.tmp)|*.tmp|" +
                    "All Files (*.*)|*.*";

            if (oDialog.ShowDialog(this) == DialogResult.OK)
            {
                var fileName = oDialog.FileName;
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.FileStream fs = null;
                    System.IO.BinaryReader binReader = null;
                    try
                    {

                        fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        binReader = new System.IO.BinaryReader(fs);

                        InitSuccess = true;

                        // Reads the entire file in one call, so the queue holds every byte before
                        // rendering starts.
                        queue = new BinaryQueue(binReader.ReadBytes((int)fs.Length));
                    }
                    catch (Exception ex)
                    {
                        Log.WriteException(this, "Failed when opening file: " + fileName, ex);
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        if (fs != null)
                            fs.Close();
                        if (binReader != null)
                            binReader.Close();
                    }
                }
                else
                {
                    const string error = "File does not exist";
                    Log.WriteLine(this, error);
                    MessageBox.Show(error);
                    return;
                }
            }

            // Also reached when the dialog is cancelled or the read threw; in both cases no queue
            // exists and the box keeps its previous contents.
            if (queue == null)
                return;

            var doc = new RtfDocument(PaperSize.A4, PaperOrientation.Portrait, Lcid.English,
                                         new DefaultRtfParagraphStyles());
            RtfParagraph par = null;
            string buffer = null;

            try
            {
                Cursor = Cursors.WaitCursor;
                var totalBytes = queue.Length;
                if (InitSuccess && totalBytes > 0)
                {
                    // The box is hidden and its layout suspended while the dump is built; both are
                    // restored only when a paragraph was produced below.
                    richTextBox1.Visible = false;
                    richTextBox1.SuspendLayout();
                    richTextBox1.Text = "";

                    var line = new System.Text.StringBuilder();
                    var ascii = new System.Text.StringBuilder();

                    var sb = new System.Text.StringBuilder();

                    // i counts bytes in the current segment, not in the file; it returns to zero
                    // after each marker, so printed offsets are relative to the last marker.
                    var i = 0;
                    while (queue.Length > 0)
                    {
                        bool found = false;
                        foreach (var message in _messages)
                        {
                            if (queue.StartsWith(message))
                            {
                                found = true;

                                // Flushes the partial row before writing the marker; for example,
                                // i = 5 pads the ASCII column with 11 spaces and prints offset
                                // (5/16)*16 = 0.
                                if (i>0)
                                {
                                    // Padding keeps the hex column starting at the same position
                                    // as in full rows.
                                    if (i%16 != 0)
                                        // add extra spaces for correct ascii alignment
                                        for (int j = 0; j < (16 - (i%16)); j++)
                                        {
                                            ascii.Append(" ");
                                        }

                                    sb.AppendFormat("  {0:X8}   ", ((i/16)*16));
                                    sb.Append(ascii);
                                    sb.Append("    ");
                                    sb.Append(line);
                                    sb.AppendLine();

                                    line.Length = 0;
                                    ascii.Length = 0;
                                    i = 0;
                                }

                                // no decoding, just skip
                                sb.AppendLine();
                                sb.AppendLine(message);
                                // The marker is consumed without being dumped as hex, and the loop
                                // then checks the new front of the queue for another marker.
                                queue.Skip(message.Length);

                                break;
                            }
                        }

                        if (found)
                            continue;

                        byte buff = 0;
                        // When nothing can be dequeued the loop ends, and the trailing partial row
                        // is still flushed below.
                        if (!queue.TryToDequeue(ref buff))
                            break;

                        if (buff > 0x1F && buff <= 0x7F)
                        {
                            ascii.Append(((char)buff).ToString());
                        }
                        else
                        {
                            ascii.Append(".");
                        }

                        line.AppendFormat(" {0:X2}", buff);

                        // A row is complete after its sixteenth byte, and i - 15 is the offset of
                        // that row's first byte; for example, i = 31 gives 16.
                        if (i % 16 == 15)
                        {
                            sb.AppendFormat("  {0:X8}   ", ((i - 16) + 1));
                            sb.Append(ascii);
                            sb.Append("    ");
                            sb.Append(line);
                            sb.AppendLine();

                            line.Length = 0;
                            ascii.Length = 0;
                        }

                        // Progress is refreshed every 512 bytes of a segment (i = 0, 512, 1024…)
                        // as the share of the file already consumed, so 1000 bytes total with 400
                        // left gives 60. DoEvents lets the form repaint during the long loop.
                        if (i % (256 * 2) == 0)
                        {
                            progressBar.Value =
                                (int)(((float)(totalBytes - queue.Length)/(float)totalBytes)*100f);
                            progressBar.Refresh();
                            Application.DoEvents();
                        }

                        i++;
                    }

                    // Flushes the last partial row the same way as before a marker; a full last
                    // row was already written when i % 16 was 15.
                    if (i % 16 != 0)
                    {
                        // add extra spaces for correct ascii alignment
                        for (int j = 0; j < (16 - (i % 16)); j++)
                        {
                            ascii.Append(" ");
                        }

                        sb.AppendFormat("  {0:X8}   ", ((i / 16) * 16));
                        sb.Append(ascii);
                        sb.Append("    ");
                        sb.Append(line);
                        sb.AppendLine();
                    }

                    buffer = sb.ToString();
                    // Courier New is monospaced, so the fixed-width columns built above line up in
                    // the box.
                    par = doc.AddParagraph(buffer, "Courier New", 9.75f, FontStyleFlag.Normal, Color.Black);
                }

                if (par!=null)
                {
                    this.richTextBox1.Visible = true;
                    this.richTextBox1.Refresh();
                    // Assigning Rtf replaces the whole contents of the box with the generated
                    // document.
                    this.richTextBox1.Rtf = doc.ToRtf();
                    this.richTextBox1.ResumeLayout();
                }
            }
            finally
            {
                
                // Restores the normal cursor even if rendering throws.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Standard designer dispose: releases the components container, then lets the base Form
        /// dispose its controls.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HexAssistant));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // HexAssistant
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.progressBar);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "HexAssistant";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components;
        private RichTextBox richTextBox1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        /// <summary>
        /// Shows the percentage of the current file already rendered, written by the open handler.
        /// </summary>
        private ProgressBar progressBar;
    }
}
