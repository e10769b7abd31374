// Stands in for the host's SDK: the field values that one update writes to a request.
using System.Collections.Generic;

namespace Biomni.FrontOffice.Sdk.Services.Dapi.Request.V5
{
    public class RequestFieldValues
    {
        internal readonly List<HeaderFieldValue> HeaderValues = new List<HeaderFieldValue>();
        internal readonly List<ItemFieldValue> ItemValues = new List<ItemFieldValue>();

        public int Count
        {
            get { return HeaderValues.Count + ItemValues.Count; }
        }

        public void AddHeaderFieldValue(HeaderFieldValue value)
        {
            HeaderValues.Add(value);
        }

        public void AddHeaderFieldValue(string fieldCode, string value)
        {
            AddHeaderFieldValue(new HeaderFieldValue(fieldCode, value));
        }

        public void AddItemFieldValue(ItemFieldValue value)
        {
            ItemValues.Add(value);
        }
    }

    public class HeaderFieldValue
    {
        public HeaderFieldValue(string fieldCode, string value)
        {
            FieldCode = fieldCode;
            Value = value;
        }

        public string FieldCode { get; private set; }
        public string Value { get; private set; }
    }

    public class ItemFieldValue
    {
        public ItemFieldValue(int requestItemId, string fieldCode, string value)
        {
            RequestItemId = requestItemId;
            FieldCode = fieldCode;
            Value = value;
        }

        public int RequestItemId { get; private set; }
        public string FieldCode { get; private set; }
        public string Value { get; private set; }
    }
}
