using System.Collections.Generic;

namespace Market
{
    // One entry of a pack: a product's or a currency's id, and how many it gives.
    public class PackItem
    {
        public string item;
        public float quantity;
    }

    public class ProductPack : Product
    {
        protected List<PackItem> m_items;

        public List<PackItem> Items {
            get { return m_items; }
            set { m_items = value; }
        }

        public ProductPack ()
        {
            m_items = new List<PackItem> ();
        }
    }
}
