using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace pRoMiSeLanguage
{
    /// <summary>
    /// One display text of a language XML file.
    /// </summary>
    public class Language_Data
    {
        public string Lang { get; set; }
    }

    public class pRoMiSeLanguage
    {
        /// <summary>
        /// The texts of the XML file at filePath, in file order, whose PageID, GroupID, ItemID and LangID
        /// match each argument that is not -1.
        /// </summary>
        public static List<Language_Data> ListLangInfo(int pageID, int groupID, int itemID, int langID, string filePath)
        {
            List<Language_Data> langList = new List<Language_Data>();
            XmlDocument doc = new XmlDocument();

            using (StreamReader reader = new StreamReader(filePath))
            {
                doc.Load(reader);
            }
            foreach (XmlElement text in doc.DocumentElement.GetElementsByTagName("Text"))
            {
                if (isMatch(text, "PageID", pageID) && isMatch(text, "GroupID", groupID)
                    && isMatch(text, "ItemID", itemID) && isMatch(text, "LangID", langID))
                {
                    Language_Data langData = new Language_Data();
                    langData.Lang = text.InnerText;
                    langList.Add(langData);
                }
            }
            return langList;
        }

        private static bool isMatch(XmlElement text, string key, int value)
        {
            return value == -1 || text.GetAttribute(key) == value.ToString();
        }
    }
}
