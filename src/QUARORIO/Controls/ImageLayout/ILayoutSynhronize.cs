/*
 * Contract for an object that can be synchronized and reset, and that reports image state changes
 * through an event.
 */
namespace QUARORIO.Controls.ImageLayout
{
    using System;
    using QUARORIO.Caching.Controller.Preview;

    public interface ILayoutSynhronize
    {
        void Synhronize();

        void ResetValues();

        event EventHandler<ImageStateEventArgs> ChangeImageState;
    }
}
