/*
 * Implementers supply an EventHandler-shaped method, so it can subscribe to LanguageChangedEvent.
 */
using System;

namespace CLMDevice.Interfaces
{
    public interface ILanguageChangeListener
    {
        void LanguageChangedHandler(object sender, EventArgs eventArgs);
    }
}
