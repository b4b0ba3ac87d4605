/*
 * Exposes the base builder's fields, count and startIndex publicly, and adds hasApp, a view over
 * the base's single filter. Setting hasApp writes all three filterBy, filterOp and filterValue
 * strings.
 */
using System.Collections.Generic;

namespace TORVATRA.Unity
{
    public class PeopleQueryParameterBuilder : QueryParameterBuilder
    {
        public new List<string> fields { get { return base.fields; } set { base.fields = value; } }
        public new int? count { get { return base.count; } set { base.count = value; } }
        public new int? startIndex { get { return base.startIndex; } set { base.startIndex = value; } }
        public bool? hasApp
        {
            // Reads null whenever another filter is set; any filterValue other than "true" reads
            // as false.
            get { return filterBy == "hasApp" ? (bool?)(filterValue == "true") : null; }
            set
            {
                if (value.HasValue)
                {
                    filterBy = "hasApp";
                    filterOp = "equals";
                    filterValue = value.Value ? "true" : "false";
                }
                else
                {
                    // Clearing with null wipes the filter even if it was set for a field other
                    // than hasApp.
                    filterBy = null;
                    filterOp = null;
                    filterValue = null;
                }
            }
        }
    }
}
