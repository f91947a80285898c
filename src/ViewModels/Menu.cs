/*
 * A menu entry: its caption, its icon and the page type to create.
 */
using System;

using Xamarin.Forms;

namespace Lansavan.Core.ViewModels
{
	public class Menu
	{
		public string Option { get; set; }
		public Type Tipo { get; set; }
		public ImageSource Image { get; set; }
	}
}
