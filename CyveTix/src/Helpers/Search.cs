/*
 * The filters MemoryDirectoryService understands, and Search, which turns a search term into a
 * filter matching records whose given properties contain the term (case ignored).
 */
using System.Collections.Generic;
using System.Linq;

namespace CyveTix.Helpers
{
    public abstract class Filter
    {
    }

    /// <summary>
    /// Matches a record that any of Filters matches.
    /// </summary>
    public class OrFilter : Filter
    {
        public List<Filter> Filters { get; set; } = new List<Filter>();
    }

    /// <summary>
    /// Matches a record whose property PropertyName equals Value (case ignored).
    /// </summary>
    public class EqualsFilter : Filter
    {
        public string PropertyName { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Matches a record whose property PropertyName contains Value (case ignored).
    /// </summary>
    public class ContainsFilter : Filter
    {
        public string PropertyName { get; set; }

        public string Value { get; set; }
    }

    public class Search
    {
        readonly List<string> properties;

        public Search(string term, List<string> properties)
        {
            SearchTerm = term;
            this.properties = properties;
        }

        public string SearchTerm { get; set; }

        /// <summary>
        /// A filter for the current SearchTerm on each of the searched properties.
        /// </summary>
        public Filter Filter
        {
            get
            {
                return new OrFilter
                {
                    Filters = properties.Select(p => (Filter)new ContainsFilter { PropertyName = p, Value = SearchTerm ?? "" }).ToList()
                };
            }
        }
    }
}
