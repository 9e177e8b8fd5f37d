/*
 * Shows a video preview page whose layout is built in code, unless a resource or file provider
 * supplies XAML at runtime. The constructor stores the url and binds a view model made from url,
 * name and Navigation. On each appearance the page plays that url as video through the shared
 * media manager, and a tap on the video toggles play and pause.
 */
namespace PelbeRen.PresentationLayer.Media.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\PROJEKTY.DOM\\PelbeRen\\src\\PelbeRen\\PresentationLayer\\Media\\Views\\MoviePreviewPage.xaml")]
    public class MoviePreviewPage : global::Xamarin.Forms.ContentPage {
        private global::PelbeRen.PresentationLayer.Media.ViewModels.MoviePreviewViewModel _viewModel;
        private string url = string.Empty;

        public MoviePreviewPage(string url, string name) {
            InitializeComponent();
            this.url = url;
            // The layout must exist before the binding context is set, so the title, toolbar
            // command, video source and label bindings resolve against this view model.
            BindingContext = _viewModel = new global::PelbeRen.PresentationLayer.Media.ViewModels.MoviePreviewViewModel(url, name, Navigation);
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            // This plays the stored url, not the bound VideoSource, and runs on each appearance,
            // not only the first.
            await global::Plugin.MediaManager.CrossMediaManager.Current.Play(url, global::Plugin.MediaManager.Abstractions.Enums.MediaFileType.Video);
        }

        private async void TapGestureRecognizer_Tapped(object sender, global::System.EventArgs e) {
            // This acts on the shared player, so it toggles whatever the media manager is
            // currently playing.
            await global::Plugin.MediaManager.CrossMediaManager.Current.PlaybackController.PlayPause();
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            global::System.Reflection.Assembly assembly = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(MoviePreviewPage)).Assembly;
            if ((global::Xamarin.Forms.Internals.ResourceLoader.ResourceProvider != null)) {
                if ((global::Xamarin.Forms.Internals.ResourceLoader.ResourceProvider(assembly.GetName(), "PresentationLayer/Media/Views/MoviePreviewPage.xaml") != null)) {
                    this.__InitComponentRuntime();
                    return;
                }
            }
            if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null)) {
                if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)) {
                    this.__InitComponentRuntime();
                    return;
                }
            }
            global::Xamarin.Forms.Xaml.StaticResourceExtension bgResourceExtension1 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Xaml.BindingExtension bindingExtension1 = new global::Xamarin.Forms.Xaml.BindingExtension();
            global::Xamarin.Forms.Xaml.BindingExtension bindingExtension2 = new global::Xamarin.Forms.Xaml.BindingExtension();
            global::Xamarin.Forms.ToolbarItem toolbarItem1 = new global::Xamarin.Forms.ToolbarItem();
            global::Xamarin.Forms.Xaml.StaticResourceExtension frameStyleResourceExtension = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.RowDefinition rowDefinition1 = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.RowDefinition rowDefinition3 = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.Xaml.BindingExtension bindingExtension3 = new global::Xamarin.Forms.Xaml.BindingExtension();
            global::Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer1 = new global::Xamarin.Forms.TapGestureRecognizer();
            global::Plugin.MediaManager.Forms.VideoView videoView = new global::Plugin.MediaManager.Forms.VideoView();
            global::Xamarin.Forms.Xaml.BindingExtension bindingExtension4 = new global::Xamarin.Forms.Xaml.BindingExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension staticResourceExtension = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            global::Xamarin.Forms.Frame frame = new global::Xamarin.Forms.Frame();
            PelbeRen.PresentationLayer.Media.Views.MoviePreviewPage xamlRoot = this;
            global::Xamarin.Forms.Internals.NameScope bindingNameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(xamlRoot, bindingNameScope);
            bgResourceExtension1.Key = "BackgroundColor";
            global::Xamarin.Forms.Xaml.StaticResourceExtension bgResourceExtension = bgResourceExtension1;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider bgServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider bgValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        xamlRoot}, global::Xamarin.Forms.VisualElement.BackgroundColorProperty, bindingNameScope);
            bgServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), bgValueTarget);
            bgServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), bgValueTarget);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver bgNamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            bgNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
            bgNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            bgNamespaceResolver.Add("forms", "clr-namespace:Plugin.MediaManager.Forms;assembly=Plugin.MediaManager.Forms");
            bgServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(bgNamespaceResolver, assembly));
            bgServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(6, 14)));
            object bgValue = ((global::Xamarin.Forms.Xaml.IMarkupExtension)bgResourceExtension).ProvideValue(bgServiceProvider);
            xamlRoot.BackgroundColor = (global::Xamarin.Forms.Color)bgValue;
            bindingExtension1.Path = "VideoName";
            global::Xamarin.Forms.BindingBase bgValue1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)bindingExtension1).ProvideValue(null);
            xamlRoot.SetBinding(global::Xamarin.Forms.Page.TitleProperty, bgValue1);
            toolbarItem1.SetValue(global::Xamarin.Forms.MenuItem.TextProperty, "Usu\u0144 zdj\u0119cie");
            toolbarItem1.SetValue(global::Xamarin.Forms.MenuItem.IconProperty, new global::Xamarin.Forms.FileImageSourceConverter().ConvertFromInvariantString("button_trash_30px.png"));
            toolbarItem1.Order = global::Xamarin.Forms.ToolbarItemOrder.Primary;
            bindingExtension2.Path = "DeleteMovie";
            global::Xamarin.Forms.BindingBase bgValue2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)bindingExtension2).ProvideValue(null);
            toolbarItem1.SetBinding(global::Xamarin.Forms.MenuItem.CommandProperty, bgValue2);
            xamlRoot.ToolbarItems.Add(toolbarItem1);
            frameStyleResourceExtension.Key = "FrameStyle";
            global::Xamarin.Forms.Xaml.StaticResourceExtension frameStyleResourceExtension1 = frameStyleResourceExtension;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider frameServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider frameValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                            frame,
                            xamlRoot}, global::Xamarin.Forms.VisualElement.StyleProperty, bindingNameScope);
            frameServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), frameValueTarget);
            frameServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), frameValueTarget);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver frameNamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            frameNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
            frameNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            frameNamespaceResolver.Add("forms", "clr-namespace:Plugin.MediaManager.Forms;assembly=Plugin.MediaManager.Forms");
            frameServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(frameNamespaceResolver, assembly));
            frameServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(15, 16)));
            object frameValue = ((global::Xamarin.Forms.Xaml.IMarkupExtension)frameStyleResourceExtension1).ProvideValue(frameServiceProvider);
            frame.Style = (global::Xamarin.Forms.Style)frameValue;
            frame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10));
            rowDefinition1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            ((global::Xamarin.Forms.RowDefinitionCollection)grid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(rowDefinition1);
            rowDefinition3.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            ((global::Xamarin.Forms.RowDefinitionCollection)grid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(rowDefinition3);
            bindingExtension3.Path = "VideoSource";
            global::Xamarin.Forms.BindingBase bgValue3 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)bindingExtension3).ProvideValue(null);
            videoView.SetBinding(global::Plugin.MediaManager.Forms.VideoView.SourceProperty, bgValue3);
            videoView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            videoView.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            tapGestureRecognizer1.Tapped += new global::System.EventHandler(this.TapGestureRecognizer_Tapped);
            videoView.GestureRecognizers.Add(tapGestureRecognizer1);
            grid.Children.Add(videoView);
            label.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            bindingExtension4.Path = "VideoName";
            global::Xamarin.Forms.BindingBase bgValue4 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)bindingExtension4).ProvideValue(null);
            label.SetBinding(global::Xamarin.Forms.Label.TextProperty, bgValue4);
            label.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider fontSizeServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider fontSizeValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        label,
                        grid,
                        frame,
                        xamlRoot}, global::Xamarin.Forms.Label.FontSizeProperty, bindingNameScope);
            fontSizeServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), fontSizeValueTarget);
            fontSizeServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), fontSizeValueTarget);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver fontSizeNamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            fontSizeNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
            fontSizeNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            fontSizeNamespaceResolver.Add("forms", "clr-namespace:Plugin.MediaManager.Forms;assembly=Plugin.MediaManager.Forms");
            fontSizeServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(fontSizeNamespaceResolver, assembly));
            fontSizeServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(32, 24)));
            label.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, ((global::Xamarin.Forms.IExtendedTypeConverter)new global::Xamarin.Forms.FontSizeConverter()).ConvertFromInvariantString("Medium", fontSizeServiceProvider));
            staticResourceExtension.Key = "TextColor";
            global::Xamarin.Forms.Xaml.StaticResourceExtension staticResourceExtension1 = staticResourceExtension;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider bgServiceProvider5 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider textColorValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] {
                        label,
                        grid,
                        frame,
                        xamlRoot}, global::Xamarin.Forms.Label.TextColorProperty, bindingNameScope);
            bgServiceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), textColorValueTarget);
            bgServiceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), textColorValueTarget);
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver textColorNamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            textColorNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
            textColorNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            textColorNamespaceResolver.Add("forms", "clr-namespace:Plugin.MediaManager.Forms;assembly=Plugin.MediaManager.Forms");
            bgServiceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(textColorNamespaceResolver, assembly));
            bgServiceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(33, 24)));
            object bgValue5 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)staticResourceExtension1).ProvideValue(bgServiceProvider5);
            label.TextColor = (global::Xamarin.Forms.Color)bgValue5;
            label.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10));
            grid.Children.Add(label);
            frame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, grid);
            xamlRoot.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, frame);
        }
        private void __InitComponentRuntime() {
            // InitializeComponent calls this when a provider returns XAML, replacing the
            // code-built layout.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MoviePreviewPage));
        }
    }
}
