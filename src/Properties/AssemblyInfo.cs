using System.Windows;

// No theme-specific dictionaries; the generic dictionary (Themes/Generic.xaml) is in this
// assembly. WPF reads this attribute to find the default styles of the controls whose
// DefaultStyleKey is their own type, and the resources keyed by FuseControlsResourceKeys.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
