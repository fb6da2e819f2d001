/*
 * Connects the generic clipboard menu to one text box wrapper, running cut, copy, paste and delete
 * as commands through the command manager. The provider follows the control's visibility through
 * its VisibleChanged event and unhooks itself when the control is disposed. Each accepted command
 * is wrapped by a MenuItemClicking event before it runs and a MenuItemClicked event after it.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView.Controls.CommonCommands;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
	internal class TextBoxClipboardMenuProvider : BasicClipboardMenuProvider
	{
		private IEditableControlWrapper _textBox;
		private ICommandManager _commandManager;
		/// <summary>
		/// Raised just before a command runs; it carries the command type.
		/// </summary>
		public event EventHandler<ClipboardItemsEventArgs> MenuItemClicking;
		/// <summary>
		/// Raised after a command runs, even when the command throws.
		/// </summary>
		public event EventHandler<ClipboardItemsEventArgs> MenuItemClicked;
		private bool _visible = true;

		public TextBoxClipboardMenuProvider(ICommandManager commandManager, IEditableControlWrapper textBox)
		{
			_commandManager = commandManager;
			_textBox = textBox;

			// Visibility is recorded here and updated whenever it changes.
			_visible = textBox.Control.Visible;

			AttachHandlers(textBox.Control);
		}

		private void AttachHandlers(Control textBox)
		{
			// Visibility changes update the stored flag; disposal detaches both handlers.
			textBox.VisibleChanged += textBox_VisibleChanged;
			textBox.Disposed += textBox_Disposed;
		}

		private void DetachHandlers(Control textBox)
		{
			textBox.VisibleChanged -= textBox_VisibleChanged;
			textBox.Disposed -= textBox_Disposed;
		}

		private void textBox_Disposed(Object sender, EventArgs e)
		{
			// Handlers are removed from the wrapped control, so the control no longer holds a
			// reference to this provider.
			DetachHandlers(_textBox.Control);
		}

		private void textBox_VisibleChanged(Object sender, EventArgs e)
		{
			_visible = _textBox.Control.Visible;
		}

		protected override ClipboardCommandType ItemsToEnable
		{
			// All clipboard commands are offered as enabled, whatever the text box holds.
			get { return ClipboardCommandType.All; }
		}

		protected override void MenuClicked(ClipboardCommandType typeOfClickedItem)
		{
			// A text box that is hidden or has been disposed ignores every
			// command, and neither event is raised.
			if (!_visible || _textBox.Control.IsDisposed)
				return;

			try
			{
				// If a MenuItemClicking handler throws, the command is skipped, but
				// MenuItemClicked is still raised by the finally block.
				OnMenuItemClicking(typeOfClickedItem);

				// A command type other than these four runs nothing, but both events are still
				// raised.
				switch (typeOfClickedItem)
				{
					case ClipboardCommandType.Cut:
						{
							_commandManager.Execute(new TextBoxCutCommand(_textBox));
							break;
						}
					case ClipboardCommandType.Copy:
						{
							_commandManager.Execute(new TextBoxCopyCommand(_textBox));
							break;
						}
					case ClipboardCommandType.Paste:
						{
							_commandManager.Execute(new TextBoxPasteCommand(_textBox));
							break;
						}
					case ClipboardCommandType.Delete:
						{
							_commandManager.Execute(new TextBoxDeleteCommand(_textBox));
							break;
						}
				}
			}
			finally
			{
				OnMenuItemClicked(typeOfClickedItem);
			}
		}

		protected void OnMenuItemClicking(ClipboardCommandType itemtype)
		{
			// The handler is copied to a local first, so a listener that unsubscribes between the
			// null check and the call cannot cause a null invocation.
			var handler = MenuItemClicking;
			if (handler != null) handler(this, new ClipboardItemsEventArgs(itemtype));
		}

		protected void OnMenuItemClicked(ClipboardCommandType itemtype)
		{
			var handler = MenuItemClicked;
			if (handler != null) handler(this, new ClipboardItemsEventArgs(itemtype));
		}
	}

	/// <summary>
	/// Event data that tells listeners which clipboard command was clicked.
	/// </summary>
	public class ClipboardItemsEventArgs : EventArgs
	{
		private readonly ClipboardCommandType _commandType;

		public ClipboardCommandType Command
		{
			get { return _commandType; }
		}

		public ClipboardItemsEventArgs(ClipboardCommandType commandType)
		{
			_commandType = commandType;
		}
	}
}
