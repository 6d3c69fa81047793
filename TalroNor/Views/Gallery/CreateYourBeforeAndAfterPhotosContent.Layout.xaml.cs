/*
 * Builds the page in code: a back chevron, a title, before and after photo pickers bound to
 * view-model lists and delete commands, and a NEXT label whose color follows IsNextButtonActive.
 */
using System;
using TalroNor.Controls;
using TalroNor.Resources;
using TalroNor.Views.Partial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    public partial class CreateYourBeforeAndAfterPhotosContent : ContentPage
    {
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundImageSourceProperty, "backgorundlanding");
            SetDynamicResource(ControlTemplateProperty, "ShowISITemplate");

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var backImage = new SvgImage
            {
                Margin = new Thickness(10, 18, 0, 10),
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center
            };
            backImage.SetDynamicResource(SvgImage.ResourceIdProperty, "IconChevronLeft");
            backImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentColor");
            Grid.SetRow(backImage, 0);
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += GoBackToSelectTreatment;
            backImage.GestureRecognizers.Add(backTap);
            rootGrid.Children.Add(backImage);

            var titleLabel = new Label
            {
                Text = TextResources.CreateYourBeforeAndAfter,
                TextTransform = TextTransform.Uppercase,
                FontSize = 17,
                CharacterSpacing = 1,
                Margin = new Thickness(10, 18, 0, 10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "SegmaSemiBold");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "Slate");
            Grid.SetRow(titleLabel, 0);
            rootGrid.Children.Add(titleLabel);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(scrollView, 1);

            var contentStack = new StackLayout { Spacing = 0 };

            var topSeparator = new BoxView
            {
                HeightRequest = 1,
                IsVisible = false,
                Opacity = 1
            };
            topSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
            contentStack.Children.Add(topSeparator);

            var photosGrid = new Grid();

            var overlay = new ContentView { Opacity = 0.4 };
            overlay.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentColor");
            photosGrid.Children.Add(overlay);

            var photosStack = new StackLayout
            {
                Opacity = 1,
                Spacing = 0
            };

            var beforeHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var beforeLabel = new Label
            {
                Text = TextResources.SelectABeforePhoto,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15),
                HorizontalTextAlignment = TextAlignment.End
            };
            beforeLabel.SetDynamicResource(Label.FontFamilyProperty, "SegmaRegular");
            beforeLabel.SetDynamicResource(Label.TextColorProperty, "Slate");
            beforeHeader.Children.Add(beforeLabel);

            var beforeTrash = new SvgImage
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 15, 0),
                HeightRequest = 15,
                WidthRequest = 15
            };
            beforeTrash.SetDynamicResource(SvgImage.ResourceIdProperty, "iconTrashCan");
            beforeTrash.SetDynamicResource(SvgImage.TintColorProperty, "PrimaryBlue");
            beforeTrash.SetBinding(VisualElement.IsVisibleProperty, "ShowTrashIconBefore");
            beforeTrash.SetBinding(VisualElement.IsEnabledProperty, "ShowTrashIconBefore");
            var beforeTrashTap = new TapGestureRecognizer();
            beforeTrashTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteBeforeImageCommand");
            beforeTrash.GestureRecognizers.Add(beforeTrashTap);
            beforeHeader.Children.Add(beforeTrash);

            photosStack.Children.Add(beforeHeader);

            var beforeSeparator = new BoxView
            {
                HeightRequest = 1,
                IsVisible = false
            };
            beforeSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentColor");
            photosStack.Children.Add(beforeSeparator);

            var beforeCollection = new CollectionView
            {
                HeightRequest = 125,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                SelectionMode = SelectionMode.Single,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    HorizontalItemSpacing = 2
                }
            };
            beforeCollection.SetBinding(ItemsView.ItemsSourceProperty, "ImagenesBefore");
            beforeCollection.SetBinding(VisualElement.WidthRequestProperty, "WidthCollectionBefore");
            beforeCollection.SelectionChanged += SetCurrentBeforeImage;
            beforeCollection.ItemTemplate = CreatePhotoItemTemplate();
            photosStack.Children.Add(beforeCollection);

            var afterSeparator = new BoxView
            {
                IsVisible = false,
                HeightRequest = 1
            };
            afterSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
            photosStack.Children.Add(afterSeparator);

            var afterHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var afterLabel = new Label
            {
                Text = TextResources.SelectAnAfterPhoto,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15)
            };
            afterLabel.SetDynamicResource(Label.FontFamilyProperty, "SegmaRegular");
            afterLabel.SetDynamicResource(Label.TextColorProperty, "Slate");
            afterHeader.Children.Add(afterLabel);

            var afterTrash = new SvgImage
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 15, 0),
                HeightRequest = 15,
                WidthRequest = 15
            };
            afterTrash.SetDynamicResource(SvgImage.ResourceIdProperty, "iconTrashCan");
            afterTrash.SetDynamicResource(SvgImage.TintColorProperty, "PrimaryBlue");
            afterTrash.SetBinding(VisualElement.IsVisibleProperty, "ShowTrashIconAfter");
            afterTrash.SetBinding(VisualElement.IsEnabledProperty, "ShowTrashIconAfter");
            var afterTrashTap = new TapGestureRecognizer();
            afterTrashTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteAfterImageCommand");
            afterTrash.GestureRecognizers.Add(afterTrashTap);
            afterHeader.Children.Add(afterTrash);

            photosStack.Children.Add(afterHeader);
            photosGrid.Children.Add(photosStack);
            contentStack.Children.Add(photosGrid);

            var middleSeparator = new BoxView
            {
                HeightRequest = 1,
                IsVisible = false,
                Opacity = 1
            };
            middleSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
            contentStack.Children.Add(middleSeparator);

            var afterCollectionStack = new StackLayout();

            var afterCollection = new CollectionView
            {
                HeightRequest = 125,
                HorizontalOptions = LayoutOptions.Center,
                SelectionMode = SelectionMode.Single,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    HorizontalItemSpacing = 2
                }
            };
            afterCollection.SetBinding(ItemsView.ItemsSourceProperty, "ImagenesAfter");
            afterCollection.SetBinding(VisualElement.WidthRequestProperty, "WidthCollectionAfter");
            afterCollection.SelectionChanged += SetCurrentAfterImage;
            afterCollection.ItemTemplate = CreatePhotoItemTemplate();
            afterCollectionStack.Children.Add(afterCollection);
            contentStack.Children.Add(afterCollectionStack);

            var footerStack = new StackLayout();
            footerStack.Children.Add(new ResultsFromYourTreatmentContent());

            var nextStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            nextStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentColor");
            var nextTap = new TapGestureRecognizer();
            nextTap.Tapped += NextLabelClicked;
            nextStack.GestureRecognizers.Add(nextTap);

            var nextLabel = new Label
            {
                Text = TextResources.NEXT,
                FontSize = 14,
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            nextLabel.SetDynamicResource(Label.FontFamilyProperty, "SegmaBold");

            var nextActiveTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsNextButtonActive"),
                Value = "True"
            };
            nextActiveTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = GetResource("PrimaryBlue")
            });
            nextLabel.Triggers.Add(nextActiveTrigger);

            var nextInactiveTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsNextButtonActive"),
                Value = "False"
            };
            nextInactiveTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = GetResource("InactiveGray")
            });
            nextLabel.Triggers.Add(nextInactiveTrigger);

            nextStack.Children.Add(nextLabel);
            footerStack.Children.Add(nextStack);
            contentStack.Children.Add(footerStack);

            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        private object GetResource(string key)
        {
            // Looks in the page's own resources first, then in the application-wide dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
