using UnityEngine;

namespace TapticPlugin
{
    /// <summary>
    /// Haptic entry points whose implementations are empty; IsSupport always returns false, so
    /// calls have no effect.
    /// </summary>
    public static class TapticManager
    {
        #region Public Methods
        /// <summary>
        /// Interface for UINotificationFeedbackGenerator.
        /// </summary>
        /// <param name="feedback">select a feedback from NotificationFeedback.</param>
        public static void Notification(NotificationFeedback feedback) => _unityTapticNotification((int)feedback);
        /// <summary>
        /// Interface for UIImpactFeedbackGenerator.
        /// </summary>
        /// <param name="feedback">select a feedback from ImpactFeedback.</param>
        public static void Impact(ImpactFeedback feedback) => _unityTapticImpact((int)feedback);
        /// <summary>
        /// Interface for UISelectionFeedbackGenerator.
        /// </summary>
        public static void Selection() => _unityTapticSelection();
        /// <summary>
        /// Allow to know its support or not
        /// </summary>
        /// <returns>true:support, false:not supported</returns>
        public static bool IsSupport() => _unityTapticIsSupport();
        #endregion

        #region Declaration
        /// <see cref="TapticManager.Notification"/>
        private static void _unityTapticNotification(int type)
        {
        }
        /// <see cref="TapticManager.Selection"/>
        private static void _unityTapticSelection()
        {
        }
        /// <see cref="TapticManager.Impact"/>
        private static void _unityTapticImpact(int style)
        {
        }
        /// <see cref="TapticManager.IsSupport"/>
        private static bool _unityTapticIsSupport()
        {
            // Callers checking IsSupport will always skip haptics.
            return false;
        }
        #endregion
    }
}
