/*
 * Raises PropertyChanged for a named property when setters call Notify; does nothing without
 * subscribers.
 */
using System.ComponentModel;

namespace Lansavan.Core.ViewModels
{
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void Notify(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
