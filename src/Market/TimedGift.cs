/*
 * Pays a fixed amount of one currency each time a configured wait has passed since the last
 * payment. Awake starts the clock when the object is created. LateUpdate checks the elapsed time
 * every frame, gives the gift through Store.Instance, raises GiftReceived with the actual change
 * in stock and restarts the clock.
 */
using System;
using UnityEngine;

namespace Market
{
    public class TimedGift : MonoBehaviour
    {

        public delegate void GiftTimeHandler(float coinsReceived);

        [SerializeField] string m_currencyId;
        [SerializeField] float m_gift;

        [SerializeField] float m_daysToWait;
        [SerializeField] float m_minutesToWait;
        [SerializeField] float m_secondsToWait;

        [SerializeField] StorageSJSON m_storage;

        /// <summary>
        /// Time of the last payment, or of Awake before the first one; setting it moves the next
        /// payment.
        /// </summary>
        DateTime m_rewardDate;

        public event GiftTimeHandler GiftReceived;

        public string CurrencyId {
            get { return m_currencyId; }
            set { m_currencyId = value; }
        }

        public Currency Currency {
            get { return Store.Instance.FindCurrency (CurrencyId); }
        }

        public float Gift {
            get { return m_gift; }
            set { m_gift = value; }
        }

        public float DaysToWait {
            get { return m_daysToWait; }
            set { m_daysToWait = value; }
        }

        public float MinutesToWait {
            get { return m_minutesToWait; }
            set { m_minutesToWait = value; }
        }

        public float SecondsToWait {
            get { return m_secondsToWait; }
            set { m_secondsToWait = value; }
        }

        public virtual DateTime RewardDate {
            get { return m_rewardDate; }
            set { m_rewardDate = value; }
        }

        void Awake ()
        {
            m_rewardDate = DateTime.Now;
        }

        void LateUpdate ()
        {
            TimeSpan ts = TimeElapsed ();
            // The three wait fields add up. Example: 0 days, 1 minute and 30 seconds means a
            // payment once 90 seconds have passed. With all three at zero, a payment happens every
            // frame.
            if (ts >= TimeSpan.FromDays (DaysToWait) + TimeSpan.FromMinutes (MinutesToWait) + TimeSpan.FromSeconds (SecondsToWait))
            {
                Currency c = Currency;
                // When the currency id is not found, RewardDate is not reset and the check repeats
                // each frame.
                if (c != null)
                {
                    float stock = c.Stock;
                    Store.Instance.Give (c, Gift);
                    // Reports the stock difference measured around Give rather than Gift itself.
                    stock = c.Stock - stock;
                    if (GiftReceived != null)
                        GiftReceived (stock);
                    RewardDate = DateTime.Now;
                }
            }
        }

        public TimeSpan TimeElapsed ()
        {
            return DateTime.Now - RewardDate;
        }

        /// <summary>
        /// Goes negative once the wait has passed and before LateUpdate pays.
        /// </summary>
        public TimeSpan TimeLeft ()
        {
            DateTime d = RewardDate;
            d = d.AddDays (DaysToWait);
            d = d.AddMinutes (MinutesToWait);
            d = d.AddSeconds (SecondsToWait);
            return d - DateTime.Now;
        }
    }
}
