/*
 * Returns one table of a webkalmarEntities context by the name of its property, so a caller can
 * choose the table from a string at run time.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;
namespace obratia
{
    internal static class DataContextExtensions
    {
        public static ITable GetTableByName(this webkalmarEntities context, string tableName)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (tableName == null)
            {
                throw new ArgumentNullException(nameof(tableName));
            }

            // The name must match a public instance property exactly, case included, and that
            // property's value must implement ITable, or the cast throws.
            return (ITable)context.GetType().GetProperty(tableName).GetValue(context);
        }
    }
}
