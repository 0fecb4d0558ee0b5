/*
 * Implements the ADELib save observer interface and exposes a ProjectSaved event typed by the
 * internal bool-returning delegate.
 */
using System;
using ADELib;

namespace Ixbeza.IEC61131.Automation
{
    internal class MultiprogSaveObserver : ADELib.IAdeSaveObserver
    {
        public event ProjectSavedEventHandler ProjectSaved;

        public void OnSaveSubtree(object Object,ADELib.AdeObjectType ObjectType, ADELib.AdeConfirmRule ConfirmSave, ref bool Saved)
        {
        }
    }
}
