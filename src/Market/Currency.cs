/*
 * Holds a currency's id and stock; only the stock goes into the string map from Serialize and back
 * through Deserialize, written with the invariant culture so 2.5 stays "2.5" in any locale.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Market
{
    public class Currency
    {
        protected string m_id;
        protected float m_stock;

        public string Id {
            get { return m_id; }
            set { m_id = value; }
        }

        public float Stock {
            get { return m_stock; }
            set { m_stock = value; }
        }

        public virtual Dictionary<string, string> Serialize ()
        {
            Dictionary<string, string> values = new Dictionary<string, string> ();
            values.Add ("Stock", Stock.ToString (CultureInfo.InvariantCulture));
            return values;
        }

        public virtual void Deserialize (Dictionary<string, string> values)
        {
            // A map without "Stock" throws KeyNotFoundException.
            Stock = float.Parse (values["Stock"], CultureInfo.InvariantCulture);
        }
    }
}
