/*
 * Transaction that buys a number of packs with an in-game currency, one pack at a time. For each
 * pack it checks the price and gives one unit of the pack product. It then gives every PackItem
 * listed in the pack to the product or currency with that id, and takes the price. It raises
 * Success if every pack went through and Fail otherwise.
 */
using UnityEngine;

namespace Market
{
    public class TransactionVirtualPack : ITransaction
    {
        float m_price;
        /// <summary>
        /// Whole packs only: the Quantity setter truncates, so 2.7 becomes 2.
        /// </summary>
        int m_quantity;

        ProductPack m_Product;
        Currency m_currency;

        bool m_buyOnce;

        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        public TransactionVirtualPack (float price, int quantity, ProductPack Product, Currency currency, bool buyOnce)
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
            set { m_quantity = (int)value; }
        }

        public Product Product {
            get { return m_Product; }
            // The cast throws InvalidCastException for a Product that is not a ProductPack.
            set { m_Product = (ProductPack)value; }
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

            bool success = true;
            // A failed pack does not stop the loop, and packs already delivered are kept. Example:
            // with Price 50, 3 packs and Stock 120, two packs go through and leave 20, then the
            // third fails Enough and the result is Fail. Quantity 0 skips the loop and reports
            // Success.
            for (int i = 0; i < m_quantity; i++)
            {
                if (Store.Instance.Enough (Exchange, Price))
                {
                    if (Store.Instance.Give (Product, 1))
                    {
                        foreach (PackItem item in m_Product.Items)
                        {
                            // Ids are tried as products first, then as currencies; an id matching
                            // neither is skipped.
                            Product it = Store.Instance.FindProduct(item.item);
                            if (it != null)
                            {
                                // Item grants ignore the result of Give.
                                Store.Instance.Give(it, item.quantity);
                            }
                            else
                            {
                                Currency c = Store.Instance.FindCurrency(item.item);
                                if(c != null)
                                {
                                    Store.Instance.Give(c, item.quantity);
                                }
                            }
                        }
                        if (!Store.Instance.Take (Exchange, Price))
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
            
            if (success)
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
