/*
 * Transaction that buys a product with an in-game currency at a fixed price per unit, entirely
 * synchronously. Excecute checks the cost, gives the product, then takes the currency. It raises
 * Success once all three steps pass and Fail otherwise.
 */
using UnityEngine;

namespace Market
{
    public class TransactionVirtual : ITransaction
    {
        float m_price;
        float m_quantity;

        Product m_Product;
        Currency m_currency;

        bool m_buyOnce;

        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        public TransactionVirtual (float price, float quantity, Product Product, Currency currency, bool buyOnce)
        {
            m_price = price;
            m_currency = currency;
            m_quantity = quantity;
            m_Product = Product;
            m_buyOnce = buyOnce;
        }

        public float Price {
            get { return m_price; }
            set { m_price = value; }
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
            get { return m_currency; }
            set { m_currency = value; }
        }

        public bool BuyOnce {
            get { return m_buyOnce; }
            set { m_buyOnce = value; }
        }

        public void Excecute ()
        {
            if (BuyOnce && Product.IsBought ())
            {
                if (Fail != null)
                    Fail (this);
                return;
            }
            bool success = false;
            // Example: Price 5 and Quantity 2 cost 10; with a Stock of 12 the buyer gets 2 units
            // and keeps 2 currency. A null Exchange fails here.
            if (Store.Instance.Enough(Exchange, Price * Quantity))
            {
                if(Store.Instance.Give(Product, Quantity))
                {
                    // Enough has already approved this amount, so Take is expected to succeed
                    // after the product is given.
                    if (Store.Instance.Take(Exchange, Price * Quantity))
                    {
                        if (Success != null)
                            Success (this);
                        success = true;
                    }
                }
            }
            // Also covers Give refusing a zero quantity or a null product.
            if (!success)
            {
                if (Fail != null)
                    Fail (this);
            }
        }
    }
}
