/*
 * Adds links to the scrollable list. Subclasses map a row index to a link string, and a row counts
 * as clickable only when that string is non-empty. A click raises LinkClicked with the link, then
 * the base ItemClicked event.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

namespace Elsalix.PowerView.Analyzer
{
	internal class ScrollableLinkList : ScrollableListView
	{

		public class LinkClickedEventArgs : EventArgs
		{
			private readonly string _link;

			public string Link
			{
				get { return _link; }
			}

			public LinkClickedEventArgs(string link)
			{
				_link = link;
			}
		}

		protected virtual string GetLink(int index) { return null; }

		protected override bool IsClickable(int hoveredItem)
		{
			return !string.IsNullOrEmpty(GetLink(hoveredItem));
		}

		protected override void OnItemClicked(int index)
		{
			string link = GetLink(index);
			// Only a null link suppresses LinkClicked; the base click handling runs either way.
			if (link != null)
			{
				OnLinkClicked(link);
			}

			base.OnItemClicked(index);
		}

		[DebuggerStepThrough]
		protected virtual void OnLinkClicked(string link)
		{
			// Copying the delegate to a local means an unsubscribe between the null check and the
			// call cannot leave a null delegate to invoke.
			EventHandler<LinkClickedEventArgs> clicked = LinkClicked;
			if (clicked != null)
			{
				clicked(this, new LinkClickedEventArgs(link));
			}
		}

		/// <summary>
		/// Raised when link clicked.
		/// </summary>
		[Description("Raised when link clicked.")]
		public event EventHandler<LinkClickedEventArgs> LinkClicked;
	}
}
