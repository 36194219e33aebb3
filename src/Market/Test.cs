/*
 * Sample calls that each look up catalog entries by fixed id, build one kind of transaction and
 * run it through Store.Buy, logging SUCCESS or FAIL from the transaction's own events. The ids
 * must exist in the Store catalog, because a missing product reaches the transaction as null.
 */
using UnityEngine;

namespace Market
{
    public class Test : MonoBehaviour
    {

        void Gift ()
        {
            Product p = Store.Instance.FindProduct("item-1");

            // Gives two units of item-1 at no cost.
            TransactionGift t = new TransactionGift (2f, p, false);
            t.Success += transaction_Success;
            t.Fail += transaction_Fail;

            Store.Instance.Buy(t);
        }

        void Virtual ()
        {
            Product p = Store.Instance.FindProduct("item-1");
            Currency c = Store.Instance.FindCurrency("currency-1");
            // Price 5 for each of 2 units, so currency-1 needs a Stock of at least 10.
            TransactionVirtual t = new TransactionVirtual (5, 2, p, c, false);
            t.Success += transaction_Success;
            t.Fail += transaction_Fail;

            Store.Instance.Buy(t);
        }

        void IAP ()
        {
            Product p = Store.Instance.FindProduct("android.test.purchased");

            TransactionOpenIAB t = new TransactionOpenIAB (p, 1, false);
            t.Success += transaction_Success;
            t.Fail += transaction_Fail;

            Store.Instance.Buy (t);
        }

        void Multiple ()
        {
            TransactionGift t = new TransactionGift(1, Store.Instance.FindProduct("item-1"), false);
            TransactionGift t2 = new TransactionGift(1, Store.Instance.FindProduct("item-2"), false);
            // The combined Success fires only after both gifts succeed, and each failing gift
            // raises its own Fail.
            TransactionMultiple mt = new TransactionMultiple(new TransactionGift[]{ t, t2 });
            mt.Success += transaction_Success;
            mt.Fail += transaction_Fail;

            Store.Instance.Buy(mt);
        }

        void Pack ()
        {
            ProductPack p = Store.Instance.FindProduct<ProductPack>("pack-1");
            Currency c = Store.Instance.FindCurrency("currency-1");

            // Price 0 per pack, so the currency check passes whenever currency-1 has a
            // non-negative Stock.
            TransactionVirtualPack t = new TransactionVirtualPack(0, 1, p, c, false);
            t.Success += transaction_Success;
            t.Fail += transaction_Fail;

            Store.Instance.Buy(t);
        }

        void Consume ()
        {
            Product p = Store.Instance.FindProduct("item-1");

            // Takes the whole stock; when the stock is already 0, Take rejects the zero quantity.
            Store.Instance.Take(p, p.Quantity);
        }

        void Coins ()
        {
            Currency c = Store.Instance.FindCurrency ("currency-1");

            // Currency gifts bypass transactions and listeners.
            Store.Instance.Give(c, 500);
        }

        void transaction_Fail (ITransaction transaction)
        {
            Debug.Log("FAIL");
        }

        void transaction_Success (ITransaction transaction)
        {
            Debug.Log("SUCCESS");
        }

    }
}
