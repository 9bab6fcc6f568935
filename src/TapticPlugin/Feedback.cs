namespace TapticPlugin
{
    /// <summary>
    /// The styles of UINotificationFeedbackGenerator, in its order.
    /// </summary>
    public enum NotificationFeedback
    {
        Success,
        Warning,
        Error,
    }

    /// <summary>
    /// The styles of UIImpactFeedbackGenerator, in its order.
    /// </summary>
    public enum ImpactFeedback
    {
        Light,
        Medium,
        Heavy,
    }
}
