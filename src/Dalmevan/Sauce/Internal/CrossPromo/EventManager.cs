/*
 * Relays cross-promo notifications to subscribers: callers use the public raise methods, and each
 * one forwards its argument to the matching event's handlers.
 */
using System;
using Dalmevan.Sauce.Internal.CrossPromo.Models;

namespace Dalmevan.Sauce.Internal.CrossPromo
{
    internal class EventManager
    {
        #region Events
        public delegate void InitEventHandler(string format);

        public event InitEventHandler initComplete;

        public delegate void EventHandler(AssetModel asset);

        public event EventHandler click;

        public event EventHandler shown;

        public delegate void ErrorHandler(Exception message);

        public event ErrorHandler error;

        #endregion
        /// <summary>
        /// With no handlers attached, raising does nothing, because invoking a null delegate would
        /// throw; each raise method below uses the same guard.
        /// </summary>
        public void InitComplete(string format)
        {
            if (initComplete != null)
            {
                initComplete(format);
            }
        }

        /// <summary>
        /// Every click subscriber gets the same asset instance, in subscription order.
        /// </summary>
        public void ClickEvent(AssetModel asset)
        {
            if (click != null)
            {
                click(asset);
            }
        }

        public void ShownEvent(AssetModel asset)
        {
            if (shown != null)
            {
                shown(asset);
            }
        }

        /// <summary>
        /// The exception is handed to the error handlers as an argument and is not thrown here.
        /// </summary>
        public void ErrorEvent(Exception message)
        {
            if (error != null)
            {
                error(message);
            }
        }
    }
}
