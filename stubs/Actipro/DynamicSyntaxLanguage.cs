// Stand-in for Actipro SyntaxEditor's dynamic languages: only the members this project's code uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
    public class DynamicSyntaxLanguage : SyntaxLanguage
    {
        DynamicSyntaxLanguage(string key, IEnumerable<string> keywords, bool caseSensitive)
            : base(key, keywords, caseSensitive) { }

        // Reads this project's own plain format:
        // <Language Key="SQL" CaseSensitive="false"><Keywords>SELECT FROM ...</Keywords></Language>
        public static DynamicSyntaxLanguage LoadFromXml(Stream stream, int encryptionKey)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            // Unlike Actipro, which decrypts definitions saved with a non-zero key, this stub
            // throws for any key but 0 and reads only the Keywords text.
            if (encryptionKey != 0) throw new NotSupportedException("Encrypted language definitions are not supported.");
            XmlDocument xml = new XmlDocument();
            xml.Load(stream);
            XmlElement root = xml.DocumentElement;
            List<string> keywords = new List<string>();
            foreach (XmlElement list in root.GetElementsByTagName("Keywords"))
                keywords.AddRange(list.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            return new DynamicSyntaxLanguage(root.GetAttribute("Key"), keywords, root.GetAttribute("CaseSensitive") == "true");
        }
    }
}
