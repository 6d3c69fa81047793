/*
 * Builds, in code, the card view for one available certificate: a rounded frame holding a four-row
 * grid, with a full-size background image, an amount headline, a code block, a name, and a bottom
 * strip with the expiry text and a logo. LoadDataTemplate creates and lays out every element and
 * binds its text and visibility to properties of the item in the binding context. GetResource
 * supplies the styles, colours, fonts and image sources, looking first in the resources of the
 * elements in parentValues and then in the application's resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace TalroNor.Views
{
	public partial class AvailableCetificates : Xamarin.Forms.ContentPage
	{
		private sealed partial class ai
		{
			/// <summary>
			/// Returns a new view tree on each call, so each item shown gets its own elements and
			/// bindings. The outer grid is the root that is returned.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid topGrid;
				Frame certificateBox;
				Image imageLogo;
				Label seemore;
				Span amountSpan;
				Label seeMore;
				Label blockTitle;
				Label code;
				Label name;
				Label expire;
				TalroNor.Controls.SvgImage cardIcon;
				Grid blockBottomStrip;
				Grid footerBlock;
				footerBlock = new Grid();
				var _parentNameScope = new NameScope();
				// Registers a fresh name scope on the root, so that each copy of the card keeps
				// its own set of element names.
				NameScope.SetNameScope(footerBlock, _parentNameScope);
				footerBlock.Padding = new Thickness(20, 10);
				footerBlock.Margin = new Thickness(0);
				footerBlock.RowSpacing = 0;
				footerBlock.ColumnSpacing = 0;
				certificateBox = new Frame() {
					BackgroundColor = (Color)GetResource("TransparentColor"),
					CornerRadius = 10,
					IsClippedToBounds = true,
					Padding = new Thickness(-10),
					HasShadow = false
				};
				topGrid = new Grid();
				topGrid.Padding = new Thickness(0, 0);
				topGrid.Margin = new Thickness(0);
				topGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
				topGrid.VerticalOptions = LayoutOptions.FillAndExpand;
				// Two equal star columns split the width half and half, and the four Auto rows
				// each take the height of their content.
				topGrid.ColumnDefinitions.Add(new ColumnDefinition {
					Width = new GridLength(1, GridUnitType.Star)
				});
				topGrid.ColumnDefinitions.Add(new ColumnDefinition {
					Width = new GridLength(1, GridUnitType.Star)
				});
				topGrid.RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});
				topGrid.RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});
				topGrid.RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});
				topGrid.RowDefinitions.Add(new RowDefinition {
					Height = GridLength.Auto
				});
				imageLogo = new Image {
					Source = (ImageSource)GetResource("darknudecardbackground"),
					Aspect = Aspect.Fill,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// The background image spans all four rows and both columns, and it is added
				// first, so every later child draws on top of it.
				Grid.SetRow(imageLogo, 0);
				Grid.SetRowSpan(imageLogo, 4);
				Grid.SetColumn(imageLogo, 0);
				Grid.SetColumnSpan(imageLogo, 2);
				topGrid.Children.Add(imageLogo);
				amountSpan = new Span {
					FontFamily = (string)GetResource("QuincyCFLight"),
					FontSize = 36,
				};
				// The format keeps no decimals, so an amount of 24.99 is shown as "$25".
				amountSpan.SetBinding(Span.TextProperty, new Binding("amount", stringFormat: "${0:F0}"));
				seemore = new Label {
					BackgroundColor = (Color)GetResource("TransparentColor"),
					FontFamily = (string)GetResource("QuincyCFLight"),
					TextColor = (Color)GetResource("Slate"),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin= new Thickness(25,30,0,0),
					FormattedText = new FormattedString {
						Spans =  {
							new Span {
								Text = TalroNor.Resources.TextResources.UpTo,
								TextTransform = TextTransform.Uppercase,
								FontFamily = (string)GetResource("QuincyCFLight"),
								FontSize = 28
							},
							amountSpan,
						}
					}
				};
				// This label and blockTitle sit in the same cell, rows 0 to 1 of column 0. Which
				// one shows depends on the two bound flags, multipleVariantsExist and
				// uniqueVariantsExist.
				seemore.SetBinding(VisualElement.IsVisibleProperty, new Binding("multipleVariantsExist"));
				topGrid.Children.Add(seemore);
				// Grid position is set through attached properties, so it can be set before or
				// after the child is added.
				Grid.SetColumn(seemore, 0);
				Grid.SetRowSpan(seemore, 2);
				Grid.SetRow(seemore, 0);
				blockTitle = new Label {
					BackgroundColor = (Color)GetResource("TransparentColor"),
					FontFamily = (string)GetResource("QuincyCFLight"),
					FontSize = 50,
					TextColor = (Color)GetResource("Slate"),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin= new Thickness(25,26,0,0)
				};
				blockTitle.SetBinding(VisualElement.IsVisibleProperty, new Binding("uniqueVariantsExist"));
				// Formats the amount the same way as amountSpan, but shows it alone and larger,
				// without the prefix text.
				blockTitle.SetBinding(Label.TextProperty, new Binding("amount", stringFormat: "${0:F0}"));
				topGrid.Children.Add(blockTitle);
				Grid.SetColumn(blockTitle, 0);
				Grid.SetRowSpan(blockTitle, 2);
				Grid.SetRow(blockTitle, 0);
				seeMore = new Label {
					Text = TalroNor.Resources.TextResources.Code,
					TextTransform = TextTransform.Uppercase,
					Style = (Style)GetResource("SegmaP4"),
					FontSize = 12,
					CharacterSpacing= 0.5,
					HorizontalOptions= LayoutOptions.End,
					Margin = new Thickness(0, 35, 23, 0),
				};
				Grid.SetColumn(seeMore, 1);
				Grid.SetRow(seeMore, 0);
				topGrid.Children.Add(seeMore);
				code = new Label {
					Style = (Style)GetResource("SegmaP4"),
					FontSize = 12,
					CharacterSpacing= 0.5,
					HorizontalOptions= LayoutOptions.End,
					Margin = new Thickness(0, 0, 23, 0),
					FontAttributes = FontAttributes.Bold,
				};
				// The value is filled in from the item's "code" property. A path that does not
				// match a property does not throw; the label just stays empty.
				code.SetBinding(Label.TextProperty, new Binding("code"));
				Grid.SetColumn(code, 1);
				Grid.SetRow(code, 1);
				topGrid.Children.Add(code);
				name = new Label {
					TextTransform = TextTransform.Uppercase,
					Style = (Style)GetResource("SegmaP1"),
					CharacterSpacing= 0.5,
					LineHeight = 1.2,
					Margin= new Thickness(26,10,26,26)
				};
				name.SetBinding(Label.TextProperty, new Binding("name"));
				Grid.SetRow(name, 2);
				Grid.SetColumn(name, 0);
				Grid.SetColumnSpan(name, 2);
				topGrid.Children.Add(name);
				// In the bottom strip, the Auto column fits the logo and the star column gives the
				// expiry label the rest of the width.
				blockBottomStrip = new Grid {
					Padding= new Thickness(0, 0, 0, 0),
					ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
					}
				};
				Grid.SetRow(blockBottomStrip, 3);
				Grid.SetColumn(blockBottomStrip, 0);
				Grid.SetColumnSpan(blockBottomStrip, 2);
				expire = new Label {
					CharacterSpacing= 0.5,
					HorizontalOptions= LayoutOptions.Start,
					VerticalOptions= LayoutOptions.Center,
					Margin = new Thickness(25, 0, 8, 17)
				};
				Grid.SetColumn(expire, 0);
				// The format string comes from a text resource, so the way the expiration date is
				// placed in the text is set there.
				expire.SetBinding(Label.TextProperty, new Binding("expirationDate", stringFormat: TalroNor.Resources.TextResources.ExpiresIn));
				expire.SetValue(Label.TextTransformProperty, TextTransform.Uppercase);
				expire.Style = (Style)GetResource("SegmaP4");
				expire.FontSize = 12;
				blockBottomStrip.Children.Add(expire);
				cardIcon = new TalroNor.Controls.SvgImage {
					ResourceId = (string)GetResource("TalroNorLogoOnly"),
					Margin = new Thickness(0, 0, 25, 25),
					WidthRequest = 80,
					HorizontalOptions= LayoutOptions.End
				};
				Grid.SetColumn(cardIcon, 1);
				blockBottomStrip.Children.Add(cardIcon);
				topGrid.Children.Add(blockBottomStrip);
				certificateBox.Content = topGrid;
				footerBlock.Children.Add(certificateBox);
				return footerBlock;
			}

			/// <summary>
			/// Checks each entry of parentValues in order and takes the first visual element whose
			/// own resources hold the key. Entries that are not visual elements are skipped.
			/// </summary>
			private object GetResource(string key)
			{
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
						return value;
				}
				// The fallback indexes the application dictionary directly rather than using
				// TryGetValue, so a key found nowhere fails here instead of returning null.
				return Application.Current.Resources[key];
			}
		}
	}
}
