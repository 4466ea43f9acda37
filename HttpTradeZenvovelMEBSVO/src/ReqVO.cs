/*
 * Base class for request values sent to the server: ToXml writes the protocol name as the REQ
 * element's name attribute. Each instance string field whose name is all upper case becomes one
 * child element, in declaration order, with its value escaped.
 */
namespace HttpTrade.Zenvovel.MEBS.VO
{
    using System;
    using System.Reflection;
    using System.Security;
    using System.Text;
    using HttpTrade.Zenvovel.MEBS.Lib;

    /// <summary>
    /// 发送给服务器的请求消息的Value的基类
    /// </summary>
    public class ReqVO
    {
        private ProtocolName myName;

        /// <summary>
        /// 协议名称
        /// </summary>
        public ProtocolName Name
        {
            get { return myName; }
            set { myName = value; }
        }

        /// <summary>
        /// 请求消息的XML：请求的每个大写的字符串字段按声明顺序写成一个元素
        /// </summary>
        public string ToXml()
        {
            StringBuilder sbXml = new StringBuilder("<REQ name=\"" + myName + "\">");
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // GetFields returns fields in no set order. Sorting by metadata token puts one type's
            // fields in their definition order, so CheckUserReqVO comes out as USER_ID,
            // SESSION_ID, MODULE_ID.
            Array.Sort(fields, delegate(FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
            foreach (FieldInfo field in fields)
            {
                // Only upper-case names pass: a field named USER_ID is written, while myName is
                // skipped both for its case and for not being a string.
                if (field.FieldType == typeof(string) && field.Name == field.Name.ToUpperInvariant())
                {
                    // Escape turns < & " into &lt; &amp; &quot;. A null field value escapes to
                    // null and is appended as nothing, giving an empty element.
                    sbXml.Append("<" + field.Name + ">" + SecurityElement.Escape((string)field.GetValue(this)) + "</" + field.Name + ">");
                }
            }
            return sbXml.Append("</REQ>").ToString();
        }
    }
}
