// Stand-in for the Telerik themes: plain classes that only name a theme.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Empty here and brings no styles, unlike real Telerik themes.
    /// </summary>
    public class Theme { }
    public class Windows8Theme : Theme { }
    public class Windows7Theme : Theme { }
    public class VistaTheme : Theme { }
    public class Office2019Theme : Theme { }
    public class Office2016Theme : Theme { }
    public class Office2013Theme : Theme { }
    public class Office_SilverTheme : Theme { }
    public class Office_BlueTheme : Theme { }
    public class Office_BlackTheme : Theme { }
    public class CrystalTheme : Theme { }
    public class FluentTheme : Theme { }
    public class GreenTheme : Theme { }
    public class Expression_DarkTheme : Theme { }
    public class TransparentTheme : Theme { }
    public class SummerTheme : Theme { }
}
