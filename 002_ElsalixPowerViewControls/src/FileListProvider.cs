/*
 * Two file list providers: one hands back the sequence given to its constructor as-is, without
 * copying, and the other yields nothing. The Empty property returns one shared empty instance, and
 * each class has a protected method that raises FileListChanged when handlers are attached.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Controls {
	public class FileListProvider : IFileListProvider {
		private IEnumerable<string> _fileList;

		public static DummyListProvider Empty {
			get {
				return _empty;
			}
		}
		private static readonly DummyListProvider _empty = new DummyListProvider();

		public IEnumerable<string> GetFileList() {
			return _fileList;
		}

		public event EventHandler FileListChanged;

		protected void OnFileListChanged() {
			if (this.FileListChanged != null)
				this.FileListChanged(this, EventArgs.Empty);
		}

		public FileListProvider(IEnumerable<string> fileList) {
			_fileList = fileList;
		}
	}

	public class DummyListProvider : IFileListProvider {

		public IEnumerable<string> GetFileList() {
			yield break;
		}

		public event EventHandler FileListChanged;

		protected void OnFileListChanged() {
			if (this.FileListChanged != null)
				this.FileListChanged(this, EventArgs.Empty);
		}
	}
}
