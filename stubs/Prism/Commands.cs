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
        private readonly List<PropertyObserver> _observers = new List<PropertyObserver>();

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

        protected void Observe(LambdaExpression expression)
            => _observers.Add(new PropertyObserver(expression.Body, RaiseCanExecuteChanged));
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

        public DelegateCommand<T> ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var compiled = canExecuteExpression.Compile();
            _canExecute = _ => compiled();
            Observe(canExecuteExpression);
            return this;
        }
    }

    /// <summary>
    /// Watches every property along a member path such as () => Password.IsValid (or the
    /// properties a boolean expression reads) and calls back when any of them changes;
    /// re-subscribes inner objects when an outer property is replaced.
    /// </summary>
    internal class PropertyObserver
    {
        private readonly Action _onChanged;
        private readonly List<Node> _roots = new List<Node>();

        public PropertyObserver(Expression body, Action onChanged)
        {
            _onChanged = onChanged;
            Collect(body);
        }

        private void Collect(Expression expression)
        {
            switch (expression)
            {
                case MemberExpression member when member.Member is PropertyInfo:
                    var path = new List<MemberExpression>();
                    Expression current = member;
                    while (current is MemberExpression m && m.Member is PropertyInfo) { path.Insert(0, m); current = m.Expression; }
                    var owner = Evaluate(current);
                    if (owner is INotifyPropertyChanged npc) _roots.Add(new Node(npc, path, 0, _onChanged));
                    break;
                case MemberExpression field:
                    break;
                case UnaryExpression unary: Collect(unary.Operand); break;
                case BinaryExpression binary: Collect(binary.Left); Collect(binary.Right); break;
                case MethodCallExpression call:
                    if (call.Object != null) Collect(call.Object);
                    foreach (var a in call.Arguments) Collect(a);
                    break;
                case ConditionalExpression c: Collect(c.Test); Collect(c.IfTrue); Collect(c.IfFalse); break;
            }
        }

        private static object Evaluate(Expression expression)
        {
            switch (expression)
            {
                case null: return null;
                case ConstantExpression c: return c.Value;
                case MemberExpression m when m.Member is FieldInfo f: return f.GetValue(Evaluate(m.Expression));
                default: return Expression.Lambda(expression).Compile().DynamicInvoke();
            }
        }

        private class Node
        {
            private readonly INotifyPropertyChanged _source;
            private readonly List<MemberExpression> _path;
            private readonly int _index;
            private readonly Action _onChanged;
            private Node _child;

            public Node(INotifyPropertyChanged source, List<MemberExpression> path, int index, Action onChanged)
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
                if (value is INotifyPropertyChanged npc) _child = new Node(npc, _path, _index + 1, _onChanged);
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
}
