// Stand-in for the Unity engine's WWWForm: text fields sent form-urlencoded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        /// <summary>The fields as application/x-www-form-urlencoded bytes.</summary>
        public byte[] data
        {
            get
            {
                StringBuilder body = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in m_fields)
                {
                    if (body.Length > 0)
                    {
                        body.Append('&');
                    }
                    // Uri.EscapeDataString turns a space into %20, where Unity's WWWForm writes a
                    // plus sign.
                    body.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
                }
                return Encoding.UTF8.GetBytes(body.ToString());
            }
        }
    }
}
