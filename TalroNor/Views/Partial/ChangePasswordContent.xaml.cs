/*
 * Popup page that forwards its view model's password-changed event as OnSuccess and its cancel
 * click as OnCancel, with itself as sender.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using TalroNor.ViewModels.Controls;
using Xamarin.Forms.Xaml;
using System;
using TalroNor.ViewModels;

namespace TalroNor.Views.Partial
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePasswordContent : PopupPage
	{
		public event EventHandler OnSuccess;
		public event EventHandler OnCancel;

		public ChangePasswordContent ()
		{
			InitializeComponent ();
			// Checked once, right after InitializeComponent; if the context is null or another
			// type then, OnSuccess is never raised.
			if (this.BindingContext is ProfileChangePasswordViewModel vm) {
				vm.OnPasswordChanged += (s, e) => OnSuccess?.Invoke(this, e);
			}
		}

		private void Cancel_Clicked (object sender, EventArgs e)
		{
			OnCancel?.Invoke (this, EventArgs.Empty);
		}
	}
}
