/*
 * Lets XAML restrict what a TextBox accepts through two attached properties, one holding a regular
 * expression and one naming a number type. Setting either property stores a named check for that
 * TextBox in a static table. The first check attaches one pair of preview handlers, and clearing
 * the last check detaches them. The handlers build the text that typing would produce, or take the
 * pasted text, and cancel the input unless every stored check accepts it. The file also holds a
 * range attribute whose error text names the bound that was crossed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConMasDesigner.Domain.Helpers
{
    public class InputSuppression
    {
        /// <summary>
        /// Holds one CheckingMethods for each TextBox that has at least one check; the entry and
        /// its handlers are removed together when the last check is cleared.
        /// </summary>
        private static Dictionary<TextBox, CheckingMethods> textBoxiesMethods = new Dictionary<TextBox, CheckingMethods>();

        public static readonly DependencyProperty AllowedExpressionProperty =
            DependencyProperty.RegisterAttached("AllowedExpression", typeof(string), typeof(InputSuppression),
            new PropertyMetadata("", AllowedExpressionChanged));

        public static string GetAllowedExpression(DependencyObject obj)
        {
            return (string)obj.GetValue(AllowedExpressionProperty);
        }

        public static void SetAllowedExpression(DependencyObject obj, string value)
        {
            obj.SetValue(AllowedExpressionProperty, value);
        }

        public static void AllowedExpressionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Ignores targets that are not a TextBox, and changes between null and empty, which
            // carry no check to add or remove.
            if (!(obj is TextBox) || (string.IsNullOrEmpty((string)e.OldValue) && string.IsNullOrEmpty((string)e.NewValue)))
            {
                return;
            }

            Func<string, bool> validationMethod = (string input) =>
            {
                // Captures the new pattern; IsMatch is unanchored, so "[0-9]" accepts "a1" while
                // "^[0-9]*$" rejects it.
                return Regex.IsMatch(input, (string)e.NewValue);
            };
            SetSuppressionSetting((string)e.NewValue, (string)e.OldValue, "AllowedExpression", validationMethod, (TextBox)obj);
        }

        public static readonly DependencyProperty AllowedNumberTypeProperty =
            DependencyProperty.RegisterAttached("AllowedNumberType", typeof(string), typeof(InputSuppression),
            new PropertyMetadata("", AllowedNumberTypeChanged));

        public static string GetAllowedNumberType(DependencyObject obj)
        {
            return (string)obj.GetValue(AllowedNumberTypeProperty);
        }

        public static void SetAllowedNumberType(DependencyObject obj, string value)
        {
            obj.SetValue(AllowedNumberTypeProperty, value);
        }

        public static void AllowedNumberTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!(obj is TextBox) || (string.IsNullOrEmpty((string)e.OldValue) && string.IsNullOrEmpty((string)e.NewValue)))
            {
                return;
            }

            Func<string, bool> validationMethod = null;
            // Only these four names produce a check; any other name leaves validationMethod null.
            switch ((string)e.NewValue)
            {
                case "int":
                    validationMethod = (string input) =>
                    {
                        // TryParse uses the current culture and fails on an empty string, so with
                        // "int" the text "12" passes while "1.5" and "" are rejected.
                        return int.TryParse(input, out int result);
                    };
                    break;
                case "long":
                    validationMethod = (string input) =>
                    {
                        return long.TryParse(input, out long result);
                    };
                    break;
                case "float":
                    validationMethod = (string input) =>
                    {
                        return float.TryParse(input, out float result);
                    };
                    break;
                case "double":
                    validationMethod = (string input) =>
                    {
                        return double.TryParse(input, out double result);
                    };
                    break;
            }

            // Removes the stored number check when no name matched.
            if (validationMethod == null)
            {
                if (!string.IsNullOrEmpty((string)e.OldValue))
                {
                    SetSuppressionSetting("", (string)e.OldValue, "AllowedNumberType", validationMethod, (TextBox)obj);
                }
                return;
            }
            SetSuppressionSetting((string)e.NewValue, (string)e.OldValue, "AllowedNumberType", validationMethod, (TextBox)obj);
        }

        /// <summary>
        /// Checks are keyed by validationName, so a TextBox holds at most one pattern check and one
        /// number check, and both must pass.
        /// </summary>
        private static void SetSuppressionSetting(string newValue, string oldValue, string validationName, Func<string, bool> validationMethod, TextBox textBox)
        {
            // Clearing a property removes only its own check; the handlers stay while the other
            // property still has one.
            if (!string.IsNullOrEmpty(oldValue) && string.IsNullOrEmpty(newValue))
            {
                if (!textBoxiesMethods.ContainsKey(textBox))
                {
                    return;
                }
                textBoxiesMethods[textBox].ValidationDictionary.Remove(validationName);
                if (textBoxiesMethods[textBox].ValidationDictionary.Count == 0)
                {
                    textBox.RemoveHandler(UIElement.PreviewTextInputEvent, textBoxiesMethods[textBox].PreviewTextInputHandler);
                    textBox.RemoveHandler(CommandManager.PreviewExecutedEvent, textBoxiesMethods[textBox].PreviewExecutedInputHandler);
                    textBoxiesMethods.Remove(textBox);
                }
                return;
            }

            if (!textBoxiesMethods.ContainsKey(textBox))
            {
                // Handlers are attached once per TextBox and shared by both checks, so setting a
                // property again only replaces its check.
                textBoxiesMethods[textBox] = new CheckingMethods();
                textBox.AddHandler(UIElement.PreviewTextInputEvent, textBoxiesMethods[textBox].PreviewTextInputHandler);
                textBox.AddHandler(CommandManager.PreviewExecutedEvent, textBoxiesMethods[textBox].PreviewExecutedInputHandler);
            }
            // Assigning through the indexer replaces an earlier check of the same name instead of
            // adding a second one.
            textBoxiesMethods[textBox].ValidationDictionary[validationName] = validationMethod;
        }
    }

    /// <summary>
    /// Owns the handler delegates that SetSuppressionSetting adds and later removes, together with
    /// the checks those handlers consult.
    /// </summary>
    internal class CheckingMethods
    {
        internal RoutedEventHandler PreviewTextInputHandler { get; private set; }
        internal RoutedEventHandler PreviewExecutedInputHandler { get; private set; }
        public Dictionary<string, Func<string, bool>> ValidationDictionary { get; set; } = new Dictionary<string, Func<string, bool>>();

        public CheckingMethods()
        {
            PreviewTextInputHandler = new RoutedEventHandler(OnPreviewTextInput);
            PreviewExecutedInputHandler = new RoutedEventHandler(OnPreviewExecuted);
        }

        private bool HasInvalid(string text)
        {
            //Invalid unless every check returns true
            return !ValidationDictionary.Values.All(validation => validation(text));
        }

        private void OnPreviewTextInput(object sender, RoutedEventArgs e)
        {
            var args = e as TextCompositionEventArgs;
            var tbx = args.OriginalSource as TextBox;

            // Builds the text as it would read after this keystroke, e.g. Text "12", caret 1 and
            // typed "5" give "152".
            string input = tbx.Text.Remove(tbx.SelectionStart, tbx.SelectionLength).Insert(tbx.SelectionStart, args.Text);

            // Setting Handled during the preview cancels the keystroke and leaves the text
            // unchanged.
            e.Handled = HasInvalid(input);
        }

        private void OnPreviewExecuted(object sender, RoutedEventArgs e)
        {
            var args = e as ExecutedRoutedEventArgs;

            //Paste
            if ((e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Paste)
            {
                var pasteText = Clipboard.GetText();
                var tbx = sender as TextBox;
                string input = tbx.Text.Remove(tbx.SelectionStart, tbx.SelectionLength).Insert(tbx.SelectionStart, pasteText);
                // A paste is checked against the text as it would read after pasting, and marking
                // it handled stops the paste.
                e.Handled = HasInvalid(input);
            }

            //Input of space
            var command = args.Command as RoutedUICommand;
            // A command named "Space" is checked with the command's Text as the candidate input.
            if (command != null && command.Name == "Space")
            {
                string inputText = command.Text;
                e.Handled = HasInvalid(inputText);
            }
        }
    }

    /// <summary>
    /// Replaces the range message with one taken from the language file that names the bound
    /// crossed. FormatErrorMessage returns whatever the last failing IsValid stored, so it depends
    /// on IsValid running first on the same instance.
    /// </summary>
    public class ExRangeAttribute : System.ComponentModel.DataAnnotations.RangeAttribute
    {
        string Message = string.Empty;

        public ExRangeAttribute(int minimum, int maximum) : base(minimum, maximum) { }

        public ExRangeAttribute(double minimum, double maximum) : base(minimum, maximum) { }

        public ExRangeAttribute(Type type, string minimum, string maximum) : base(type, minimum, maximum) { }


        public override string FormatErrorMessage(string name)
        {
            return Message;
        }
        public override bool IsValid(object value)
        {
            if (base.IsValid(value))
            {
                return true;
            }

            var val = Convert.ToDouble(value);

            // With a range of 1 to 10, a value of 0 stores NumCheckMessage11 formatted with 1, and
            // a value of 12 stores NumCheckMessage12 formatted with 10.
            if (val < Convert.ToDouble(Minimum))
            {
                Message = string.Format(CommonObjects.LanguageFile.NumCheckMessage11, Minimum);
            }

            if (Convert.ToDouble(Maximum) < val)
            {
                Message = string.Format(CommonObjects.LanguageFile.NumCheckMessage12, Maximum);
            }

            return false;
        }


    }
}
