using System.Collections.Generic;
using OnePF;
using UnityEngine;

namespace Market
{
    /// <summary>
    /// Connects to OpenIAB events. It consumes each successful purchase and every purchase found by
    /// the inventory query, so products can be bought again.
    /// </summary>
    public class StoreOpenIAB : MonoBehaviour
    {
        [SerializeField] protected string m_marketKey;

        public virtual string MarketKey {
            get { return m_marketKey; }
            set { m_marketKey = value; }
        }

        static StoreOpenIAB g_instance = null;

        void OnEnable ()
        {
            // A duplicate that Awake destroys also subscribes here, and its OnDisable removes the
            // same handlers again.
            OpenIABEventManager.purchaseSucceededEvent += IAP_PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent += IAP_PurchaseFailed;
            OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceded;
        }

        void OnDisable ()
        {
            OpenIABEventManager.purchaseSucceededEvent -= IAP_PurchaseSucceded;
            OpenIABEventManager.purchaseFailedEvent -= IAP_PurchaseFailed;
            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceded;
        }

        void Awake ()
        {
            //Se o instance da classe for nulo, seta este instance como o instance da classe store
            if (g_instance == null)
            {
                g_instance = this;
                //nao deixa este object ser destruido caso eh carregada uma nova cena
                DontDestroyOnLoad (gameObject);
            }
            else
            {
                //Se um instance da store ja existe, destuir este objeto
                Destroy (gameObject);
            }
        }

        void Start ()
        {
            // Only the surviving instance sets up billing. Store.Instance must already hold its
            // products at this point.
            if (g_instance != this)
                return;
            foreach(Product p in Store.Instance.Products)
            {
                if(p.IsIAP())
                {
                    //Toda vez que a store comprar o produto com idIAP, ela vai comprar como p
                    OpenIAB.mapSku (p.IdIAP, OpenIAB_Android.STORE_GOOGLE, p.IdIAP);
                }
            }


            Options o = new Options ();
            // checkInventory is off, and leftover purchases are picked up by the explicit query
            // below instead.
            o.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
            o.checkInventory = false;
            o.storeKeys = new Dictionary<string, string> ();
            o.storeKeys.Add (OpenIAB_Android.STORE_GOOGLE, MarketKey);
            OpenIAB.init (o);
            // The inventory query runs right after init so that unconsumed purchases reach
            // QueryInventorySucceded.
            OpenIAB.queryInventory ();
        }

        protected virtual void OnDestroy ()
        {
            if (g_instance == this)
            {
                // Only the instance that initialized billing unbinds it.
                OpenIAB.unbindService ();
                g_instance = null;
            }
        }

        protected virtual void IAP_PurchaseSucceded (OnePF.Purchase obj)
        {
            // Consumes any purchase, whatever transaction made it. Granting the product is left to
            // the transaction handlers.
            OpenIAB.consumeProduct (obj);
        }

        protected virtual void IAP_PurchaseFailed (string error)
        {
        }

        protected virtual void QueryInventorySucceded (OnePF.Inventory obj)
        {
            List<Purchase> pl = obj.GetAllPurchases ();
            foreach (Purchase p in pl)
                OpenIAB.consumeProduct (p);
        }
    }
}
