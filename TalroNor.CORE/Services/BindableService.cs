using Prism.Mvvm;

namespace TalroNor.CORE.Services
{
    /// <summary>
    /// Base of the services that hold bindable state (SetProperty, RaisePropertyChanged).
    /// </summary>
    public abstract class BindableService : BindableBase
    {
    }
}
