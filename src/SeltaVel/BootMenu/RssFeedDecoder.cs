/*
 * Decodes an RSS feed into reader-ready articles. The constructor cuts the feed into item chunks.
 * Decode(i) reads one chunk's tags into a DataStore whose first element is a link to the full
 * article, followed by the elements parsed from the description markup. The description is
 * unescaped and has list and line-break markup flattened, then split at image, div-header and link
 * openers. Each piece becomes an image, a header, a link or a paragraph, and any text trailing a
 * tag becomes a paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;

namespace SeltaVel.BootMenu
{
    public class RssFeedDecoder
    {
        private List<string> FeedBits = new List<string>();
        public int FeedItems => FeedBits.Count;

        public RssFeedDecoder(string rss)
        {
            var split = rss.Split(new []{"<item>"},StringSplitOptions.RemoveEmptyEntries).ToList();
            // Drops the first chunk, which is the channel text before the first "<item>". A
            // non-empty feed with no "<item>" therefore ends up with zero items.
            split.RemoveAt(0);
            FeedBits = split;
        }

        /// <summary>
        /// i must lie in 0 to FeedItems-1. The indexing sits before the try, so a bad index throws
        /// to the caller. The result is false if any of the five tags is missing, or if an
        /// exception is logged.
        /// </summary>
        public bool Decode(int i, out DataStore data)
        {
            data = new DataStore();
            var feedBit = FeedBits[i];

            try
            {
                if (Strings.GetBetween(feedBit, "<title>", "</title>", out var title))
                {
                    if (Strings.GetBetween(feedBit, "<description>", "</description>", out var desc))
                    {
                        if (Strings.GetBetween(feedBit, "<pubDate>", "</pubDate>", out var pubDate))
                        {
                            if (Strings.GetBetween(feedBit, "<guid isPermaLink=\"true\">", "</guid>", out var guid))
                            {
                                if (Strings.GetBetween(feedBit, "<author>", "</author>", out var author))
                                {
                                    data.AddLink(guid, "-link to full article-");
                                    DecodeDescription(data, desc);
                                    data.Title = StringTidyUp(title);
                                    data.Date = FormatDate(pubDate);
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AdvLogger.LogException("RSS feed could not be decoded", e, LogOptions.Everywhere);
            }

            return false;
        }

        private string FormatDate(string date)
        {
            // Given "Day, DD Mon YYYY hh:mm:ss +zone", the text between ", " and " +" is "DD Mon
            // YYYY hh:mm:ss". Its last space is at index 11, which is greater than 8, so the
            // result is "DD Mon YYYY". Without those markers the raw date is returned.
            if (Strings.GetBetween(date, ", ", " +", out var n))
            {
                var lastIndexOf = n.LastIndexOf(' ');
                if (lastIndexOf > 8)
                {
                    return n.Substring(0, lastIndexOf);
                }
                else
                {
                    return n;
                }
            }
            else
            {
                return date;
            }
        }

        /// <summary>
        /// Turns escaped angle brackets and quotes back into characters. It also turns breaks into
        /// newlines and list items into lines starting with "-", and removes list wrappers. A plain
        /// "&amp;amp;" is left unchanged.
        /// </summary>
        private string StringTidyUp(string rss)
        {
            rss = rss.Replace("&lt;", "<");
            rss = rss.Replace("&gt;", ">");
            // The double-escaped forms are replaced after the single ones, so "&amp;gt;" still
            // turns into ">" here.
            rss = rss.Replace("&amp;gt;", ">");
            rss = rss.Replace("&amp;lt;", "<");
            rss = rss.Replace("&quot;", "\"");
            rss = rss.Replace("&amp;quot;", "\"");
            rss = rss.Replace("<br>", "\n");
            rss = rss.Replace("<ul class=\"bb_ul\">", "");
            rss = rss.Replace("</ul>", "");
            rss = rss.Replace("<li>", "\n-");
            rss = rss.Replace("</li>", "");
            return rss;
        }

        private void DecodeDescription(DataStore data, string rss)
        {
            // Tidying happens first, so escaped markup becomes real tags that the split below can
            // find.
            rss = StringTidyUp(rss);

            // Splitting removes the opener itself. An image piece therefore starts with " src", a
            // header piece starts with "s=", and a link piece contains "\"bb_link\"".
            var split = rss.Split(new[] { "<img", "<div clas", "<a class=" }, StringSplitOptions.RemoveEmptyEntries);
            int indexOf;
            int indexOfEnder;

            foreach (var s in split)
            {
                indexOf = s.IndexOf(" src");
                if (indexOf == 0) // is an image
                {
                    indexOfEnder = s.IndexOf("/>");
                    // With indexOf at 0, this takes the piece through the closing "/>". The "<img"
                    // prefix is restored for ExtractImageUrl.
                    var substring = "<img" + s.Substring(indexOf, indexOfEnder + 2);
                    if (ExtractImageUrl(substring, out var url))
                    {
                        data.AddImage(url);

                        // The remainder skips "/>" plus one more character. Whatever is left
                        // becomes a paragraph.
                        if (s.Length > indexOfEnder + 3)
                        {
                            var remainder = s.Substring(indexOfEnder + 3);
                            data.AddParagraph(remainder);
                        }
                    }
                }
                else
                {
                    indexOf = s.IndexOf("s=");
                    if (indexOf == 0) // is a header
                    {
                        indexOfEnder = s.IndexOf("/div>");
                        // Cuts the piece through "/div>", and the remainder below skips that and
                        // one more character.
                        var substring = "div clas" + s.Substring(indexOf, indexOfEnder + 5);
                        if (ExtractHeader(substring, out var type, out var headerString))
                        {
                            if (type == 1)
                            {
                                data.AddHeader1(headerString);
                            }
                            else if (type == 2)
                            {
                                data.AddHeader2(headerString);
                            }
                            else if (type == 3)
                            {
                                data.AddHeader3(headerString);
                            }

                            if (s.Length > indexOfEnder + 6)
                            {
                                var remainder = s.Substring(indexOfEnder + 6);
                                data.AddParagraph(remainder);
                            }
                        }
                    }
                    else
                    {
                        indexOf = s.IndexOf("\"bb_link\"");
                        if (indexOf != -1) // is a link
                        {
                            // The link is cut at "</span>". Text beyond it, after one skipped
                            // character, becomes a paragraph even if extraction failed.
                            indexOfEnder = s.IndexOf("</span>");
                            var substring = "<a class=" + s.Substring(indexOf, indexOfEnder + 7);
                            if (ExtractLink(substring, out var url, out var text))
                            {
                                data.AddLink(url, text);
                            }

                            if (s.Length > indexOfEnder + 8)
                            {
                                var remainder = s.Substring(indexOfEnder + 8);
                                data.AddParagraph(remainder);
                            }
                        }
                        else
                        {
                            data.AddParagraph(s);
                        }
                    }
                }
            }
        }

        private bool ExtractLink(string linkCode, out string url, out string text)
        {
            int i = 0;
            url   = "";
            // The second quoted value is the URL. In `<a class="bb_link" href="X">`, the first
            // quoted value is the class and the second is X.
            foreach (string contents in Strings.ContentsOfQuotes(linkCode))
            {
                if (i == 1)
                {
                    url = contents;
                }

                i++;
            }

            if (url == "")
            {
                text = "";
                return false;
            }

            // The link text lies between the first ">" and "</a>".
            if (Strings.GetBetween(linkCode, ">", "</a>", out text))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        private bool ExtractHeader(string substring, out int headerType, out string headerString)
        {
            // The header text lies between the first ">" and the next "<". Classes are checked
            // from h3 down, and a missing class counts as 3.
            if (Strings.GetBetween(substring, ">", "<", out headerString))
            {
                if (substring.Contains("bb_h3"))
                {
                    headerType = 3;
                }
                else if (substring.Contains("bb_h2"))
                {
                    headerType = 2;
                }
                else if (substring.Contains("bb_h1"))
                {
                    headerType = 1;
                }
                else
                {
                    headerType = 3;
                }

                return true;
            }
            else
            {
                headerString = "";
                headerType = 1;
                return false;
            }
        }

        private bool ExtractImageUrl(string substring, out string url)
        {
            if (Strings.GetBetween(substring, "\"", "\"", out url))
            {
                // Drops any query string: "a.png?x=1" becomes "a.png".
                url = url.Split('?').FirstOrDefault();
                return true;
            }
            else
            {
                url = "";
                return false;
            }
        }
    }
}
