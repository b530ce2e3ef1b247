/*
 * Two WPF validation rules whose failure messages are localized text looked up by key through
 * LocalizeHelpers. NumericRangeValidation accepts only text that parses as an int within optional
 * inclusive bounds, and it writes those bounds into the message placeholders. ChooseItemValidation
 * rejects a null value, such as an empty selection.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using BlitzFramework.Helpers;

namespace BlitzFramework.Validation
{
    /// <summary>
    /// Validation rule for TextBoxes to alow only Numeric values.
    /// </summary>
    public class NumericRangeValidation : ValidationRule
    {
        /// <summary>
        /// Either bound may be null, which leaves that side open. Both bounds are inclusive, so
        /// Minimum 5 accepts "5" and rejects "4".
        /// </summary>
        public int? Minimum { get; set; }
        public int? Maximum { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string numberToValidate = value as string;
            string msg;
            int number;

            // A value that is not a string also ends up here, because the as cast yields null, and
            // it gets the same message as text that does not parse.
            if (numberToValidate == null)
            {
                msg = LocalizeHelpers.LocalizeName("Validation_NumberMinMax");

                // A null bound leaves its placeholder in the message as it is.
                if (Minimum != null) msg = msg.Replace("%0%", Minimum.ToString());
                if (Maximum != null) msg = msg.Replace("%1%", Maximum.ToString());

                return new ValidationResult(false, msg);
            }
            number = 0;
            if (!int.TryParse(numberToValidate, out number))
            {
                msg = LocalizeHelpers.LocalizeName("Validation_NumberMinMax");

                if (Minimum != null) msg = msg.Replace("%0%", Minimum.ToString());
                if (Maximum != null) msg = msg.Replace("%1%", Maximum.ToString());

                return new ValidationResult(false, msg);
            }
            
            // With Minimum 10 and input "7", 10 > 7, so the ExceedsMin text is returned with %0%
            // set to 10.
            if (Minimum != null && Minimum > number)
            {
                msg = LocalizeHelpers.LocalizeName("Validation_ExceedsMin");
                msg = msg.Replace("%0%", Minimum.ToString());
                return new ValidationResult(false, msg);
            }
            if (Maximum != null && Maximum < number)
            {
                msg = LocalizeHelpers.LocalizeName("Validation_ExceedsMax");
                msg = msg.Replace("%0%", Maximum.ToString());
                return new ValidationResult(false, msg);
            }

            return new ValidationResult(true, null);
        }
    }

    public class ChooseItemValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, LocalizeHelpers.LocalizeName("Validation_ChooseItem"));
            }

            return ValidationResult.ValidResult;
        }
    }
}
