/*
 * Hosts a user-editable rich-text report in a RicherTextBox, named and ordered by the report
 * number given to the constructor. The view has its own command manager, and an undo manager binds
 * that command manager to the text box when the control is attached. After that, the undo manager
 * provides the clipboard commands. InitInternal creates the report generator that writes into the
 * inner RichTextBox. Update and Clear leave the content unchanged. Before closing, the view asks
 * whether to save unsaved edits.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DW.RtfWriter;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Controls.CommonCommands;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
  public class ReportView : View
  {
    private RicherTextBox _richTextBox;
    private RichTextBoxUndoManager _richTextUndoManager;
    
    private string _name = string.Empty;
    private int _sortOrder = 32000;
    
    private RichReportGenerator _reportGenerator;
    private readonly ICommandManager _commandManager;

    public ReportView(int number)
    {
      _name = Localization.GetReportName(number);
      // Report 3 gets order 32003, so reports follow each other by number.
      _sortOrder += number; // after 32000;

      _commandManager = new CommandManager();

      _richTextBox = new RicherTextBox();
      _richTextBox.Dock = DockStyle.Fill;
      // Starts from an empty document generated by RtfWriter, so the box holds valid RTF from the
      // start.
      _richTextBox.Rtf = new RtfDocument().ToRtf();
      _richTextBox.WordWrap = false;
    }

    public override Control Control
    {
      get { return _richTextBox; }
    }

    public System.Windows.Forms.RichTextBox RichTextBox
    {
      get { return _richTextBox.RichTextBox; }
    }

    /// <summary>
    /// Rejects any other control with an ArgumentException. Otherwise it adopts the box and creates
    /// an undo manager tied to this view's own command manager.
    /// </summary>
    public override void SetSupportedGuiControl(Control control)
    {
      if (!(control is RicherTextBox))
        throw new ArgumentException("Control must be a rich text box");
      
      _richTextBox = (RicherTextBox)control;
      _richTextUndoManager = new RichTextBoxUndoManager(_commandManager, _richTextBox);
      
      AttachHandlers();
    }

    protected override void Dispose(bool disposing)
    {
      DetachHandlers();
      if (_richTextUndoManager != null)
        _richTextUndoManager.Dispose();
      base.Dispose(disposing);
    }

    private void AttachHandlers()
    {
    }

    private void DetachHandlers()
    {
    }

    public override bool IsDataSupported(DataNodeType dataNodeType)
    {
      return true;
    }

    public override Control GetDefaultGuiControl()
    {
      // Going through SetSupportedGuiControl ensures the undo manager exists, which
      // ClipboardMenuProvider relies on.
      SetSupportedGuiControl(_richTextBox);
      return _richTextBox;
    }

    public override bool IsRecordSupported(IDataNodeView recordDataNode)
    {
      return true;
    }

    public override bool ContainsData
    {
      get { return true; }
    }

    protected override void InitInternal()
    {
      // The generator targets the inner RichTextBox of the box that is current at initialization
      // time.
      _reportGenerator = new RichReportGenerator(_richTextBox.RichTextBox);
    }

    public override void Clear()
    {
    }

    public override bool CanDisplayMultipleNodes
    {
      get
      {
        return true;
      }
    }

    public override void Update(Presentation.IDataNodeView dataNode)
    {
    }

    public override string Text
    {
      get { return _name; }
    }

    public override string Name
    {
      get { return _name; }
    }

    public override int SortOrder
    {
      get { return _sortOrder; }
    }

    public override int FocusPriority
    {
      get { return 32000; }
    }

    public override IClipboardMenuProvider ClipboardMenuProvider
    {
      get 
      {
        // Valid only after SetSupportedGuiControl or GetDefaultGuiControl has created the undo
        // manager.
        return _richTextUndoManager.ClipboardMenuProvider; 
      }
    }

    public override ICommandManager CommandManager
    {
      get
      {
        return _commandManager;
      }
    }

    public override bool CanBeClosedIndividually
    {
      get { return true; }
    }

    public override bool CanCloseNow
    {
      get
      {
        // If the box is not dirty, closing is allowed without a prompt. If it is dirty, Cancel
        // keeps the report open, Yes returns the result of the save, and No discards the edits.
        if (_richTextBox.Dirty)
        {
          DialogResult dr = MessageBox.Show(Localization.GetAndFormat("ReportContainsUnsavedChanges", Text), Localization.GetString("DocumentModified"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
          if (dr == DialogResult.Cancel)
            return false;
          if (dr == DialogResult.Yes)
            return _richTextBox.SaveCurrentDocument();
        }
        return true;
      }
    }
  }
}
