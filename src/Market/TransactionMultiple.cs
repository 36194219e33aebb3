/*
 * Groups several transactions into one: Excecute runs each child in order and forwards their
 * results. The group raises Fail once for each child that fails, and raises Success once the count
 * of child successes reaches the number of children. Its Price, Quantity, Product, Exchange and
 * BuyOnce are fixed and ignore writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
    public class TransactionMultiple : ITransaction
    {
        ITransaction[] m_transactions;
        /// <summary>
        /// Counts child successes. It is not reset, so running the group again keeps adding to it.
        /// </summary>
        int m_successN;

        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        public TransactionMultiple(IEnumerable<ITransaction> transactions)
        {
            m_successN = 0;
            SetTransactions(transactions);
        }

        public float Price {
            get { return 0; }
            set { }
        }

        public float Quantity {
            get { return 0; }
            set { }
        }

        public Product Product {
            get { return null; }
            set { }
        }

        public Currency Exchange {
            get { return null; }
            set { }
        }

        public bool BuyOnce {
            get { return false; }
            set { }
        }

        public ITransaction[] Transactions
        {
            get { return m_transactions; }
            set { SetTransactions(value); }
        }

        /// <summary>
        /// Walks the sequence twice, once to size the array and once to fill it, so the sequence
        /// must give the same items both times.
        /// </summary>
        protected void SetTransactions(IEnumerable<ITransaction> transactions)
        {
            int n = 0;
            foreach (ITransaction t in transactions)
                n++;
            m_transactions = new ITransaction[n];
            n = 0;
            foreach (ITransaction t in transactions)
            {
                m_transactions[n++] = t;
            }
        }

        public void Excecute ()
        {
            foreach (ITransaction t in m_transactions)
            {
                // Handlers are attached before each child runs so that synchronous results are
                // counted.
                t.Success += TransactionSuccess;
                t.Fail += TransactionFail;
                t.Excecute ();
            }
        }

        void TransactionFail (ITransaction transaction)
        {
            if (Fail != null)
                Fail(this);
        }

        void TransactionSuccess (ITransaction transaction)
        {
            m_successN++;
            // Example with two gifts: the first success makes the count 1, and the second makes it
            // 2 and raises Success. An empty group never raises Success.
            if (m_successN >= m_transactions.Length)
            {
                if (Success != null)
                    Success(this);
            }
        }
    }
}
