/*
 * Supplies two commands that open external web pages through Device.OpenUri.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Lansavan.Core.ViewModels
{
	public class ConfiguracaoViewModel : ViewModelBase
	{
		public ICommand FacebookCommand
		{
			get
			{
				// Each read of the property builds a new Command.
				return new Command(() => Device.OpenUri(new Uri("https://www.facebook.com/vendorsoft/?fref=ts")));
			}
		}

		public ICommand SiteCommand
		{
			get
			{
				return new Command(() => Device.OpenUri(new Uri("http://www.vendor.example/")));
			}
		}
	}
}
