// Stand-in for Contentful.Core.Models: content types, system properties, assets and rich-text nodes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Contentful.Core.Models
{
    /// <summary>
    /// Holds just the model members the app reads, with converters that build rich-text nodes and
    /// assets from Delivery API JSON.
    /// </summary>
    public class SystemProperties
    {
        public string Id { get; set; }
    }

    public class ContentType
    {
        public SystemProperties SystemProperties { get; set; }
    }

    public class Asset
    {
        public File File { get; set; }
    }

    public class File
    {
        public string Url { get; set; }
    }

    public class Mark
    {
        public string Type { get; set; }
    }

    public interface IContent
    {
    }

    public interface IHeading : IContent
    {
        List<IContent> Content { get; set; }
    }

    public abstract class Block : IContent
    {
        public string NodeType { get; set; }
        public List<IContent> Content { get; set; }
    }

    public class Document : Block { }
    public class Paragraph : Block { }
    public class Heading1 : Block, IHeading { }
    public class Heading2 : Block, IHeading { }
    public class Heading3 : Block, IHeading { }
    public class Heading4 : Block, IHeading { }
    public class Heading5 : Block, IHeading { }
    public class Heading6 : Block, IHeading { }
    public class List : Block { }
    public class ListItem : Block { }
    public class Quote : Block { }

    public class Hyperlink : Block
    {
        public HyperlinkData Data { get; set; }
    }

    public class HyperlinkData
    {
        public string Uri { get; set; }
    }

    public class Text : IContent
    {
        public string NodeType { get; set; }
        public string Value { get; set; }
        public List<Mark> Marks { get; set; }
    }

    // Reads a rich-text node by its nodeType; nodes of other types (rules, embeds) are dropped.
    internal class ContentConverter : JsonConverter
    {
        /// <summary>
        /// Both list node types become one List class, told apart only by NodeType. A node of any
        /// type not listed here is read as null and dropped from its parent, while Contentful.Core
        /// has classes for rules and embeds.
        /// </summary>
        private static readonly Dictionary<string, Func<Block>> Blocks = new Dictionary<string, Func<Block>>
        {
            ["document"] = () => new Document(), ["paragraph"] = () => new Paragraph(),
            ["heading-1"] = () => new Heading1(), ["heading-2"] = () => new Heading2(),
            ["heading-3"] = () => new Heading3(), ["heading-4"] = () => new Heading4(),
            ["heading-5"] = () => new Heading5(), ["heading-6"] = () => new Heading6(),
            ["unordered-list"] = () => new List(), ["ordered-list"] = () => new List(),
            ["list-item"] = () => new ListItem(), ["blockquote"] = () => new Quote(),
            ["hyperlink"] = () => new Hyperlink()
        };

        public override bool CanConvert(Type objectType) => typeof(IContent).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            => JToken.Load(reader) is JObject node ? Node(node) : null;

        private static IContent Node(JObject node)
        {
            var type = (string)node["nodeType"];
            if (type == "text")
                return new Text { NodeType = type, Value = (string)node["value"], Marks = node["marks"]?.ToObject<List<Mark>>() ?? new List<Mark>() };
            if (type == null || !Blocks.TryGetValue(type, out var create))
                return null;
            var block = create();
            block.NodeType = type;
            block.Content = (node["content"] as JArray ?? new JArray()).OfType<JObject>().Select(Node).Where(n => n != null).ToList();
            if (block is Hyperlink link)
                link.Data = new HyperlinkData { Uri = (string)node["data"]?["uri"] };
            return block;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }

    // Reads an asset as the Delivery API sends it: {sys, fields: {file: {url}}}.
    internal class AssetConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Asset);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (!(JToken.Load(reader) is JObject asset))
                return null;
            return new Asset { File = asset["fields"]?["file"]?.ToObject<File>() };
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
