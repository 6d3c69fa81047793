/*
 * Turns Contentful rich-text nodes into either a flat string dictionary or a Xamarin.Forms view
 * tree. DocumentToStringConverter walks the top-level nodes once and collects a title, a body and
 * link text under fixed keys. DocumentToRichTextConverter builds one Label per heading or
 * paragraph and calls itself on the children of lists, list items and quotes, nesting the layouts
 * it returns. Both AddTextSpan overloads take bold and italic from GetFontAttributes, and link
 * spans share the static _openUrl command, which opens the tapped URI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Contentful.Core.Models;
using Prism.Commands;
using Xamarin.Forms;

namespace TalroNor.Helpers
{
    public class ContentfulHelper
    {
        /// <summary>
        /// Shared by every link span; the URI arrives as the tap's CommandParameter and is opened
        /// on the main thread without waiting for the result.
        /// </summary>
        private static DelegateCommand<string> _openUrl = new DelegateCommand<string>(url =>
        {
            Device.BeginInvokeOnMainThread(async () => { await Xamarin.Essentials.Launcher.OpenAsync(url); });
        });

        /// <summary>
        /// Returns a dictionary that always holds DocumentBody, plus DocumentTitle and ButtonLink
        /// when a heading or link is present. Any exception is caught and yields an empty
        /// dictionary instead. This includes Add throwing on a second title or link, or Cast
        /// failing on a child that is not Text.
        /// </summary>
        public static Dictionary<string, string> DocumentToStringConverter(List<IContent> content)
        {
            try
            {
                var textContent = string.Empty;
                var documentContent = new Dictionary<string, string>()
                {
                    ["DocumentBody"] = string.Empty
                };
                foreach (var item in content)
                {
                    switch (item)
                    {
                        case IHeading headerContent:
                            // Each text run of the heading is added under the same key, so a
                            // heading with two runs throws on the second Add.
                            headerContent.Content.Cast<Text>().ToList().ForEach((textItem) =>
                            {
                                documentContent.Add("DocumentTitle", textItem.Value.RemoveStringTokens());
                            });
                            break;
                        case Paragraph paragraph:
                            paragraph.Content.ForEach(paragraphItem =>
                            {
                                switch (paragraphItem)
                                {
                                    case Text text:
                                        // Body text keeps its markup except for the dropped "--"
                                        // and the simplified span tags, and the runs are joined
                                        // with no separator.
                                        textContent = text.Value.RemoveWebStringTokens();
                                        if (!string.IsNullOrEmpty(text.Value.RemoveWebStringTokens()))
                                        {
                                            documentContent["DocumentBody"] += textContent;
                                        }
                                        break;
                                    case Hyperlink hyperlink:
                                        hyperlink.Content.Cast<Text>().ToList().ForEach((textItem) =>
                                        {
                                           // ButtonLink receives the link's visible text, not its
                                           // URI, whether the link sits inside a paragraph or at
                                           // the top level.
                                           documentContent.Add("ButtonLink",textItem.Value.RemoveStringTokens());
                                        });
                                        break;
                                }
                            });
                            break;
                        case Hyperlink hyperlink:
                            hyperlink.Content.Cast<Text>().ToList().ForEach((textItem) =>
                            {
                                documentContent.Add("ButtonLink", textItem.Value.RemoveStringTokens());
                            });
                            break;
                    }
                }
                return documentContent;
            }
            catch (Exception e)
            {
                return new Dictionary<string, string>();
            }
        }


        /// <summary>
        /// Returns a vertical StackLayout with no spacing whose children follow the order of the
        /// input nodes. Node types other than headings, paragraphs, lists, list items and quotes
        /// add nothing.
        /// </summary>
        public static View DocumentToRichTextConverter(List<IContent> content)
        {
            var outputStackView = new StackLayout()
            {
                Spacing = 0
            };
            foreach (var item in content)
            {
                // A fresh Label is made for each node but attached only when spans were added to
                // it, so empty headings and paragraphs leave no gap.
                var outputLabel = new Label()
                {
                    Style = Application.Current.Resources["ContentfulRichTextOutputLabel"] as Style,
                    FormattedText = new FormattedString()
                {},
                Margin = new Thickness(0, 5, 0, 5)
                };
                switch (item)
                {
                    case IHeading headerContent:
                        headerContent.Content.Cast<Text>().ToList().ForEach(headerItem =>
                        {
                            // Only nodes tagged "text" become spans, and the size comes from the
                            // heading level; for example, a Heading2 gives 22.
                            if (headerItem.NodeType == "text")
                            {
                                var span = AddTextSpan(headerItem.Value.RemoveStringTokens(), headerItem.Marks, SetHeaderFontSize(headerContent), "#516181");
                                span.TextDecorations=GetTextDecorations(headerItem.Marks);
                                outputLabel.FormattedText.Spans.Add(span);
                            }
                        });
                        if (outputLabel.FormattedText.Spans.Count > 0)
                        {
                            outputStackView.Children.Add(outputLabel);
                        }
                        break;
                    case Paragraph paragraphContent:
                        foreach(var paragraphItem in paragraphContent.Content)
                        {
                            switch (paragraphItem)
                            {
                                case Text text:
                                {
                                    // Plain paragraph text is 12 points in the same color as
                                    // headings, with bold, italic and underline taken from its
                                    // marks.
                                    var span = AddTextSpan(text.Value.RemoveStringTokens(), text.Marks, 12, "#516181");
                                    span.TextDecorations=GetTextDecorations(text.Marks);
                                    outputLabel.FormattedText.Spans.Add(span);
                                    break;
                                }
                                case Hyperlink hyperlink:
                                    hyperlink.Content.Cast<Text>().ToList().ForEach(subItem =>
                                    {
                                        // Each run of a link becomes a blue, underlined span that
                                        // opens hyperlink.Data.Uri when tapped, so all runs of one
                                        // link share the same target.
                                        outputLabel.FormattedText.Spans.Add(AddTextSpan(subItem.Value.RemoveStringTokens(), hyperlink.Data.Uri, subItem.Marks, 12));
                                    });
                                    DocumentToRichTextConverter(hyperlink.Content);
                                    break;
                            }
                        }
                        if (outputLabel.FormattedText.Spans.Count > 0)
                        {
                            outputStackView.Children.Add(outputLabel);
                        }
                        break;
                    case List listContent:
                        // Only lists whose NodeType is "unordered-list" are rendered; other lists
                        // produce no view. Their children are converted recursively, so each list
                        // item reaches the ListItem case below.
                        if (listContent.NodeType == "unordered-list")
                        {
                            View listView = DocumentToRichTextConverter(listContent.Content);
                            outputStackView.Children.Add(listView);
                        }
                        break;
                    case ListItem listItemContent:
                        if (listItemContent.NodeType == "list-item")
                        {
                            View listItemView = DocumentToRichTextConverter(listItemContent.Content);
                            // The bullet sits left of the item's content in a horizontal row. Its
                            // negative top margin moves it up 6 units, and a right margin of 5
                            // separates it from the text.
                            Label bulletLabel = new Label
                            {
                                Text = "·",
                               FontSize=26,
                               VerticalOptions = LayoutOptions.StartAndExpand,
                               VerticalTextAlignment = TextAlignment.Start,
                               Margin = new Thickness(0, -6, 5, 2)
                            };

                            StackLayout horizontalStackLayout = new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(0,2,0,2),
                                Spacing = 0
                            };
                            horizontalStackLayout.Children.Add(bulletLabel);
                            horizontalStackLayout.Children.Add(listItemView);
                            outputStackView.Children.Add(horizontalStackLayout);
                        }
                        break;
                    case Quote quote:
                        // A quote's contents are converted recursively and shown inside a
                        // container with 0.8 opacity and a 10-unit margin on every side.
                        StackLayout quoteContainer = new StackLayout
                        {
                            Opacity=0.8,
                            Margin = new Thickness(10)
                        };
                        View quoteContents = DocumentToRichTextConverter(quote.Content);
                        quoteContainer.Children.Add(quoteContents);
                        outputStackView.Children.Add(quoteContainer);
                        break;                    
                }
            }
            return outputStackView;
        }

        /// <summary>
        /// Builds a span that does not respond to taps; textColor must be a hex string that
        /// Color.FromHex accepts.
        /// </summary>
        private static Span AddTextSpan(string text, List<Mark> marks, int fontSize, string textColor)
        {
            return new Span()
            {
                Text = text,
                FontSize = fontSize,
                TextColor = Color.FromHex(textColor),
                FontAttributes = GetFontAttributes(marks)
            };
        }
        /// <summary>
        /// Link spans ignore color and underline marks: they are always blue and underlined, and
        /// only bold and italic come from the marks.
        /// </summary>
        private static Span AddTextSpan(string text, string hyperlink, List<Mark> marks, int fontSize)
        {
            var span= new Span()
            {
                Text = text,
                FontSize = fontSize,
                TextColor = Color.Blue,
                FontAttributes = GetFontAttributes(marks)
            };
            span.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = _openUrl,
                CommandParameter = hyperlink
            });
            span.TextDecorations = TextDecorations.Underline;
            return span;
        }
        /// <summary>
        /// Returns Underline when any mark has type "underline"; otherwise, including for a null or
        /// empty list, returns None.
        /// </summary>
        private static TextDecorations GetTextDecorations(List<Mark> marks)
        {
            if (marks == null || !marks.Any())
            {
                return TextDecorations.None;
            }
            else
            {
               if(marks.Any(mark => mark.Type == "underline"))
               {
                    return TextDecorations.Underline;
               }     
            }
            return TextDecorations.None;
        }

        /// <summary>
        /// Maps marks to bold and italic. A single mark gives Bold or Italic, or None for any other
        /// type. Exactly two marks, both bold or italic, give Bold and Italic together. Other
        /// combinations give None; for example, bold plus underline gives None here, since
        /// underline is handled by GetTextDecorations.
        /// </summary>
        private static FontAttributes GetFontAttributes(List<Mark> marks)
        {
            if(marks == null || !marks.Any())
            {
                return FontAttributes.None;
            }
            else
            {
                var marksValidTokens = new string[] { "bold", "italic" };
                if (marks.Count == 1)
                {
                    if (marks.Any(mark => mark.Type == "bold"))
                    {
                        return FontAttributes.Bold;
                    }
                    else if (marks.Any(mark => mark.Type=="italic"))
                    {
                        return FontAttributes.Italic;
                    }
                }
                else if(marks.Count == 2 && marks.All(mark => marksValidTokens.Contains(mark.Type)))
                {
                    return FontAttributes.Bold | FontAttributes.Italic;
                }
            }
            return FontAttributes.None;
        }

        /// <summary>
        /// Maps heading levels 1 to 6 to sizes 24 down to 14 in steps of 2; any other heading type
        /// gets 18.
        /// </summary>
        private static int SetHeaderFontSize(IHeading heading)
            {
            switch(heading)
                {
                case Heading1 _:
                        return 24;
                case Heading2 _:
                    return 22;
                case Heading3 _:
                    return 20;
                case Heading4 _:
                    return 18;
                case Heading5 _:
                    return 16;
                case Heading6 _:
                    return 14;
                default:
                    return 18;
            }
        }
    }
}
