using System.Collections.Generic;

namespace TORVATRA.Unity
{
    /// <summary>
    /// Query parameters of a list request (fields, paging and one filter).
    /// </summary>
    public class QueryParameterBuilder
    {
        protected List<string> fields;
        protected int? count;
        protected int? startIndex;
        protected string filterBy;
        protected string filterOp;
        protected string filterValue;
    }
}
