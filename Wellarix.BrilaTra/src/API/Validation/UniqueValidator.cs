/*
 * Records a remark when values that must all be equal contain more than one distinct value, and
 * Result reports error code 9 when any remark exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wellarix.BrilaTra.API.Validation
{
    public class UniqueValidator : Validator
    {
        // Constructor
        public UniqueValidator()
        {
            errorName = "Duplicated Data";
        }


        // Override
        public override ValidationResult Result()
        {
            errorCode = errorRemarks.Any() ? 9 : 0;
            return base.Result();
        }


        // Unique Validation
        public bool AllValuesSame<T>(string targetName, IEnumerable<T> values)
        {
            if (targetName == null || values == null) throw new ArgumentNullException();

            // Uses default equality. Empty input and one repeated value both pass, and any second
            // distinct value fails.
            var different = values.Distinct().Count() >= 2;
            if (different)
            {
                errorRemarks.Add($"{targetName} must be unique.");
                return false;
            }

            return true;
        }
    }
}
