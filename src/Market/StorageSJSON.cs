/*
 * Keeps the market's saved state in one SimpleJSON tree and moves it to and from a file under
 * Application.persistentDataPath. The tree holds a "Key" string, a "Currencies" object and a
 * "Products" object, and each entry is keyed by id and holds the string pairs from that item's
 * Serialize. Awake builds an empty tree. Read swaps in the file's tree only when its "Key" equals
 * Key, and Save writes the current tree back. GetCurrency and GetProduct copy stored fields onto
 * the live objects held by Store.Instance, so Store must be set up and filled before they are
 * called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;


namespace Market
{
    public class StorageSJSON : MonoBehaviour
    {
        [SerializeField] protected string m_filePath;
        /// <summary>
        /// Written into the file and compared by Read, so a file saved under one key is refused
        /// while Key differs.
        /// </summary>
        [SerializeField] protected string m_key;

        /// <summary>
        /// m_currencies and m_products point into m_root, and Read repoints them at the loaded
        /// tree's sections.
        /// </summary>
        JSONNode m_root;
        JSONNode m_products;
        JSONNode m_currencies;

        public virtual string FilePath { 
            get { return m_filePath; }
        }
        public virtual string Key {
            get { return m_key; }
            // Also writes the new key into the tree so the next Save stores it. Before Awake the
            // tree is null and only the field changes.
            set {
                m_key = value;
                if (m_root != null)
                    m_root["Key"] = m_key;
            }
        }

        void Awake ()
        {
            Initialize ();
        }

        /// <summary>
        /// The root comes from the overridable InstanceRoot. The sections are created here so
        /// SetCurrency and SetProduct have a place to write before any Read.
        /// </summary>
        protected virtual void Initialize ()
        {
            m_root = InstanceRoot ();
            m_currencies = new JSONClass ();
            m_products = new JSONClass ();
            m_root["Key"] = Key;
            m_root.Add ("Currencies", m_currencies);
            m_root.Add ("Products", m_products);
        }

        public virtual void SetValue (string key, string value)
        {
            // An empty key is ignored here, and GetValue returns an empty string for it.
            if (key.Length <= 0)
                return;
            if (m_root != null)
                m_root[key] = value;
        }

        public virtual string GetValue (string key)
        {
            if (key.Length <= 0)
                return string.Empty;
            if (m_root != null)
                return m_root[key];
            return string.Empty;
        }

        /// <summary>
        /// Flattens the currency's Serialize output into a JSON object stored under c.Id in the
        /// Currencies section.
        /// </summary>
        public virtual void SetCurrency (Currency c)
        {
            JSONClass json = new JSONClass ();
            Dictionary<string, string> dic = c.Serialize ();
            foreach (var element in dic)
            {
                json[element.Key] = element.Value;
            }
            m_currencies.Add (c.Id, json);
        }

        /// <summary>
        /// Returns the Store's own Currency object, or null when Store has none with this id. When
        /// a stored entry exists, its fields are read back and passed to Deserialize, which updates
        /// that object in place.
        /// </summary>
        public virtual Currency GetCurrency (string id)
        {
            Currency c = Store.Instance.FindCurrency (id);
            if (c != null)
            {
                Dictionary<string, string> dic = c.Serialize ();
                Dictionary<string, string> values = new Dictionary<string, string> ();
                JSONNode json = m_currencies[c.Id];
                if (json != null)
                {
                    // Only keys that the current Serialize produces are read, so other stored
                    // fields are ignored.
                    foreach (var element in dic)
                    {
                        values.Add (element.Key, json[element.Key]);
                    }
                    c.Deserialize (values);
                }
            }
            return c;
        }

        public virtual void SetProduct (Product p)
        {
            JSONClass json = new JSONClass ();
            Dictionary<string, string> dic = p.Serialize ();
            foreach (var element in dic)
            {
                json[element.Key] = element.Value;
            }
            m_products.Add (p.Id, json);
        }

        /// <summary>
        /// Follows the same lookup-and-restore path as GetCurrency, using the Products section and
        /// Store.FindProduct.
        /// </summary>
        public virtual Product GetProduct (string id)
        {
            Product p = Store.Instance.FindProduct (id);
            if (p != null)
            {
                Dictionary<string, string> dic = p.Serialize ();
                Dictionary<string, string> values = new Dictionary<string, string> ();
                JSONNode json = m_products[p.Id];
                if (json != null)
                {
                    foreach (var element in dic)
                    {
                        values.Add (element.Key, json[element.Key]);
                    }
                    p.Deserialize (values);
                }
            }
            return p;
        }


        protected virtual JSONNode InstanceRoot ()
        {
            return new JSONClass ();
        }

        protected virtual JSONNode InstanceRoot (string data)
        {
            return JSON.Parse (data);
        }

        /// <summary>
        /// Returns true only when errorMsg ends up empty. A missing file or a key mismatch leaves
        /// the tree in memory as it was, and a file that parses to null is reported as a key
        /// mismatch.
        /// </summary>
        public virtual bool Read (out string errorMsg)
        {
            string filePath = Path.Combine (Application.persistentDataPath, FilePath);
            if (!File.Exists (filePath))
            {
                errorMsg = "File does not exists";
                return false;
            }
            errorMsg = string.Empty;
            StreamReader r = new StreamReader (filePath);
            JSONNode root;
            try
            {
                root = JSON.Parse (r.ReadToEnd ());
            }
            finally
            {
                // finally closes the reader even when parsing throws.
                r.Close ();
            }
            if (root != null && root["Key"].Value.Equals (Key))
            {
                m_root = root;
                m_currencies = m_root["Currencies"];
                m_products = m_root["Products"];
            }
            else
                errorMsg = "Key does not match";
            return errorMsg.Length == 0;
        }

        /// <summary>
        /// Overwrites the whole file with the tree's text and returns true whenever no exception is
        /// thrown.
        /// </summary>
        public virtual bool Save (out string errorMsg)
        {
            errorMsg = string.Empty;
            string filePath = Path.Combine (Application.persistentDataPath, m_filePath);
            StreamWriter w = new StreamWriter (filePath);
            try
            {
                w.Write (m_root.ToString ());
            }
            finally
            {
                w.Close ();
            }
            return true;
        }


    }
}
