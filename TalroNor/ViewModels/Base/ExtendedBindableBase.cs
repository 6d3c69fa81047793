using System;
using System.Linq.Expressions;
using Prism.Mvvm;

namespace TalroNor.ViewModels.Base
{
    /// <summary>
    /// BindableBase that can also raise PropertyChanged from a property expression, e.g.
    /// RaisePropertyChanged(() => IsValid).
    /// </summary>
    public abstract class ExtendedBindableBase : BindableBase
    {
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}
