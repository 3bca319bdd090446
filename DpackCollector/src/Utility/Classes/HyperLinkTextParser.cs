/*
 * Splits a message into plain text and anchor-tag tokens and turns anchor tokens into WPF
 * Hyperlink elements with their text and target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace DpackCollector.Utility.Classes
{
    public class HyperLinkTextParser
    {
        private const string ANCHOR_REG_EX = "<a[^>]+>[^<]+</a>";
        private const string ANCHOR_TEXT_REG_EX = "<a[^>]+>([^<]+)</a>";
        private const string HREF = "href=['\"]([^'\"]+)['\"]";

        #region Public Methods
        /// <summary>
        /// Regex.Split returns the text between anchors and Matches returns the anchors;
        /// alternating the i-th text with the i-th anchor restores their order and drops empty
        /// text. Example: "See &lt;a href='x'&gt;here&lt;/a&gt; now" gives "See ", the anchor, and
        /// " now".
        /// </summary>
        public string[] SplitInlines(string inputMessage)
        {
            string[] tokens = Regex.Split(inputMessage, ANCHOR_REG_EX);

            MatchCollection matches = Regex.Matches(inputMessage, ANCHOR_REG_EX);

            List<string> convertedTokens = new List<string>();

            for (int i = 0; i < tokens.Count(); i++)
            {
                if (tokens[i] != null && !string.IsNullOrEmpty(tokens[i])) { convertedTokens.Add(tokens[i]); }
                if (matches.Count > i && matches[i] != null && !string.IsNullOrEmpty(matches[i].Value)) { convertedTokens.Add(matches[i].Value); }
            }

            return convertedTokens.ToArray();
        }

        public bool IsTokenALink(string token)
        {
            Match match = Regex.Match(token, ANCHOR_REG_EX);

            return match.Success;
        }

        public Hyperlink GetHyperLinkElement(string token)
        {
            Run anchorTextRun = null;

            // Group 1 captures the visible text between the opening and closing tags.
            Match anchorText = Regex.Match(token, ANCHOR_TEXT_REG_EX);

            if (anchorText.Success && anchorText.Groups != null && anchorText.Groups.Count > 0)
            {
                anchorTextRun = new Run(anchorText.Groups[1].Value);
            }

            Hyperlink link = new Hyperlink(anchorTextRun);

            Match hyperLink = Regex.Match(token, HREF);

            if (hyperLink.Success && hyperLink.Groups != null && hyperLink.Groups.Count > 0)
            {
                // The Uri(string) constructor throws when the captured href is relative or
                // malformed.
                link.NavigateUri = new Uri(hyperLink.Groups[1].Value);
            }

            return link;
        }
        #endregion
    }
}
