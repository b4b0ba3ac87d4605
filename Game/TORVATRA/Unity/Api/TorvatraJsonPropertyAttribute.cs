namespace TORVATRA.Unity.Api
{
    /// <summary>
    /// All TORVATRA model properties use this attribute, so null members are left out of the JSON that
    /// is sent.
    /// </summary>
    internal class TorvatraJsonPropertyAttribute : global::LitJson.JsonPropertyAttribute
    {
        public TorvatraJsonPropertyAttribute(string name) :
            base(name)
        {
            // With this set, unset optional fields such as ItemId or PaymentId are not sent as
            // null.
            base.SuppressWhenNull = true;
        }
    }
}
