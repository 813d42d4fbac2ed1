/*
 * Filters an in-memory list by reading property values through reflection. EqualsFilter and
 * ContainsFilter match case-insensitively and OrFilter branches are merged, then results are
 * optionally sorted by a named property and capped. SearchAsync stores the sort key in SortingKey
 * before calling Search, which reads it for OrFilter results. Because the query is lazy, all
 * matching runs when SearchAsync calls ToList.
 */
using CyveTix.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace CyveTix.Services
{
    /// <summary>
    /// A simple in-memory search of a people directory
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MemoryDirectoryService<T>
    {
        List<T> people;
        Dictionary<string, PropertyInfo> properties;

        public string SortingKey { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CyveTix.Services.MemoryDirectoryService`1"/> class.
        /// </summary>
        /// <param name="people">People.</param>
        public MemoryDirectoryService(List<T> people)
        {
            this.people = people;
            // Maps each property name to its PropertyInfo once per instance; ToDictionary throws
            // if two runtime properties share a name.
            properties = typeof(T).GetRuntimeProperties().ToDictionary(p => p.Name);
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            

        }

        /// <summary>
        /// Searchs the async.
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="filter">Filter.</param>
        /// <param name="sizeLimit">Size limit.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <param name="sortingKey">Sorting key.</param>
        public IList<T> SearchAsync(Filter filter, int sizeLimit, CancellationToken cancellationToken, string sortingKey = null)
        {            
            SortingKey = sortingKey;
            var found = Search(filter);
            // OrFilter results are already sorted inside Search. A key naming no property of a
            // record's runtime type makes GetProperty return null, and the sort then fails with
            // NullReferenceException.
            if (SortingKey != null && !(filter is OrFilter))
            {
                found = found.OrderBy(record => record.GetType().GetProperty(SortingKey).GetValue(record, null));
            }
            // A sizeLimit of 0 or less yields an empty list.
            return found.Take(sizeLimit).ToList();
        }

        /// <summary>
        /// Search the specified filter.
        /// </summary>
        /// <returns>The search.</returns>
        /// <param name="filter">Filter.</param>
        IEnumerable<T> Search(Filter filter)
        {
            if (filter is OrFilter)
            {
                var or = (OrFilter)filter;
                var all = Enumerable.Empty<T>();
                foreach (var f in or.Filters)
                {
                    all = all.Concat(Search(f));
                }
                if (SortingKey != null)
                {
                    all = all.OrderBy(record => record.GetType().GetProperty(SortingKey).GetValue(record, null));
                }
                // Distinct drops records matched by more than one branch, using T's default
                // equality.
                return all.Distinct();
            }
            else if (filter is EqualsFilter)
            {
                var f = (EqualsFilter)filter;
                // Both sides are upper-cased invariantly, so "smith" matches "Smith", and a record
                // whose value is null never matches. An unknown PropertyName throws
                // KeyNotFoundException at once rather than during enumeration.
                var upper = f.Value.ToUpperInvariant();
                var prop = properties[f.PropertyName];
                return people
                    .Select(p => new { P = p, v = prop.GetValue(p, null) })
                    .Where(c => c.v != null && c.v.ToString().ToUpperInvariant() == upper).Select(c => c.P);
            }
            else if (filter is ContainsFilter)
            {
                var f = (ContainsFilter)filter;
                // Escaping makes the value literal, so "a.b" matches "xa.by" but not "axb".
                var re = new Regex(Regex.Escape(f.Value), RegexOptions.IgnoreCase);
                var prop = properties[f.PropertyName];
                return people
                    .Select(p => new { P = p, v = prop.GetValue(p, null) })
                    .Where(c => c.v != null && re.IsMatch(c.v.ToString())).Select(c => c.P);
            }
            else
            {
                // A null filter also reaches this branch and throws NullReferenceException from
                // GetType.
                throw new NotSupportedException("Unsupported filter type: " + filter.GetType());
            }
        }
    }
}
