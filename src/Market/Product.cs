/*
 * Holds a product's ids, owned quantity and equipped flag, and turns quantity and flag into a
 * string map and back, leaving the ids out. IsIAP is true only for a non-empty IdIAP and IsBought
 * only for a quantity above zero, so 0.5 counts as bought and 0 does not.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Market
{
    public class Product
    {
        protected string m_id;
        protected string m_idIAP;
        protected float m_quantity;
        protected bool m_equipped;

        public string Id {
            get { return m_id; }
            set { m_id = value; }
        }

        public string IdIAP {
            get { return m_idIAP; }
            set { m_idIAP = value; }
        }

        public float Quantity {
            get { return m_quantity; }
            set { m_quantity = value; }
        }

        public bool Equipped {
            get { return m_equipped; }
            set { m_equipped = value; }
        }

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
            // bool.ToString gives "True" or "False", which bool.Parse in Deserialize reads back.
            values.Add ("Equipped", Equipped.ToString (CultureInfo.InvariantCulture));
            return values;
        }

        public virtual void Deserialize (Dictionary<string, string> values)
        {
            // A missing key throws KeyNotFoundException, and text that does not parse throws
            // FormatException.
            Quantity = float.Parse (values["Quantity"], CultureInfo.InvariantCulture);
            Equipped = bool.Parse (values["Equipped"]);
        }
    }
}
