/*
 * Wraps an item with the errors found while validating it; Add appends one Error, and HasError is
 * true once at least one has been added.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ixvirio.Validator
{
    public class Result<T>
    {
        public T Item { get; set; }
        /// <summary>
        /// Returns the internal list itself, so later Add calls show up through an earlier
        /// reference.
        /// </summary>
        public IEnumerable<Error> Errors
        {
            get
            {
                return this.errors;
            }
        }

        public bool HasError
        {
            get
            {
                return this.Errors.Count() > 0;
            }
        }

        private readonly List<Error> errors = new List<Error>();

        public void Add(Error item)
        {
            this.errors.Add(item);
        }
    }
}
