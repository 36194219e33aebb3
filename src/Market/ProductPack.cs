using System.Collections.Generic;

namespace Market
{
    /// <summary>One entry of a pack: a product's or a currency's id, and how many it gives.</summary>
    public class PackItem
    {
        public string item;
        public float quantity;
    }

    public class ProductPack : Product
    {
        public List<PackItem> Items { get; set; }

        public ProductPack ()
        {
            Items = new List<PackItem> ();
        }
    }
}
