using TalroNor.AppCore.Abstractions;
using TalroNor.ViewModels.Base;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace TalroNor.Validations
{
    /// <summary>
    /// A value that re-runs its rules each time Value changes and keeps the failing messages and
    /// codes for the screen. T must be IComparable so rules can compare values.
    /// </summary>
    public class ValidatableObject<T> : ExtendedBindableBase, IValidity where T : IComparable
    {

        readonly ObservableCollection<IValidationRule<T>> _validations;
        public ObservableCollection<IValidationRule<T>> Validations
        {
            get
            {
                return _validations;
            }
        }


        readonly List<ICheckAgainstRule<T>> _checkAgainst;
        public List<ICheckAgainstRule<T>> CheckAgainstRules
        {
            get
            {
                return _checkAgainst;
            }
        }


        readonly List<string> _errors;
        public List<string> Errors
        {
            get
            {
                return _errors;
            }
        }



        readonly List<string> _errorCodes;
        public List<string> ErrorCodes
        {
            get
            {
                return _errorCodes;
            }
        }


        T _value;
        public event EventHandler<EventArgs> ValueChanged;

        public T Value
        {
            get { return this._value; }
            set { SetProperty(ref _value, value, nameof(Value)); }
        }

        bool _isLocked;
        public bool IsLocked
        {
            get
            {
                return this._isLocked;
            }
            set
            {
                SetProperty(ref this._isLocked, value, nameof(IsLocked));

            }
        }

        public bool IsEmpty
        {
            get
            {
                bool e = true;

                // Null and a zero-length string count as empty; any other non-null value counts as
                // filled.
                if (Value != null)
                    if (Value is String)
                        e = (Value as string).Length == 0;
                    else
                        e = false;

                return e;
            }
        }
        /// <summary>
        /// Starts as "TT" to match the constructor, which sets _isValid to true.
        /// </summary>
        private string _isValidAndEmpty = "TT";
        /// <summary>
        /// Is this entity valid and empty?
        /// Possible combinations and what they mean:
        /// TT = Valid, Empty - Base State
        /// TF = Valid,  Not empty  The PERFECT valid state which we want the control to be in.
        /// 
        /// FT = InValid, Empty - The user has blanked out the control. We want to load up the validations texts and push them out to the Entity control in a state of NON valid.If the user is Empty, have to alert them that this control is required.
        /// 
        /// FF  = InValid, NOT empty   - The user has put someting in a control which has a problem. For More details we  push validation text out to the Entity control.
        /// 
        /// </summary>
        public string IsValidAndEmpty
        {
            get
            {
                return _isValidAndEmpty;
            }
            set
            {
                // The state is rebuilt from _isValid and the current value, so the assigned string
                // is ignored. A non-string value counts as empty here, unlike IsEmpty.
                var isEmpty = string.IsNullOrEmpty((_value as string));

                if ((_isValid == true) & (isEmpty == true))
                    _isValidAndEmpty = "TT";

                if ((_isValid == true) & (isEmpty == false))
                    _isValidAndEmpty = "TF";

                if ((_isValid == false) & (isEmpty == true))
                    _isValidAndEmpty = "FT";

                if ((_isValid == false) & (isEmpty == false))
                    _isValidAndEmpty = "FF";

                RaisePropertyChanged(() => IsValidAndEmpty);
            }
        }


        bool _isValid;
        public bool IsValid
        {
            get
            {
                return this._isValid;
            }
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return Errors.FirstOrDefault();
            }
        }

        public ValidatableObject() : this(default(T))
        {

        }
        public ValidatableObject(T value)
        {
            _value = value;
            _isLocked = false;
            _isValid = true;
            _errors = new List<string>();
            _errorCodes = new List<string>();
            _validations = new ObservableCollection<IValidationRule<T>>();
            _checkAgainst = new List<ICheckAgainstRule<T>>();
            Validations.CollectionChanged += OnValidationsCollectionChanged;
        }
        /// <summary>
        /// Only a change to Value triggers validation, and ValueChanged is raised after the new
        /// error state is set, so listeners see it up to date.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == "Value")
            {
                Validate();
                this.ValueChanged?.Invoke(this, new EventArgs());
            }
        }


        /// <summary>
        /// A field linked through IsEqualToReference re-checks this one when its own value changes.
        /// Handlers are removed for dropped rules so a removed rule stops causing re-checks.
        /// </summary>
        protected virtual void OnValidationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (IValidationRule<T> item in e.OldItems)
                {
                    //UnSubscribe to IsEqualToReference.ValueChanged
                    if (item is IsEqualToReference<T>)
                    {
                        IsEqualToReference<T> eqref = (IsEqualToReference<T>)item;
                        if (eqref.Reference is ValidatableObject<T>)
                            ((ValidatableObject<T>)eqref.Reference).ValueChanged -= OnValueReferenceChanged;
                    }
                }
            if (e.NewItems != null)
                foreach (IValidationRule<T> item in e.NewItems)
                {
                    //Subscribe to IsEqualToReference.ValueChanged
                    if (item is IsEqualToReference<T>)
                    {
                        IsEqualToReference<T> eqref = (IsEqualToReference<T>)item;
                        if (eqref.Reference is ValidatableObject<T>)
                            ((ValidatableObject<T>)eqref.Reference).ValueChanged += OnValueReferenceChanged;
                    }
                }
        }

        /// <summary>
        /// Skipped while this field is empty, so a field the user has not filled shows no error
        /// just because the linked field changed.
        /// </summary>
        protected virtual void OnValueReferenceChanged(object sender, EventArgs e)
        {
            if (!IsEmpty)
                Validate();
        }

        public bool Validate(bool keepState = true)
        {
            // The query is lazy and is run again by Count and by each Select below, so every Check
            // call runs up to three times.
            var validations = _validations.Where(v => !v.Check(Value)).Select(v => v);

            var isValid = validations.Count() == 0;
            // With keepState false only the result is returned; errors, codes and IsValid stay as
            // they were.
            if (keepState)
            {
                SetErrorCodes(validations.Select(i => i.UIID));
                SetErrors(validations.Select(i => i.ValidationMessage));
                // IsValid has to be set before IsValidAndEmpty, whose setter reads _isValid.
                IsValid = isValid;

                //This assures we do not cause the IsValidAndEmpty state NOT to change!  Critical, as it can cause us to not update forms correctly!
                IsValidAndEmpty = "";
            }

            return isValid;
        }


        /// <summary>
        /// Same as Validate but runs the two-value rules against the given value, and replaces the
        /// errors with only these results.
        /// </summary>
        public bool CheckAgainst(T against, bool keepState = true)
        {
            var validations = _checkAgainst.Where(v => !v.Check(Value, against)).Select(v => v);

            var isValid = validations.Count() == 0;
            if (keepState)
            {
                SetErrorCodes(validations.Select(i => i.UIID));
                SetErrors(validations.Select(i => i.ValidationMessage));
                IsValid = isValid;

                //This assures we do not cause the IsValidAndEmpty state NOT to change!  Critical, as it can cause us to not update forms correctly!
                IsValidAndEmpty = "";
            }

            return isValid;
        }

        public void SetErrors(IEnumerable<string> errors)
        {
            Errors.Clear();
            Errors.AddRange(errors);
            RaisePropertyChanged(() => Errors);
            RaisePropertyChanged(() => ErrorMessage);
        }

        /// <summary>
        /// No change notice is raised for ErrorCodes, so bindings on it do not refresh by
        /// themselves.
        /// </summary>
        public void SetErrorCodes(IEnumerable<string> codes)
        {
            ErrorCodes.Clear();
            ErrorCodes.AddRange(codes);
        }
    }

}
