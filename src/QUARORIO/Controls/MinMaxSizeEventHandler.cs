/*
 * Handler signature for min/max size events, carrying plain EventArgs.
 */
using System;

namespace QUARORIO.Controls
{
    public delegate void MinMaxSizeEventHandler(object sender, EventArgs e);
}
