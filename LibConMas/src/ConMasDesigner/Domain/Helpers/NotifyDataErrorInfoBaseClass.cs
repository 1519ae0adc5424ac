/*
 * Base for view models that keep per-property error messages and expose them through
 * INotifyDataErrorInfo. Validate checks a value against the DataAnnotations attributes of the
 * named property, stores or clears the messages, and raises ErrorsChanged so bound views refresh.
 * Callers can also set or append messages directly. They can then raise InputErrorEvent, which
 * carries the property's messages joined by new lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ConMasDesigner.Domain.Helpers
{
    public class InputErrorEventArgs : EventArgs
    {
        public string TargetName { get; set; }

        public string Message { get; set; }
    }


    public abstract class NotifyDataErrorInfoBaseClass : INotifyDataErrorInfo
    {
        /// <summary>
        /// A property can map to null, meaning it was checked and has no errors; GetErrors then
        /// returns null and HasErrors ignores that entry.
        /// </summary>
        private Dictionary<string, IEnumerable<string>> _errors = new Dictionary<string, IEnumerable<string>>();

        /// <summary>The property has found an error.</summary>
        public bool HasErrors
        {
            get
            {
                if (_errors.Count > 0)
                {
                    // Counts only entries with at least one message, so keys holding null or an
                    // empty sequence do not count.
                    return _errors.Values.Any(err => err != null && err.Any());
                }

                return false;
            }
        }

        /// <summary>Notification event occurs when the error check result is determined.</summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public event EventHandler<InputErrorEventArgs> InputErrorEvent;

        /// <summary>
        /// Set a message with an error
        /// </summary>
        /// <param name="propertyName">Name of the validation target property</param>
        /// <param name="messages">Error message</param>
        public void SetErrors(string propertyName, IEnumerable<string> messages)
        {
            // Stores the sequence as given, null included, and raises no ErrorsChanged.
            _errors[propertyName] = messages;
        }

        /// <summary>
        /// Set a message with an error
        /// </summary>
        /// <param name="propertyName">Name of the validation target property</param>
        /// <param name="message">Error message</param>
        public void SetError(string propertyName, string message)
        {
            _errors[propertyName] = new string[] { message };
        }

        /// <summary>
        /// Remove error message
        /// </summary>
        /// <param name="propertyName">Name of the validation target property</param>
        public void RemoveError(string propertyName)
        {
            _errors.Remove(propertyName);
        }

        /// <summary>
        /// Error message added
        /// </summary>
        /// <param name="propertyName">Name of the validation target property</param>
        /// <param name="messages">Error message</param>
        public void AddErrors(string propertyName, params string[] messages)
        {
            // A missing or null entry starts as an empty list so that Concat has something to
            // extend.
            if (!_errors.ContainsKey(propertyName) ||
                this._errors[propertyName] == null)
            {
                _errors[propertyName] = new List<string>();
            }

            // Concat chains onto the existing sequence, e.g. {"a"} followed by AddErrors(p, "b",
            // "c") yields a, b, c.
            _errors[propertyName] = _errors[propertyName].Concat(messages);
        }

        /// <summary>
        /// Without an argument the caller's member name is used, so a property setter reports
        /// itself.
        /// </summary>
        public void RaiseInputErrorEvent([CallerMemberName] string propertyName = "")
        {
            InputErrorEvent?.Invoke(this, new InputErrorEventArgs() 
            { 
                TargetName=propertyName,
                Message= string.Join(Environment.NewLine, GetErrorMessages(propertyName))
            });
        }

        /// <summary>
        /// Error message acquisition
        /// </summary>
        /// <remarks>
        /// Returns null when the property name is null or the property has no registered errors,
        /// otherwise the registered error messages.
        /// </remarks>
        /// <param name="propertyName">This is the name of the property. Acquire the error message in this item.</param>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName != null &&
                _errors.ContainsKey(propertyName))
            {
                return _errors[propertyName];
            }

            return null;
        }

        public IEnumerable<string> GetErrorMessages([CallerMemberName] string propertyName = "")
        {
            IEnumerable<string> errors = null;
            // An empty name gathers the messages of every property and treats null entries as
            // empty.
            if (string.IsNullOrEmpty(propertyName))
            {
                errors = _errors.SelectMany(entry => entry.Value ?? Enumerable.Empty<string>());
            }
            else
            {
                if (!_errors.ContainsKey(propertyName))
                {
                    // An unknown property yields one empty string, which this early return does
                    // not filter, so a raised event carries an empty Message.
                    return new string[] { string.Empty };
                }

                errors = _errors[propertyName] ?? Enumerable.Empty<string>();
            }

            // Drops blank and whitespace-only messages.
            return errors.Where(msg => !string.IsNullOrWhiteSpace(msg));
        }

        public void RaiseInputErrorEventResetErrors([CallerMemberName] string propertyName = "")
        {
            InputErrorEvent?.Invoke(this, new InputErrorEventArgs()
            {
                TargetName = propertyName,
                Message = string.Join(Environment.NewLine, GetErrorMessages(propertyName))
            });

            // The event is raised first so it still carries the messages; afterwards the property
            // maps to null and counts as error-free.
            SetErrors(propertyName, null);
        }

        /// <summary>Update error message
        /// 
        /// Check the attributes of the model and add them to the error stack.
        /// </summary>
        /// <param name="value">Value to be checked</param>
        /// <param name="propertyName">This is the name of the property. Update the error message in this item.</param>
        private void AddMessages(object value, [CallerMemberName]string propertyName = "")
        {
            List<ValidationResult> results = new List<ValidationResult>();

            // Validation runs against this object's attributes on the member named propertyName,
            // so the name must match a property of the derived class.
            var vc = new ValidationContext(this) { MemberName = propertyName };

            if (Validator.TryValidateProperty(value, vc, results))
            {
                SetErrors(propertyName, null);
                return;
            }

            // Each failing attribute contributes its ErrorMessage, e.g. an ExRangeAttribute
            // contributes the bound message it formatted.
            SetErrors(propertyName,
                      results.Select(x => x.ErrorMessage).ToArray());
        }

        public void Validate(object value, [CallerMemberName]string propertyName = "")
        {
            // Blank names are skipped entirely: nothing is stored and no event is raised.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            AddMessages(value, propertyName);

            var args = new DataErrorsChangedEventArgs(propertyName);
            // Raised after the store is updated, so handlers that call GetErrors see the new
            // messages.
            ErrorsChanged?.Invoke(this, args);
        }
    }
}
