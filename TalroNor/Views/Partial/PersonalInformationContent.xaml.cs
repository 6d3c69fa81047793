/*
 * Passes edits made in the personal-information form to the bound ProfileViewModel. Text-entry
 * property changes run its data-changed command when CanExecute allows, and exceptions go to
 * AnalyticsSender.SendException instead of escaping the handler. Date changes ask the view model
 * to update its personal-info status.
 */
using TalroNor.Controls;
using TalroNor.Helpers;
using TalroNor.ViewModels;
using System;
using Xamarin.Forms;
using TextResources = TalroNor.Resources.TextResources;

namespace TalroNor.Views.Partial 
{
    public partial class PersonalInformationContent : ContentView
	{
		public PersonalInformationContent ()
		{
			InitializeComponent ();
		}

		private void TextEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				DoOnPropertyChanged(sender,e);
			}
			catch (Exception ex)
			{
				AnalyticsSender.SendException(ex);
			}
		}

		void OnDateChanged(object sender, DateChangedEventArgs e)
		{
			// With any other binding context, the date change is ignored.
			if (this.BindingContext is ProfileViewModel profileVM )
			{ 
				profileVM?.UpdatePersonalInfoStatus();
			}
		}

		void DoOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (BindingContext is ProfileViewModel profileVM && profileVM.ProfileDataChangedCommand.CanExecute())
			{
				profileVM.ProfileDataChangedCommand.Execute();
			}
		}
	}
}
