/*
 * Implementers expose a plain EventHandler event for listeners to subscribe to.
 */
using System;

namespace CLMDevice.Interfaces
{
    public interface ILanguageChangeSource
    {
        event EventHandler LanguageChangedEvent;
    }
}
