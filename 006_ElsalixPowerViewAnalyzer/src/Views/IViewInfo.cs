/*
 * Exposes display text and raises property-change notifications.
 */
using System.ComponentModel;

namespace Elsalix.PowerView.Analyzer.Views
{
	public interface IViewInfo : INotifyPropertyChanged
	{
		string Text { get; }
	}
}
