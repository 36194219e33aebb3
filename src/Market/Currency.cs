using System.Collections.Generic;
using System.Globalization;

namespace Market
{
    public class Currency
    {
        public string Id { get; set; }
        public float Stock { get; set; }

        public virtual Dictionary<string, string> Serialize ()
        {
            Dictionary<string, string> values = new Dictionary<string, string> ();
            values.Add ("Stock", Stock.ToString (CultureInfo.InvariantCulture));
            return values;
        }

        public virtual void Deserialize (Dictionary<string, string> values)
        {
            Stock = float.Parse (values["Stock"], CultureInfo.InvariantCulture);
        }
    }
}
