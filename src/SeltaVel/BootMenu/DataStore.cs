/*
 * Holds one decoded article: a title, a date string and an ordered list of elements. Each Add
 * method appends a single element of the matching kind. A reader later spawns the elements in list
 * order.
 */
using System.Collections.Generic;

namespace SeltaVel.BootMenu
{
    public class DataStore
    {
        /// <summary>
        /// Title and Date start as empty strings rather than null until a decoder fills them.
        /// </summary>
        public string Title { get; set; } = "";
        public string Date { get; set; } = "";

        public void AddHeader1(string toString)
        {
            Elements.Add(new DataHeader1(toString));
        }
        public void AddHeader2(string toString)
        {
            Elements.Add(new DataHeader2(toString));
        }

        public void AddHeader3(string toString)
        {
            Elements.Add(new DataHeader3(toString));
        }

        public void AddParagraph(string toString)
        {
            Elements.Add(new DataParagraph(toString));
        }

        public void AddImage(string substring)
        {
            Elements.Add(new DataPicture(substring));
        }

        public void AddLink(string url, string text)
        {
            Elements.Add(new DataLink(url, text));
        }

        public List<IDataElement> Elements = new List<IDataElement>();
    }
}
