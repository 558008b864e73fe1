// Stand-in for the HTML engine's reader: splits the markup the game writes (<p>, <br>, <font>,
// <img>, entities) into text and tags. The game's src/HTMLEngine files share this namespace.
using System.Collections.Generic;
using System.Text;

namespace HTMLEngine.Core
{
    public class Reader
    {
        private readonly string source;
        private int position;

        /// <summary>The tag just read ("img", "/font"), or null when text was read.</summary>
        public string TagName { get; private set; }
        /// <summary>The text just read, with entities decoded, or the tag's attributes.</summary>
        public string Text { get; private set; }
        public Dictionary<string, string> Attributes { get; private set; }

        public Reader(string source)
        {
            this.source = source ?? string.Empty;
            Attributes = new Dictionary<string, string>();
        }

        /// <summary>Reads the next tag or run of text; false at the end.</summary>
        public bool Read()
        {
            if (position >= source.Length) return false;

            Attributes.Clear();
            if (source[position] == '<')
            {
                int end = source.IndexOf('>', position);
                if (end < 0) end = source.Length - 1;
                string inner = source.Substring(position + 1, end - position - 1).Trim();
                position = end + 1;
                int space = inner.IndexOf(' ');
                TagName = (space < 0 ? inner : inner.Substring(0, space)).ToLowerInvariant();
                Text = space < 0 ? string.Empty : inner.Substring(space + 1);
                ReadAttributes(Text);
                return true;
            }

            int next = source.IndexOf('<', position);
            if (next < 0) next = source.Length;
            TagName = null;
            Text = Decode(source.Substring(position, next - position));
            position = next;
            return true;
        }

        private void ReadAttributes(string text)
        {
            foreach (var part in text.Split(' '))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0) continue;
                Attributes[part.Substring(0, eq).ToLowerInvariant()] = part.Substring(eq + 1).Trim('\'', '"');
            }
        }

        public static string Decode(string text)
        {
            return text.Replace("&nbsp;", " ").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }

        /// <summary>The markup as plain text: text runs, a line per &lt;br&gt;, an image as [src].</summary>
        public static string PlainText(string html)
        {
            var reader = new Reader(html);
            var text = new StringBuilder();
            while (reader.Read())
            {
                if (reader.TagName == null) text.Append(reader.Text);
                else if (reader.TagName == "br") text.Append('\n');
                else if (reader.TagName == "img" && reader.Attributes.ContainsKey("src")) text.Append("[" + reader.Attributes["src"] + "]");
            }
            return text.ToString();
        }
    }
}
