// Stand-in for Prism.Core's DelegateCommand, DelegateCommand<T> and their property observers (Prism.Commands).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null) return;
            if (_context != null && _context != SynchronizationContext.Current)
                _context.Post(_ => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);
        void ICommand.Execute(object parameter) => Execute(parameter);
        protected abstract bool CanExecute(object parameter);
        protected abstract void Execute(object parameter);

        // The observer lives as long as the observed object holds its handler.
        protected void Observe(LambdaExpression expression)
        {
            var path = new List<MemberExpression>();
            for (var m = expression.Body as MemberExpression; m != null; m = m.Expression as MemberExpression) path.Insert(0, m);
            if ((path[0].Expression as ConstantExpression)?.Value is INotifyPropertyChanged owner)
                new PropertyObserver(owner, path, 0, RaiseCanExecuteChanged);
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private Func<bool> _canExecute;

        public DelegateCommand(Action execute) : this(execute, () => true) { }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public void Execute() => _execute();
        public bool CanExecute() => _canExecute();
        protected override void Execute(object parameter) => Execute();
        protected override bool CanExecute(object parameter) => CanExecute();

        /// <summary>
        /// Observing the same expression twice here just adds a second observer, so
        /// CanExecuteChanged fires twice for each change; Prism throws an ArgumentException for an
        /// expression it already observes.
        /// </summary>
        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecute = canExecuteExpression.Compile();
            Observe(canExecuteExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, _ => true) { }

        /// <summary>
        /// Any T is accepted here; Prism's DelegateCommand&lt;T&gt; throws an InvalidCastException
        /// in its constructor when T is a value type that is not Nullable.
        /// </summary>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public void Execute(T parameter) => _execute(parameter);
        public bool CanExecute(T parameter) => _canExecute(parameter);
        protected override void Execute(object parameter) => Execute(Cast(parameter));
        protected override bool CanExecute(object parameter) => CanExecute(Cast(parameter));

        private static T Cast(object parameter) => parameter == null ? default : (T)parameter;

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var compiled = canExecuteExpression.Compile();
            _canExecute = _ => compiled();
            Observe(canExecuteExpression);
            return this;
        }
    }

    /// <summary>
    /// Watches every property along a member path such as () => Password.IsValid and calls back
    /// when any of them changes; re-subscribes inner objects when an outer property is replaced.
    /// </summary>
    internal class PropertyObserver
    {
        private readonly INotifyPropertyChanged _source;
        private readonly List<MemberExpression> _path;
        private readonly int _index;
        private readonly Action _onChanged;
        private PropertyObserver _child;

        public PropertyObserver(INotifyPropertyChanged source, List<MemberExpression> path, int index, Action onChanged)
        {
            _source = source; _path = path; _index = index; _onChanged = onChanged;
            _source.PropertyChanged += OnPropertyChanged;
            Attach();
        }

        private string Name => _path[_index].Member.Name;

        private void Attach()
        {
            _child?.Detach();
            _child = null;
            if (_index + 1 >= _path.Count) return;
            var value = ((PropertyInfo)_path[_index].Member).GetValue(_source);
            if (value is INotifyPropertyChanged npc) _child = new PropertyObserver(npc, _path, _index + 1, _onChanged);
        }

        private void Detach()
        {
            _source.PropertyChanged -= OnPropertyChanged;
            _child?.Detach();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != Name) return;
            Attach();
            _onChanged();
        }
    }
}
