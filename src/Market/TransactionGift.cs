/*
 * Transaction that adds a quantity of one product to the store without charging anything, and
 * reports the result synchronously through its Success or Fail event. Price and Exchange are fixed
 * at 0 and null, and their setters are ignored.
 */
using UnityEngine;

namespace Market
{
    public class TransactionGift : ITransaction
    {
        float m_quantity;
        Product m_Product;

        bool m_buyOnce;

        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        public TransactionGift (float quantity, Product Product, bool buyOnce)
        {
            m_quantity = quantity;
            m_Product = Product;
            m_buyOnce = buyOnce;
        }

        public float Price {
            get { return 0; }
            set { }
        }

        public float Quantity {
            get { return m_quantity; }
            set { m_quantity = value; }
        }

        public Product Product {
            get { return m_Product; }
            set { m_Product = value; }
        }

        public Currency Exchange {
            get { return null;}
            set { }
        }

        public bool BuyOnce {
            get { return m_buyOnce; }
            set { m_buyOnce = value; }
        }

        public void Excecute ()
        {
            // With BuyOnce set, a product that is already bought fails without any change.
            if (BuyOnce && Product.IsBought ())
            {
                if (Fail != null)
                    Fail (this);
                return;
            }
            // Give refuses a null product or a zero quantity, which ends in Fail.
            if (Store.Instance.Give (Product, Quantity))
            {
                if (Success != null)
                    Success (this);
            }
            else
            {
                if (Fail != null)
                    Fail (this);
            }
        }
    }
}
