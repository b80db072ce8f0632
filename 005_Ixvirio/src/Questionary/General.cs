/*
 * Reconciles freshly built objects with what a store already holds: each item is replaced by the
 * first loaded object whose compareField value has the same string form, and any resulting object
 * whose Id has no value is passed to the save function. The result keeps the input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Questionary;

namespace Ixvirio.Questionary
{
    class General
    {
        internal static List<T> CreateOrLoadObjects<T>(List<T> items, string compareField, Func<IEnumerable<T>> loadFunction, Func<T, T> saveFunction)
        {
            List<T> result = new List<T>();

            var loadedItems = loadFunction().ToList();

            foreach (var item in items)
            {
                try
                {
                    // Reflection failures, such as a missing property or a null property value,
                    // are rethrown as the ArgumentException below.
                    var stored = loadedItems.Find(x => x.GetType().GetProperty(compareField).GetValue(x, null).ToString() == item.GetType().GetProperty(compareField).GetValue(item, null).ToString());
                    result.Add(stored != null ? stored : item);
                }
                catch
                {
                    throw new ArgumentException("wrong compareField?");
                }
            }

            for (int i = 0; i < result.Count; i++)
            {
                try
                {
                    var item = result[i];
                    // Exceptions from the Id cast or from saveFunction itself also surface as the
                    // ArgumentException below.
                    if (!((int?)item.GetType().GetProperty("Id").GetValue(item, null)).HasValue)
                        item = saveFunction(item);
                }
                catch
                {
                    throw new ArgumentException("T must have a nullable Id field.");
                }
            }

            return result;
        }
    }
}
