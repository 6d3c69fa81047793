// Stand-in for Prism.Forms' view-model location (Prism.Mvvm): by registration, else by convention
// Views.X -> ViewModels.XViewModel (Views.XView -> ViewModels.XViewModel) in the view's assembly.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>
    /// Only a view model type can be registered for a view here; the library also lets a factory be
    /// registered for each view.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> Registrations = new Dictionary<string, Type>();
        private static Func<object, Type, object> _factory = (view, type) => Activator.CreateInstance(type);

        public static void SetDefaultViewModelFactory(Func<object, Type, object> factory) => _factory = factory;
        public static void Register(string viewTypeName, Type viewModelType) => Registrations[viewTypeName] = viewModelType;
        public static void Register<TView, TViewModel>() => Register(typeof(TView).ToString(), typeof(TViewModel));

        public static Type GetViewModelType(Type viewType)
        {
            if (Registrations.TryGetValue(viewType.ToString(), out var registered)) return registered;
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
        {
            var type = GetViewModelType(view.GetType());
            if (type != null) setDataContext(view, _factory(view, type));
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool?)newValue == true)
                        ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (v, vm) => ((BindableObject)v).BindingContext = vm);
                });

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);
        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);
    }
}
