/*
 * Runs every registered validator on an item and gathers their errors into one Result that also
 * carries the item.
 */
using System;
using System.Collections.Generic;

namespace Ixvirio.Validator
{
    public class Manager<T>
    {
        /// <summary>
        /// Kept in registration order; the same validator may be registered twice and then runs
        /// twice.
        /// </summary>
        private readonly List<IValidator<T>> Validators = new List<IValidator<T>>();

        public void Register(IValidator<T> validator)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            Validators.Add(validator);
        }

        public Result<T> Validate(T item)
        {
            Result<T> result = new Result<T> {Item = item};

            foreach (IValidator<T> validator in Validators)
            {
                var tempResult = validator.Validate(item);
                // A null return counts as a pass; with no validators the Result has no errors and
                // HasError is false.
                if (tempResult != null)
                {
                    result.Add(tempResult);
                }
            }

            return result;
        }
    }
}
