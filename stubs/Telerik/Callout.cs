// Stand-in for the Telerik callout and badge types: a callout is shown in a plain Popup.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Telerik.Windows.Controls
{
    public enum CalloutType { Rectangle }
    public enum CalloutArrowType { Triangle }
    public enum CalloutAnimation { FadeAndScale }

    /// <summary>A content control whose template paints its Background (and Padding) around the content.</summary>
    public class RadCallout : ContentControl
    {
        public RadCallout()
        {
            FrameworkElementFactory tlo = new FrameworkElementFactory(typeof(Border));
            tlo.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            tlo.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            tlo.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(RadCallout)) { VisualTree = tlo };
        }

        public CalloutType CalloutType { get; set; }
        public CalloutArrowType ArrowType { get; set; }
    }

    public class CalloutPopupSettings
    {
        public PlacementMode Placement { get; set; }
        public double ShowAnimationDuration { get; set; }
        public double CloseAnimationDuration { get; set; }
        public IEasingFunction ShowAnimationEasing { get; set; }
        public IEasingFunction CloseAnimationEasing { get; set; }
        public CalloutAnimation ShowAnimationType { get; set; }
        public CalloutAnimation CloseAnimationType { get; set; }
    }

    public static class CalloutPopupService
    {
        /// <summary>Opens the callout in a popup at the element; it closes on the next click elsewhere.</summary>
        public static void Show(RadCallout callout, FrameworkElement element, CalloutPopupSettings settings)
        {
            Popup popup = new Popup { Child = callout, PlacementTarget = element, Placement = settings.Placement, StaysOpen = false };
            popup.IsOpen = true;
        }
    }

    /// <summary>A plain content control that carries a BadgeType; the view decides how each type looks.</summary>
    public class RadBadge : ContentControl
    {
        public static readonly DependencyProperty BadgeTypeProperty =
            DependencyProperty.Register("BadgeType", typeof(Badge.BadgeType), typeof(RadBadge), new PropertyMetadata(Badge.BadgeType.Pending));

        public Badge.BadgeType BadgeType
        {
            get { return (Badge.BadgeType)GetValue(BadgeTypeProperty); }
            set { SetValue(BadgeTypeProperty, value); }
        }
    }
}

namespace Telerik.Windows.Controls.Badge
{
    public enum BadgeType { Pending, Valid, Invalid }
}
