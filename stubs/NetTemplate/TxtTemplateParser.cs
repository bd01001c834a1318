// Stand-in for the NetTemplate text template library (not served): a TxtTemplateParser is given
// TemplateTags (name, value) and ParseTemplateString replaces every {NAME} in the text by the value
// of the tag of that name (a null value by empty text) in one pass; tags it was not given are left
// as they are. Names are matched case-sensitively.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NetTemplate
{
    public class TemplateTag
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public TemplateTag(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    public class TxtTemplateParser
    {
        private readonly Dictionary<string, string> tags = new Dictionary<string, string>();

        public void AddTag(TemplateTag tag)
        {
            tags[tag.Name] = tag.Value ?? string.Empty;
        }

        public string ParseTemplateString(string template)
        {
            return Regex.Replace(template, @"\{(\w+)\}", m =>
            {
                string value;
                return tags.TryGetValue(m.Groups[1].Value, out value) ? value : m.Value;
            });
        }
    }
}
