using System.Collections.Generic;
using System.Globalization;

namespace Market
{
    public class Product
    {
        public string Id { get; set; }
        public string IdIAP { get; set; }
        public float Quantity { get; set; }
        public bool Equipped { get; set; }

        public virtual bool IsIAP ()
        {
            return !string.IsNullOrEmpty (IdIAP);
        }

        public virtual bool IsBought ()
        {
            return Quantity > 0;
        }

        public virtual Dictionary<string, string> Serialize ()
        {
            Dictionary<string, string> values = new Dictionary<string, string> ();
            values.Add ("Quantity", Quantity.ToString (CultureInfo.InvariantCulture));
            values.Add ("Equipped", Equipped.ToString (CultureInfo.InvariantCulture));
            return values;
        }

        public virtual void Deserialize (Dictionary<string, string> values)
        {
            Quantity = float.Parse (values["Quantity"], CultureInfo.InvariantCulture);
            Equipped = bool.Parse (values["Equipped"]);
        }
    }
}
