using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

namespace Pure.Util
{
    /// <summary>
    /// A key column shared by the table entries; each row's key is its m_tID attribute.
    /// </summary>
    public class CTableEntry<K>
    {
        public K m_tID;
    }

    /// <summary>
    /// A table read from an XML text asset: one element per row, whose attributes name the entry's
    /// fields, e.g. &lt;Row m_tID="okbt" m_sValue="OK"/&gt;. Rows keep their file order. With
    /// bMultiRow several rows may share a key (FindEntry gives the first); otherwise a repeated key
    /// keeps its first row.
    /// </summary>
    public class CTable<K, E> where E : CTableEntry<K>, new()
    {
        bool m_bMultiRow;
        List<KeyValuePair<K, E>> m_Data = new List<KeyValuePair<K, E>>();
        Dictionary<K, E> m_Index = new Dictionary<K, E>();

        public CTable(bool bMultiRow)
        {
            m_bMultiRow = bMultiRow;
        }

        /// <summary>
        /// Reads the text asset at path on the main thread.
        /// </summary>
        public bool Load(string path, int scale)
        {
            TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return false;
            }
            return Load(path, scale, asset.text);
        }

        /// <summary>
        /// Parses xmlText and calls no engine API, so it may run on a worker thread. Empty text
        /// reads the text asset at path instead, which only the main thread may do. Scale is
        /// unused (callers pass 0).
        /// </summary>
        public bool Load(string path, int scale, string xmlText)
        {
            if (string.IsNullOrEmpty(xmlText))
            {
                return Load(path, scale);
            }
            m_Data.Clear();
            m_Index.Clear();
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xmlText);
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Element)
                        continue;
                    E entry = new E();
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        FieldInfo field = typeof(E).GetField(attr.Name);
                        if (field != null)
                            field.SetValue(entry, Convert.ChangeType(attr.Value, field.FieldType, CultureInfo.InvariantCulture));
                    }
                    if (m_Index.ContainsKey(entry.m_tID))
                    {
                        if (!m_bMultiRow)
                            continue;
                    }
                    else
                    {
                        m_Index.Add(entry.m_tID, entry);
                    }
                    m_Data.Add(new KeyValuePair<K, E>(entry.m_tID, entry));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(string.Format("CTable::Load {0} fail: {1}", path, e.Message));
                return false;
            }
            return true;
        }

        public E FindEntry(K key)
        {
            E entry;
            m_Index.TryGetValue(key, out entry);
            return entry;
        }

        public int GetSize()
        {
            return m_Data.Count;
        }

        public List<KeyValuePair<K, E>> GetData()
        {
            return m_Data;
        }
    }
}
