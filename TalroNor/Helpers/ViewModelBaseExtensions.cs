/*
 * Derives a screen name by removing "ViewModel" from the runtime type name, so "LoginViewModel"
 * becomes "Login".
 */
using System;
using TalroNor.ViewModels;

namespace TalroNor.Helpers
{
    internal static class ViewModelBaseExtensions
    {
        public static string GetScreenName(this ViewModelBase viewmodel)
        {
            return viewmodel.GetType().Name.Replace("ViewModel", "");
        }        
    }
}
