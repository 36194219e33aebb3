/*
 * Transaction that buys a pack product through OpenIAB. Once payment succeeds, it credits one unit
 * of the pack and runs each item transaction it was given. The item transactions are copied into
 * an array at construction. Excecute subscribes to the OpenIAB purchase, failure and
 * billing-not-supported events and starts the purchase by IdIAP. The first event to arrive ends
 * the transaction and removes all three subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

namespace Market
{
    public class TransactionPackOpenIAB : ITransaction
    {
        protected Product m_Product;
        protected ITransaction[] m_items;

        bool m_buyOnce;

        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        public TransactionPackOpenIAB (Product Product, IEnumerable<ITransaction> items, bool buyOnce)
        {
            m_Product = Product;
            m_buyOnce = buyOnce;
            // Walks items twice, to size and then fill the array, so the sequence must yield the
            // same items both times.
            int n = 0;
            foreach (ITransaction i in items)
                n++;
            m_items = new ITransaction[n];
            n = 0;
            foreach (ITransaction i in items)
            {
                m_items[n++] = i;
            }
        }

        public float Price {
            get { return 0; }
            set { }
        }

        public float Quantity {
            // One unit of the pack product is credited per purchase.
            get { return 1; }
            set { }
        }

        public Product Product {
            get { return m_Product; }
            set { m_Product = value; }
        }

        /// <summary>
        /// Exposes the stored array itself.
        /// </summary>
        public ITransaction[] Items { get { return m_items; } }

        public Currency Exchange {
            get { return null; }
            set { }
        }

        public bool BuyOnce {
            get { return m_buyOnce; }
            set { m_buyOnce = value; }
        }

        public virtual void Excecute ()
        {
            if (BuyOnce && Product.IsBought ())
            {
                if (Fail != null)
                    Fail (this);
                return;
            }
            // A product that is not IAP starts no purchase and raises no event.
            if (Product.IsIAP ())
            {
                OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceded;
                OpenIABEventManager.purchaseFailedEvent += PurchaseFailed;
                OpenIABEventManager.billingNotSupportedEvent += BillingNotSupported;
                OpenIAB.purchaseProduct (Product.IdIAP, string.Empty);
            }
        }

        protected virtual void PurchaseSucceded (OnePF.Purchase obj)
        {
            // If Give refuses the pack, no item runs and neither event is raised.
            if (Store.Instance.Give (Product, Quantity))
            {
                // Item transactions run in order, but their own events are not watched, so Success
                // is raised whatever their outcome.
                foreach (ITransaction t in m_items)
                    t.Excecute ();
                if (Success != null)
                    Success (this);
            }
            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailed;
            OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupported;
        }

        protected virtual void PurchaseFailed (string obj)
        {
            if (Fail != null)
                Fail (this);
            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailed;
            OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupported;
        }

        /// <summary>
        /// Ends the same way as a failed purchase.
        /// </summary>
        protected virtual void BillingNotSupported (string obj)
        {
            if (Fail != null)
                Fail (this);
            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailed;
            OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupported;
        }
    }
}
