/*
 * Builds the page's views in code: before and after photo pickers, a treatment dropdown list and a
 * create button, bound by property name to the binding context.
 */
using TalroNor.Controls;
using TalroNor.Resources;
using TalroNor.ViewModels.Gallery;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    public partial class SkipAheadContent : ContentPage
    {
        /// <summary>
        /// Unlike the other views, this list is kept in a field so code outside this method can
        /// reach it.
        /// </summary>
        private ListView TreatmentList;

        private static T GetResource<T>(string key)
        {
            // The cast throws if the key is missing or holds another type.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundImageSource = GetResource<ImageSource>("backgorundlanding");
            ControlTemplate = GetResource<ControlTemplate>("ShowISITemplate");

            // Header with back arrow and title
            var backIcon = new SvgImage
            {
                ResourceId = GetResource<string>("IconChevronLeft"),
                BackgroundColor = GetResource<Color>("TransparentColor"),
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(18, 18, 0, 30)
            };
            Grid.SetRow(backIcon, 0);
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += GoBackToGalleryMainPage;
            backIcon.GestureRecognizers.Add(backTap);

            var titleLabel = new Label
            {
                Text = TextResources.CreateYourBeforeAndAfter,
                TextTransform = TextTransform.Uppercase,
                FontFamily = GetResource<string>("SegmaSemiBold"),
                FontSize = 17,
                TextColor = GetResource<Color>("Slate"),
                CharacterSpacing = 1,
                Margin = new Thickness(18, 18, 0, 30),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);

            var headerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };
            headerGrid.Children.Add(backIcon);
            headerGrid.Children.Add(titleLabel);

            // Before photos
            var beforeLabel = new Label
            {
                Text = TextResources.SelectABeforePhoto,
                FontFamily = GetResource<string>("SegmaRegular"),
                FontSize = 15,
                TextColor = GetResource<Color>("Slate"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10)
            };
            Grid.SetRow(beforeLabel, 0);

            var deleteBeforeIcon = new SvgImage
            {
                ResourceId = GetResource<string>("iconTrashCan"),
                TintColor = GetResource<Color>("PrimaryBlue"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 15, 0),
                HeightRequest = 15,
                WidthRequest = 15
            };
            deleteBeforeIcon.SetBinding(IsVisibleProperty, "ShowTrashIconBefore");
            deleteBeforeIcon.SetBinding(IsEnabledProperty, "ShowTrashIconBefore");
            var deleteBeforeTap = new TapGestureRecognizer();
            deleteBeforeTap.Tapped += DeleteBeforeImageSelected;
            deleteBeforeIcon.GestureRecognizers.Add(deleteBeforeTap);

            var beforeHeaderGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };
            beforeHeaderGrid.Children.Add(beforeLabel);
            beforeHeaderGrid.Children.Add(deleteBeforeIcon);

            var beforeImages = new CollectionView
            {
                HeightRequest = 125,
                SelectionMode = SelectionMode.Single,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = GetResource<Color>("TransparentColor"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 1 },
                ItemTemplate = CreateTreatmentItemTemplate()
            };
            beforeImages.SetBinding(ItemsView.ItemsSourceProperty, "ImagenesBefore");
            beforeImages.SelectionChanged += SetCurrentBeforeImage;

            var beforeSection = new StackLayout
            {
                BackgroundColor = GetResource<Color>("TransparentColor")
            };
            beforeSection.Children.Add(beforeHeaderGrid);
            beforeSection.Children.Add(beforeImages);

            // After photos
            var afterLabel = new Label
            {
                Text = TextResources.SelectAnAfterPhoto,
                FontFamily = GetResource<string>("SegmaRegular"),
                FontSize = 15,
                TextColor = GetResource<Color>("Slate"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10)
            };
            Grid.SetRow(afterLabel, 0);

            var deleteAfterIcon = new SvgImage
            {
                ResourceId = GetResource<string>("iconTrashCan"),
                TintColor = GetResource<Color>("PrimaryBlue"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 15, 0),
                HeightRequest = 15,
                WidthRequest = 15
            };
            deleteAfterIcon.SetBinding(IsVisibleProperty, "ShowTrashIconAfter");
            deleteAfterIcon.SetBinding(IsEnabledProperty, "ShowTrashIconAfter");
            var deleteAfterTap = new TapGestureRecognizer();
            deleteAfterTap.Tapped += DeleteAfterImageSelected;
            deleteAfterIcon.GestureRecognizers.Add(deleteAfterTap);

            var afterHeaderGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };
            afterHeaderGrid.Children.Add(afterLabel);
            afterHeaderGrid.Children.Add(deleteAfterIcon);

            var afterImages = new CollectionView
            {
                HeightRequest = 125,
                SelectionMode = SelectionMode.Single,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 1 },
                ItemTemplate = CreateTreatmentItemTemplate()
            };
            afterImages.SetBinding(ItemsView.ItemsSourceProperty, "ImagenesAfter");
            afterImages.SelectionChanged += SetCurrentAfterImage;

            var afterSection = new StackLayout
            {
                BackgroundColor = GetResource<Color>("TransparentColor")
            };
            afterSection.Children.Add(afterHeaderGrid);
            afterSection.Children.Add(afterImages);

            // Treatment selection
            var treatmentLabel = new Label
            {
                Text = TextResources.TreatmentAssociatedWithPhotos,
                FontFamily = GetResource<string>("SegmaMedium"),
                FontSize = 13,
                TextColor = GetResource<Color>("Slate"),
                Margin = new Thickness(20, 10, 10, 17)
            };

            var selectedTreatmentLabel = new Label
            {
                FontFamily = GetResource<string>("SegmaMedium"),
                FontSize = 13,
                TextColor = GetResource<Color>("Slate"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            selectedTreatmentLabel.SetBinding(Label.TextProperty, "SelectedDateTreatment", BindingMode.TwoWay);
            Grid.SetColumn(selectedTreatmentLabel, 0);

            var chevronDownIcon = new SvgImage
            {
                ResourceId = GetResource<string>("IconChevronDown"),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10
            };
            Grid.SetColumn(chevronDownIcon, 1);

            var dropdownGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            dropdownGrid.Children.Add(selectedTreatmentLabel);
            dropdownGrid.Children.Add(chevronDownIcon);

            var dropdownContainer = new Grid
            {
                Margin = new Thickness(0, -20)
            };
            dropdownContainer.Children.Add(dropdownGrid);

            var dropdownFrame = new Frame
            {
                BackgroundColor = GetResource<Color>("White"),
                CornerRadius = 0,
                BorderColor = GetResource<Color>("Nude4"),
                HasShadow = false,
                HeightRequest = 20,
                Padding = new Thickness(20, 12),
                Content = dropdownContainer
            };
            var dropdownTap = new TapGestureRecognizer();
            dropdownTap.Tapped += ShowListTreatmentTapped;
            dropdownFrame.GestureRecognizers.Add(dropdownTap);

            TreatmentList = new ListView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SeparatorColor = GetResource<Color>("TransparentColor"),
                RowHeight = 30,
                HasUnevenRows = false,
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            TreatmentList.SetBinding(ListView.ItemsSourceProperty, "TreatmentDates");
            TreatmentList.SetBinding(HeightRequestProperty, "Heightlist");
            TreatmentList.ItemSelected += ListView_ItemSelected;

            var treatmentListFrame = new Frame
            {
                BackgroundColor = GetResource<Color>("White"),
                CornerRadius = 0,
                BorderColor = GetResource<Color>("Nude4"),
                Padding = new Thickness(20, 0),
                HasShadow = false,
                Content = TreatmentList
            };
            treatmentListFrame.SetBinding(IsVisibleProperty, "IsDropdownSelected");
            treatmentListFrame.SetBinding(HeightRequestProperty, "Heightlist");

            var dropdownStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(40, 0, 40, 0)
            };
            dropdownStack.Children.Add(dropdownFrame);
            dropdownStack.Children.Add(treatmentListFrame);

            var createButton = new Button
            {
                Text = TextResources.CreateBeforeAndAfter,
                TextTransform = TextTransform.Uppercase,
                Style = GetResource<Style>("PrimaryBlueRoundedButtonStyle"),
                Margin = new Thickness(40)
            };
            createButton.Clicked += Button_Clicked;
            createButton.SetBinding(IsEnabledProperty, "IsButtonPressAvailable");

            var treatmentSection = new StackLayout
            {
                BackgroundColor = GetResource<Color>("TransparentColor")
            };
            treatmentSection.Children.Add(treatmentLabel);
            treatmentSection.Children.Add(dropdownStack);
            treatmentSection.Children.Add(createButton);

            var sectionsStack = new StackLayout();
            sectionsStack.Children.Add(beforeSection);
            sectionsStack.Children.Add(afterSection);
            sectionsStack.Children.Add(treatmentSection);

            var mainStack = new StackLayout();
            mainStack.Children.Add(headerGrid);
            mainStack.Children.Add(sectionsStack);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = mainStack
            };
            Grid.SetRow(scrollView, 0);

            var rootGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }
    }
}
